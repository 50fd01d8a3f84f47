/*
 * Plays a character popup with a blinking-eye effect, built from the child objects found once in
 * Start. Start collects the cameras, characters with their Animators, UI images and a back camera
 * by exact child name, and switches them off. CharacterPopup first calls unInit to clear the
 * previous popup, then turns on one image, one camera with a given viewport and one character with
 * a motion number. Update on its own runs random sequences of alternating CloseEye and OpenEye
 * calls on the four m_eye entries, timed by closetime and opentime. SetCamDepth layers the back
 * camera just below the three popup cameras.
 */
using UnityEngine;

public class CCharaMessage : MonoBehaviour
{
    [SerializeField]
    private float closetime;
    [SerializeField]
    private float opentime;

    [SerializeField]
    private int mabataki_rand;

    [SerializeField]
    private int mabataki_num;

    /// <summary>
    /// ismabataki stays true while a close/open sequence runs and blocks a new random start.
    /// isclose picks the phase: true waits closetime and then opens, false waits opentime and then
    /// closes.
    /// </summary>
    private bool ismabataki = false;
    private bool isclose=false;

    /// <summary>
    /// cnt counts the open calls made in the current sequence. time holds Time.time at the last
    /// phase change.
    /// </summary>
    private int cnt=0;
    private float time;

    private Camera m_backcam;
    /// <summary>
    /// The array sizes cap what Start can store: a fourth "Camera", a third "Chara" or a third UI
    /// child would index past the end and throw IndexOutOfRangeException.
    /// </summary>
    private Camera[] m_cm = new Camera[3];
    private GameObject[] m_chara =new GameObject[2];
    [SerializeField]
    public CEye[] m_eye = new CEye[4];
    private GameObject[] m_image=new GameObject[2];
    private Animator[] m_anim = new Animator[2];

	// Use this for initialization
	void Start ()
    {
        int cm_cnt = 0;
        int chr_cnt = 0;
        int img_cnt = 0;
        // Only direct children are visited, and names must match exactly. Child order sets the
        // array index, and CharacterPopup reaches those indices through the enum values it is
        // given.
        foreach (Transform tr in transform)
        {
            if (tr.name == "Camera")
            {
                m_cm[cm_cnt] = tr.GetComponent<Camera>();
                m_cm[cm_cnt].enabled = false;
                cm_cnt++;
            }

            if (tr.name=="Chara")
            {
                m_chara[chr_cnt] = tr.gameObject;
                m_chara[chr_cnt].SetActive(false);
                m_anim[chr_cnt] = tr.GetComponent<Animator>();
                chr_cnt++;
            }

            if (tr.name == "UI")
            {
                foreach(Transform UIchild in tr)
                {
                    m_image[img_cnt] = UIchild.gameObject;
                    m_image[img_cnt].SetActive(false);
                    img_cnt++;
                }
            }

            if(tr.name=="UIcamera")
            {
                m_backcam=tr.GetComponent<Camera>();
            }
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        // The integer Random.Range excludes its upper bound, so a start happens with chance 1 in
        // mabataki_rand per frame. For example, 120 gives about 1/120 per frame, and 1 starts a
        // new sequence on every frame where none is running.
        if (UnityEngine.Random.Range(0,mabataki_rand) == 0 && ismabataki == false)
        {
            cnt = 0;
            isclose = true;
            ismabataki = true;
            time = Time.time;

            for (int i = 0; i < 4; i++)
            {
                m_eye[i].CloseEye();
            }
        }

        if (ismabataki == true)
        {
            // Trace with mabataki_num 2: close, then after closetime open (cnt 1), after opentime
            // close, after closetime open (cnt 2), and the sequence ends.
            if (isclose == true)
            {
                if (Time.time >= time + closetime)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        m_eye[i].OpenEye();
                    }
                    time = Time.time;
                    isclose = false;
                    cnt++;

                    // The check only follows an open, so a sequence always ends with the eyes
                    // opened. A mabataki_num of 0 or less ends it after the first open.
                    if (cnt >= mabataki_num)
                    {
                        ismabataki = false;
                    }
                }
            }
            else
            {
                if (Time.time >= time + opentime)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        m_eye[i].CloseEye();
                    }
                    time = Time.time;
                    isclose = true;
                }
            }
        }
    }

    public void CharacterPopup(EPopupCamera cm,EPopupChara chr,EPopupBackImage img,EPopupMotion mot,float xpos,float ypos,float width,float height)
    {
        // Resetting first leaves only the items picked below switched on.
        unInit();

        // IMAGEMAX and CHARAMAX, or any larger value, mean "show none" and skip that part. cm has
        // no such guard and must index one of the three cameras.
        if ((int)img < (int)EPopupBackImage.IMAGEMAX)
        {
            m_image[(int)img].SetActive(true);
        }
        m_cm[(int)cm].enabled = true;
        // Rect is in normalized viewport units (0 to 1). The back camera gets the same rect so
        // both draw over the same screen area.
        m_cm[(int)cm].rect = new Rect(new Vector2(xpos,ypos),new Vector2(width,height));
        m_backcam.rect = new Rect(new Vector2(xpos, ypos), new Vector2(width, height));

        if ((int)chr < (int)EPopupChara.CHARAMAX)
        {
            m_chara[(int)chr].SetActive(true);
            // The motion enum's number is passed to the Animator's "SelectMotion" integer
            // parameter. What it triggers depends on the Animator controller.
            m_anim[(int)chr].SetInteger("SelectMotion", (int)mot);
        }
    }

    public void unInit()
    {
        // Images are null-checked because the UI object may have fewer than two children. Cameras
        // and characters are not checked, so all three cameras and both characters must exist.
        for (int i = 0; i < 2; i++)
        {
            if (m_image[i] != null)
            {
                m_image[i].SetActive(false);
            }
        }

        for(int i = 0;i<3;i++)
        {
            m_cm[i].enabled = false;
        }

        for(int i = 0;i<2;i++)
        {
            m_chara[i].SetActive(false);

        }

        for (int i = 0; i < 4; i++)
        {
            m_eye[i].LightOnEye();
        }
    }

    public void SetCamDepth(int depth)
    {
        for (int i = 0; i < 3; i++)
        {
            m_cm[i].depth = depth;
        }

        // A lower depth renders earlier, so the back camera draws beneath the popup cameras. For
        // example, depth 5 puts it at 4.
        m_backcam.depth = depth - 1;
    }
}
