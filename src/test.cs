/*
 * Sets this object's emission color from input as a demo. Start enables emission and stores the
 * material's current emission color in m_col. Each frame, holding pad A shows black and otherwise
 * m_col is shown. The arrow keys overwrite m_col's red, green and blue.
 */
using UnityEngine;

public class test : MonoBehaviour
{
    private Renderer m_renderer;

    private Color m_col;
	// Use this for initialization
	void Start ()
    {
        m_renderer = GetComponent<Renderer>();
        m_renderer.material.EnableKeyword("_EMISSION");
        // Uses the material's starting emission as the color shown when A is not pressed.
        m_col = m_renderer.material.GetColor("_EmissionColor");
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Holds the emission at black for as long as CPadManeger reports A as pressed.
        if (CPadManeger.GetPress(PadButton.A))
        {
            m_renderer.material.SetColor("_EmissionColor", new Color(0, 0, 0));
        }
        else
        {
            m_renderer.material.SetColor("_EmissionColor", m_col);
        }

        // m_col changes after this frame's SetColor, so the new color shows on the next frame.
        // Alpha keeps its value from Start.
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            m_col.r = 5;
            m_col.g = 3;
            m_col.b = 3;
        }

        if (Input.GetKey(KeyCode.RightArrow))
        {
            m_col.r = 2;
            m_col.g = 5;
            m_col.b = 2;
        }
	}
}
