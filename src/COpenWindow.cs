/*
 * Opens a window-like object by scaling it in two phases. Start saves the full scale and shrinks
 * it to 1/100 of its width and 1/20 of its height. Update then widens x over two thirds of
 * opentime, and afterwards raises y over the last third.
 */
using UnityEngine;

public class COpenWindow : MonoBehaviour
{

    private Vector3 m_size;
    private bool yoko=false;
    [SerializeField]
    private float opentime;
    private float time;
	// Use this for initialization
	void Start ()
    {
        // m_size is the target scale both phases grow toward.
        m_size = transform.localScale;
        transform.localScale = new Vector3(transform.localScale.x / 100f, transform.localScale.y / 20f, transform.localScale.z);
        time = Time.time;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (yoko == false)
        {
            // Mathf.Lerp clamps t to 0 to 1, so x is exactly m_size.x once the phase time is
            // reached. For example, with opentime 3 the x phase lasts 2 seconds.
            transform.localScale = new Vector3(Mathf.Lerp(transform.localScale.x / 100f, m_size.x, (Time.time - time) / (opentime / 3 * 2)), transform.localScale.y, transform.localScale.z);
            if (time + opentime / 3 * 2 <= Time.time)
            {
                yoko = true;
                time = Time.time;
            }
        }
        else
        {
            // This phase never ends; once t passes 1 it keeps setting y to m_size.y.
            transform.localScale = new Vector3(transform.localScale.x, Mathf.Lerp(transform.localScale.y / 20f, m_size.y, (Time.time - time) / (opentime / 3)), transform.localScale.z);
        }
	}
}
