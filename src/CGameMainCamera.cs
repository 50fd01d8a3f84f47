/*
 * Moves the camera from a start position to its neutral position as a caller feeds LeapNeutral a
 * fraction from 0 to 1, then in the Neutral state eases its height between the neutral Y and
 * m_minY over maxTime seconds.
 */
using UnityEngine;

public class CGameMainCamera : MonoBehaviour
{
    enum EState
    {
        Start,
        Neutral,
        Shake,
        End,
    }
    /// <summary>
    /// Defaults to Start, the first member, so Update does nothing until LeapNeutral switches to
    /// Neutral.
    /// </summary>
    private EState m_state;
    private Vector3 m_startPos = new Vector3();
    [SerializeField]
    [Header("カメラのメインポジション")]
    private Vector3 m_neutralPos;
    [SerializeField]
    [Header("")]
    private float m_minY = 20f;
    private float timer;
    [SerializeField]
    [Header("片道(秒)")]
    private float maxTime = 5f;
    private bool isGo;

    // Use this for initialization
    void Start()
    {

    }
    public void SetStartPos(Vector3 startPos)
    {
        m_startPos = startPos;
    }

    public void LeapNeutral(float time)
    {
        // Values above 0.99 snap to 1, so the camera lands exactly on m_neutralPos; for example
        // 0.995 becomes 1.
        if (time > 0.99)
        {
            time = 1f;
            m_state = EState.Neutral;
        }
        transform.position = CMath.Lerp(m_startPos, m_neutralPos, time);
    }

    private void Kokyu()
    {
        float elapsetime = Time.deltaTime;
        // isGo keeps its default false here, so the height eases from the neutral Y down to
        // m_minY.
        if (isGo)
        {
            transform.SetY(CMath.Lerp(m_minY, m_neutralPos.y, CMath.Cubic(timer / maxTime)));
        }
        else
        {
            transform.SetY(CMath.Lerp(m_neutralPos.y, m_minY, CMath.Cubic(timer / maxTime)));
        }
        // The timer stops just below maxTime, so Y settles close to m_minY and stays there.
        if (timer + elapsetime < maxTime)
        {
            timer += elapsetime;

        }
        else
        {
        }
    }

    // Update is called once per frame
    void Update()
    {
        switch (m_state)
        {
            case EState.Start:
                break;
            case EState.Neutral:
                Kokyu();
                break;
            case EState.Shake:
                break;
            case EState.End:
                break;
        }
    }
}
