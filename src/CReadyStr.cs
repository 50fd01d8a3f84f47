/*
 * Moves a TextMesh label from its start position to an end position during the first 30% of its
 * lifetime, then fades its alpha over the rest. SetEndPos sets that lifetime in frames and
 * schedules destruction after limitTime / 60 seconds.
 */
using UnityEngine;

/// <summary>
/// 文字移動クラス
/// </summary>
public class CReadyStr : MonoBehaviour
{
    private int m_timer;

    private int m_limitTime = 30;
    private int m_centerTime = 20;

    private Vector3 startPos = new Vector3();
    private Vector3 m_endPos = new Vector3();

    // Use this for initialization
    void Start ()
    {
        startPos = transform.position;
    }

    public void SetEndPos(Vector3 endPos, int limitTime)
    {
        m_limitTime = limitTime;
        // With 50 frames, the move takes (int)(50 * 0.3) = 15 frames and the fade takes the
        // remaining 35.
        m_centerTime = (int)(m_limitTime * 0.3f);
        Destroy(gameObject, m_limitTime / 60.0f);
        m_endPos = endPos;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (m_centerTime > m_timer)
        {
            transform.position = CMath.Lerp(startPos, m_endPos, CMath.Liner(m_timer / (float)m_centerTime, false));
        }

        else
        {
            float fadeLength = m_limitTime - m_centerTime;
            float fadeElapsed = m_timer - m_centerTime;
            var color = transform.GetComponent<TextMesh>().color;
            color.a = CMath.Liner(1.0f - fadeElapsed / fadeLength, true);
            gameObject.GetComponent<TextMesh>().color = color;
        }

        m_timer += 1;
    }
}
