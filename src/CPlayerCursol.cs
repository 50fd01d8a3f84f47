/*
 * Spins a cursor around its z axis and bobs it between its starting local height and m_height
 * above it. A dark red emission colour is set at start, and SetCursorColor can replace it.
 */
using UnityEngine;

/// <summary>
/// プレイヤーカーソル制御クラス
/// </summary>
public class CPlayerCursol : MonoBehaviour
{
    [SerializeField]
    [Header("動く距離")]
	private float m_height = 10.0f;
    [Header("折り返し秒数")]
    [SerializeField]
    private float m_changeTime = 5.0f;
    private Renderer m_renderer;
    private float m_min;
    private float m_timer;


    private bool isJougeFlag = true;

    void Start()
	{
		m_renderer = GetComponent<Renderer>();
		m_renderer.material.EnableKeyword ("_EMISSION");
		m_renderer.material.SetColor ("_EmissionColor", new Color(0.6f, 0.0f, 0.0f));
        // Starting halfway puts the cursor at m_min + m_height / 2 on the first frame, moving
        // upward.
        m_timer = m_changeTime / 2.0f;
        m_min = transform.localPosition.y;
	}

    /// <summary>
    /// Needs Start to have run first, because m_renderer is assigned there.
    /// </summary>
    public void SetCursorColor(Color color)
    {
            m_renderer.material.SetColor("_EmissionColor", color);
    }

    void Update()
    {
        {
            transform.eulerAngles += new Vector3(0.0f, 0.0f, 150.0f * TimeExt.SafeDeltaTime(Time.deltaTime));
            float nowspeed = Time.deltaTime;

            // The direction flips before the step whenever the step would pass m_changeTime going
            // up or drop below 0 going down, so the timer reverses at each end instead of running
            // past it.
            if ((isJougeFlag && (m_timer + nowspeed) > m_changeTime) || (!isJougeFlag && (m_timer - nowspeed) < 0.0f))
            {
                isJougeFlag = !isJougeFlag;
            }

            if (isJougeFlag)
            {
                m_timer += nowspeed;
            }
            else
            {
                m_timer -= nowspeed;
            }
            // Bobs over the player, between m_min and m_height above it.
            transform.localPosition = new Vector3(transform.localPosition.x, m_min + m_height * m_timer / m_changeTime, transform.localPosition.z);
        }
    }
}
