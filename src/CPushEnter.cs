/*
 * Makes a UI Text blink by fading its alpha between 0 and 0.8, keeping the RGB that Start reads
 * from the Text. m_on starts false, so the first leg fades in from 0 to 0.8 over delay seconds and
 * the next fades back out. time resets to 0 at each switch, and Lerp clamps the small overshoot
 * when time passes delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class CPushEnter : MonoBehaviour {
    [SerializeField]
    private float delay;
    private float time;
    private bool m_on;
    private Color col;
    private Text text;
	
	void Start () {
        text = transform.GetComponent<Text>();
        col = text.color;
	}
	
	void Update () {
        if (m_on)
        {
            text.color = new Color(col.r, col.g, col.b, Mathf.Lerp(0.8f, 0, time / delay));
            time += TimeExt.SafeDeltaTime(Time.deltaTime);
            if(delay <= time)
            {
                time = 0;
                m_on = false;
            }
        }
        else
        {
            text.color = new Color(col.r, col.g, col.b, Mathf.Lerp(0, 0.8f, time / delay));
            time += TimeExt.SafeDeltaTime(Time.deltaTime);
            if (delay <= time)
            {
                time = 0;
                m_on = true;
            }
        }
	}
}
