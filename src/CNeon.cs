using UnityEngine;

public class CNeon : MonoBehaviour
{

    private Renderer r;

    [Header("デフォルトの色のパワー")]
    [SerializeField]private float m_defaultPower;

    [Header("デフォルトの色")]
    [SerializeField]private Color m_defaultColor = new Color(0,0,0);
	// Use this for initialization
	void Start ()
    {
        r = GetComponent<Renderer>();
        // The emission keyword must be on or _EmissionColor has no visible effect.
        r.material.EnableKeyword("_EMISSION");
        r.material.SetColor("_EmissionColor", m_defaultColor*m_defaultPower);
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    /// <summary>
    /// r is set only in Start, so calls before Start do nothing.
    /// </summary>
    public void OnNeon(Color col)
    {
        if (r != null)
        {
            GetComponent<MeshRenderer>().enabled=true;
            r.material.SetColor("_EmissionColor",col);
        }
    }

    /// <summary>
    /// Every child must have a MeshRenderer or this throws.
    /// </summary>
    public void ChangeRendering(bool on_off)
    {
        GetComponent<MeshRenderer>().enabled = on_off;
        foreach (Transform child in transform)
        {
            child.GetComponent<MeshRenderer>().enabled = on_off;
        }
    }

    public void OffNeon()
    {
        if (r != null)
        {
            GetComponent<MeshRenderer>().enabled = true;
            // Black emission turns the glow off while the mesh stays visible.
            r.material.SetColor("_EmissionColor", new Color(0,0,0));
        }
    }
}
