/*
 * A timed flow piece on the stage grid. Create records its parent tip, lifetime, direction bits
 * and parent id, and calls AddisOnGoal if it spawned on a Goal mass; Update accumulates time and,
 * once it reaches the lifetime, DeleteObj clears its direction from CFlowManager's grid, detaches
 * it from its parent CFlowTip or the parentless list, and destroys it.
 */
using UnityEngine;

public class CFlow : MonoBehaviour
{
    public GameObject m_parent;
    public int m_parID;
    public uint m_ID;
    private Vector2 m_speed;
    private CMass m_mass;
    private float m_life;
    private float m_time;
    public int m_direct = 1;

    /// <summary>
    /// Shared counter: each flow takes the next value in Start, giving the distinct m_ID that
    /// CFlowManager.CheckMassFlowDir uses to count flows.
    /// </summary>
    private static uint cnt = 0;

    private static CStage m_stage = null;
    bool m_isongoalself = false;

    private int GetDirect()
    {
        return m_direct;
    }

    private CMass GetMass()
    {
        return m_mass;
    }

    public void Create(float limit, GameObject pare,int dir,int id)
    {
        m_parent = pare;
        m_life = limit;
        m_direct = dir;
        m_parID = id;

        // m_stage is found lazily in Update, so flows created before any flow has run Update skip
        // the goal check.
        if (m_stage != null && m_stage.GetMassID(CMass.GetMassPoss(transform.position)) == EBlockIdentity.Goal)
        {
            m_isongoalself = true;
            CGameManager.Instance().AddisOnGoal();
        }
    }

    public void SetParent(GameObject par, int id)
    {
        m_parent = par;
        m_parID = id;
    }

    void Start()
    {
        m_ID = cnt;
        cnt++;
    }

    void Update()
    {
        if (m_stage == null)
        { 
            m_stage = GameObject.Find("Stage").GetComponent<CStage>();
        }

        m_time += TimeExt.SafeDeltaTime(TimeExt.SafeDeltaTime(Time.deltaTime));
        if (m_time >= m_life)
        {
            DeleteObj();
        }
    }

    /// <summary>
    /// 寿命の取得
    /// </summary>
    /// <returns>寿命(0~1)</returns>
    public float GetLife()
    {
        return m_time / m_life;
    }

    /// <summary>
    /// 新しい寿命の設定
    /// </summary>
    /// <param name="life">寿命</param>
    public void SetLife(float life)
    {
        m_life = life;
    }

    /// <summary>
    /// 残り寿命の短縮
    /// </summary>
    public void SetHalfLife()
    {
        // Only the remaining time is shortened. For example, with life 10 and time 4 the 6 left
        // become 5, so the new life is 9.
        m_life = m_time + (m_life - m_time) / 1.2f;
    }

    public void RemoveFlow()
    {
        // SubisOnGoal runs only for a flow that ran AddisOnGoal in Create.
        if (m_stage != null && m_isongoalself)
        {
            CGameManager.Instance().SubisOnGoal();
        }
        // Unlike DeleteObj, this clears the direction bits even if another flow on the mass shares
        // them, and leaves the parent's list untouched.
        CFlowManager.Instance().RemoveFlow(CMass.GetMassPoss(transform.position), m_direct);
        Destroy(gameObject);
    }
    public void DeleteObj()
    {
        if (m_stage != null && m_isongoalself)
        {
            CGameManager.Instance().SubisOnGoal();
        }
        CFlowManager.Instance().DeleteFlow(CMass.GetMassPoss(transform.position), m_direct);
        if (m_parent != null)
        {
            m_parent.GetComponent<CFlowTip>().DeleteFlow(this.gameObject);
        }
        else
        {
            CFlowManager.Instance().DelNoParentFlow(gameObject);
        }
        Destroy(gameObject);
    }
}
