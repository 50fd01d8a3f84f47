/*
 * Grows a TextMesh label from its start scale toward m_size times that scale while fading its
 * alpha, one step per Update call, and destroys the object once m_timer reaches m_centerTime.
 */
using UnityEngine;

/// <summary>
/// GO文字クラス
/// </summary>
public class CGoStr : MonoBehaviour
{
    [SerializeField]
    [Header("何倍か")]
    private float m_size = 2.0f;

    private int m_timer;

    private int m_limitTime = 30;
    private int m_centerTime = 20;

    private Vector3 m_startScale;

    // Use this for initialization
    void Start ()
    {
        m_startScale = transform.localScale;
	}

    public void Create(int limitTime)
    {
        // Integer division: a limit of 30 gives 20 frames of growth, and a limit of 31 gives 62 /
        // 3 = 20 as well.
        m_centerTime =    (limitTime * 2) / 3;
        m_limitTime = limitTime;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (m_centerTime > m_timer)
        {
            transform.localScale = CMath.Lerp(m_startScale, m_startScale * m_size, CMath.Liner(m_timer / (float)m_centerTime, false));
            var color = transform.GetComponent<TextMesh>().color;
            color.a = CMath.Liner(1.0f - m_timer / (float)m_centerTime, false);
            gameObject.GetComponent<TextMesh>().color = color;
        }
        else
        {
            Destroy(gameObject);
        }

        m_timer++;
    }
}
