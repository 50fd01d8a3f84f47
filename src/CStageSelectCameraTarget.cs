using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves this object between randomly chosen points from m_poss and keeps m_camera's angle aimed
/// along the current leg.
/// </summary>
public class CStageSelectCameraTarget : MonoBehaviour
{
    [Header("ターゲットのテーブル")]
    [SerializeField]
    private System.Collections.Generic.List<Vector3> m_poss;
    [SerializeField]
    [Header("カメラプレファブ")]
    private CGameCamera m_camera;
    [Header("到達時間")]
    [SerializeField]

    private float m_speed = 5f;
    [SerializeField]
    private Vector3 m_target;
    [SerializeField]
    private float m_targetAngle;

    private Vector3 m_direct;
    private Vector3 m_fistPos;
    // Use this for initialization
    void Start()
    {
        m_fistPos = m_poss[0];
        // m_poss must hold at least one point, since entry 0 is the starting position and
        // Random.Range(0, Count) needs a non-empty list.
        transform.position = m_poss[0];
        m_target = m_poss[Random.Range(0, m_poss.Count)];
        m_direct = m_target - this.transform.position;
        m_direct.Normalize();
        // The heading is the yaw of the vector from this object to the target: Atan2 takes (x, z),
        // so 0 faces +Z, as local Z is the way Translate moves.
        m_targetAngle = Mathf.Rad2Deg * Mathf.Atan2(m_direct.x, m_direct.z);
        transform.rotation = Quaternion.Euler(0, m_targetAngle, 0);
        m_camera.SetAngle(m_targetAngle);
    }

    // Update is called once per frame
    void Update()
    {
        // Translate moves along local Z by m_speed each frame, so the speed depends on frame rate
        // rather than being a time in seconds.
        transform.Translate(new Vector3(0, 0, m_speed));
        if (GetHitTarget())
        {
            transform.position = m_target;
            m_fistPos = m_target;
            // The next target can be the same point just reached, which gives a zero direction and
            // an angle of 0.
            m_target = m_poss[Random.Range(0, m_poss.Count)];
            m_direct = m_target - this.transform.position;
            m_direct.Normalize();
            m_targetAngle = Mathf.Rad2Deg * Mathf.Atan2(m_direct.x, m_direct.z);
            transform.rotation = Quaternion.Euler(0, m_targetAngle, 0);
            m_camera.SetAngle(m_targetAngle);
        }
        // The camera angle is set again every frame so the camera holds the current heading even
        // when no new leg starts.
        m_camera.SetAngle(m_targetAngle);
    }

    public void Change()
    {
        transform.position = m_target;
        m_fistPos = m_target;
        m_target = m_poss[Random.Range(0, m_poss.Count)];
        m_direct = m_target - this.transform.position;
        m_direct.Normalize();
        m_targetAngle = Mathf.Rad2Deg * Mathf.Atan2(m_direct.x, m_direct.z);
        transform.rotation = Quaternion.Euler(0, m_targetAngle, 0);
        m_camera.SetAngle(m_targetAngle);
    }

    private bool GetHitTarget()
    {
        // Arrival is checked as a distance from the leg's first position. The leg ends as soon as
        // the next step would pass the target's distance; a per-axis test would end a leg along X
        // or Z at once on the rounding of the other axis.
        if ((m_target - m_fistPos).magnitude < (transform.position - m_fistPos + m_direct * m_speed).magnitude)
        {
            return true;
        }
        return false;
    }

}
