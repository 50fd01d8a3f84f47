/*
 * Controls a glow by setting the emission color of this object's material. Start turns emission on
 * with m_defaultColor × m_defaultPower, OnNeon and OffNeon set a given color or black and switch
 * the MeshRenderer on, and ChangeRendering shows or hides this mesh and its children.
 */
using UnityEngine;

public class CNeon : MonoBehaviour
{

    private Renderer m_renderer;

    [Header("デフォルトの色のパワー")]
    [SerializeField]private float m_defaultPower;

    [Header("デフォルトの色")]
    [SerializeField]private Color m_defaultColor = new Color(0,0,0);
	// Use this for initialization
	void Start ()
    {
        m_renderer = GetComponent<Renderer>();
        // Turning on the _EMISSION keyword lets the emission color take effect. Renderer.material
        // gives this renderer its own material copy, so objects sharing the asset are not changed.
        m_renderer.material.EnableKeyword("_EMISSION");
        m_renderer.material.SetColor("_EmissionColor", m_defaultColor*m_defaultPower);
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    /// <summary>
    /// m_renderer is set only in Start, so calls before Start do nothing.
    /// </summary>
    public void OnNeon(Color col)
    {
        if (m_renderer != null)
        {
            // Re-enables the mesh in case ChangeRendering(false) hid it.
            GetComponent<MeshRenderer>().enabled=true;
            m_renderer.material.SetColor("_EmissionColor",col);
        }
    }

    public void ChangeRendering(bool on_off)
    {
        GetComponent<MeshRenderer>().enabled = on_off;
        foreach (Transform child in transform)
        {
            // Every direct child needs a MeshRenderer, or GetComponent returns null and this line
            // throws.
            child.GetComponent<MeshRenderer>().enabled = on_off;
        }
    }

    public void OffNeon()
    {
        if (m_renderer != null)
        {
            GetComponent<MeshRenderer>().enabled = true;
            // Black emission removes the glow but leaves the mesh drawn.
            m_renderer.material.SetColor("_EmissionColor", new Color(0,0,0));
        }
    }
}
