using UnityEngine;

/// <summary>
/// A spawned circle that grows slowly, fades its emission to black over life frames, and then
/// destroys itself.
/// </summary>
public class CCircleSizeUp : MonoBehaviour
{
    private int timer;
    private Vector3 size;
    [SerializeField]

    private Color m_firstcolor = new Color(0f, 0f, 0f, 0f);
    [SerializeField]
    private float sizeMin;
    [SerializeField]
    private float sizeMax;
    Renderer m_renderer;
    private int life = 240;
    [SerializeField]
    private float firstpower;
    // Use this for initialization
    void Start()
    {
        m_renderer = gameObject.GetComponent<Renderer>();
        // The emission keyword has to be enabled before _EmissionColor has any visible effect.
        // Accessing m_renderer.material gives each circle its own material instance.
        m_renderer.material.EnableKeyword("_EMISSION");
        m_renderer.material.SetColor("_EmissionColor", m_firstcolor * firstpower);
        size.z = 1;
    }

    // Update is called once per frame
    void Update()
    {

        // Both values fade along a cubic curve of timer/life, which runs from 0 to 1 over 240
        // frames.
        Color emissionColor = CMath.Lerp(m_firstcolor, new Color(0, 0, 0, 0), CMath.Cubic((float)timer / life));
        float emissionPower = CMath.Lerp(firstpower, 0, CMath.Cubic((float)timer / life));
        transform.localScale = size;
        size.x += 0.0005f;
        size.y += 0.0005f;
        m_renderer.material.SetColor("_EmissionColor", emissionColor*emissionPower);
        if (timer < life)
        {
            timer++;
        }
        else
        {
            // The object is destroyed one frame after timer reaches life, so the fade finishes at
            // fully dark. Its own material instance goes with it.
            Destroy(m_renderer.material);
            Destroy(gameObject);
        }
    }
}
