/*
 * Grows a gauge as energy particles arrive and leaves the title screen once it is full. Start
 * saves the full Y scale and collapses it to 0. Each Countup raises the target to maxSize times
 * cnt / 3, and Update closes 10% of the remaining gap each frame. When cnt reaches 3, the left
 * character, the text and the logo emission are switched on once, and from delay real-time seconds
 * later ChangeScene is called on every frame.
 */
using UnityEngine;

public class CTitleGauge : MonoBehaviour {

    private float maxSize;
    private Vector3 centpos;
    private int cnt;
    [SerializeField]
    private GameObject text;
    [SerializeField]
    Renderer logoren;
    [SerializeField]
    private float delay;
    private float time;
    private bool startflag;
    private CTitleLeftMan m_left;
    private GameObject m_right;
	// Use this for initialization
	void Start () {
        maxSize = transform.localScale.y;
        centpos = transform.position;
        transform.localScale = new Vector3(transform.localScale.x, 0, transform.localScale.z);
        m_left = GameObject.Find("LChara").GetComponent<CTitleLeftMan>();
        m_right = GameObject.Find("RChara");
        logoren = GameObject.Find("Logo").GetComponent<Renderer>();
        logoren.material.EnableKeyword("_EMISSION");
        text.SetActive(false);
    }
	
	void Update () {
        transform.localScale = Vector3.Lerp(transform.localScale,new Vector3(transform.localScale.x, maxSize * (cnt/3.0f), transform.localScale.z), 0.1f);
        if(cnt == 3 && !startflag)
        {
            time = Time.realtimeSinceStartup;
            m_left.OnActive();
            text.SetActive(true);
            logoren.material.SetColor("_EmissionColor", new Color(0.7279412f, 0.5139885f, 0.05352509f));
            startflag = true;
        }
        if(startflag && Time.realtimeSinceStartup >= time+delay)
        {
            CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_STAGESELECT, 2.0f);
        }

    }

    public void Countup()
    {
        cnt++;
    }
}
