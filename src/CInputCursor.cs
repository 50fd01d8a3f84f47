/*
 * Pulses the alpha of this object's GUITexture: m_timer moves back and forth between 0 and m_time
 * by one step per frame, eased by CMath.Cubic. One full fade in and out takes about 2 × m_time
 * frames.
 */
using UnityEngine;

public class CInputCursor : MonoBehaviour
{
    [Header("何秒でチカチカするか")]
    [SerializeField] private int m_time=60;

    [Header("色")]
    [SerializeField] private Color m_color = new Color(0,0,0,0);

    private int m_timer = 0;

    bool isfadeOut = true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // The float cast keeps the ratio fractional. For example, m_timer 30 of 60 gives 0.5
        // before easing.
        m_color.a = CMath.Lerp(0, 1, CMath.Cubic((float)m_timer / m_time));
        gameObject.GetComponent<GUITexture>().color = m_color;

        // m_timer starts at 0, so although isfadeOut starts true, the next check flips it and the
        // alpha rises first.
        if (m_timer >= m_time)
        {
            isfadeOut = true;
        }
        if (m_timer <= 0)
        {
            isfadeOut = false;
        }

        if (isfadeOut)
        {
            m_timer--;
        }
        else
        {
            m_timer++;
        }
	}
}
