using UnityEngine;

/// <summary>
/// Finds its two child "eye" objects and lights them startDelay seconds after it was activated. A
/// third "eye" child would overflow the array.
/// </summary>
public class CTitleLeftMan : MonoBehaviour {

    CEye[] eye = new CEye[2];
    [SerializeField]
    private float startDelay = 2.0f;
    private bool isActive;
    private float starttime;
	// Use this for initialization
	void Start () {
        int cnt =0;
	    foreach(Transform child in transform)
        {
            if(child.name == "eye")
            {
                eye[cnt] = child.GetComponent<CEye>();
                cnt++;
            }
        }
        // Plays the title music again, as CTitleButton also does.
        SoundManager.Instance.PlayBGM(AUDIO_LIST.BGM_TITLE);
    }
	
	// Update is called once per frame
	void Update () {
        // Lights both eyes once startDelay seconds have passed since OnActive.
        if (isActive && Time.realtimeSinceStartup - starttime >= startDelay)
        {
            for (int i = 0; i < 2; i++)
            {
                eye[i].LightOnEye();
            }
        }
	}

    public void OnActive()
    {
        isActive = true;
        starttime = Time.realtimeSinceStartup;
    }
}
