/*
 * Scrolls the main texture offset of the shared material over time, so every renderer using that
 * material scrolls together.
 */
using UnityEngine;

public class CUVScroll : MonoBehaviour
{

    [SerializeField]
    private float scrollSpeedX = 0.1f;
    [SerializeField]

    private float scrollSpeedY = 0.1f;
    // Use this for initialization
    void Start()
    {
        GetComponent<Renderer>().sharedMaterial.SetTextureOffset ("_MainTex", Vector2.zero);
    }

    // Update is called once per frame
    void Update()
    {
        // Repeat wraps into 0 to 1; with speed 0.1 at 12 seconds, 1.2 becomes 0.2.
        float offsetX = Mathf.Repeat(Time.time * scrollSpeedX, 1);
        float offsetY = Mathf.Repeat(Time.time * scrollSpeedY, 1);
        Vector2 offset = new Vector2(offsetX, offsetY);
        GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex",offset);
    }
}
