/*
 * Keeps the flow state of the stage: a grid of SFlowVector cells indexed [z, x], each with a speed
 * and an EDirect bit mask, plus the flow tips and the flows with no tip. AddFlow merges a new
 * flow's direction into its cell and spawns the flow object; RemoveFlow clears bits outright,
 * while DeleteFlow clears a bit only when no other flow on that mass carries it, which
 * CheckMassFlowDir counts by flow id. Start must run before any other call, as it creates the
 * grid, the lists and the singleton reference.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// direct is a bit mask of EDirect values; speed is set only by SetFlowVector and reset to 0 by
/// InitDir.
/// </summary>
public struct SFlowVector
{
    public float speed;
    public int direct;
    public void InitDir()
    {
        speed = 0.0f;
        direct = (int)EDirect.None;
    }

    public void SetFlowVector(float sp, int dir)
    {
        speed = sp;
        direct = dir;
    }

    public void AddDir(EDirect dir)
    {
        direct = direct | (int)dir;
    }
    public void DelDir(int dir)
    {
        // Clears only the given bits; for example Left|Top with Top removed leaves Left.
        direct = direct & ~dir;
    }
}

public class CFlowManager : MonoBehaviour
{
    [SerializeField]
    [Header("フロー")]
    GameObject m_flowobj;
    [Header("フローチップオブジェクト")]
    [SerializeField]
    GameObject m_flowtipobj;

    [SerializeField]
    SFlowVector[,] m_flowVec;
    [SerializeField]
    List<GameObject> m_FlowTips;
    /// <summary>配置されてないフロー</summary>
    List<GameObject> m_NoParentFlow;
    [SerializeField]
    [Header("尾までの割合")]
    public float body = 0.8f;
    [Header("パワー合成時の減衰率")]
    [SerializeField]
    public float addpow = 0.25f;
    [SerializeField]
    [Header("分裂時の減衰率")]
    public float subpow = 0.8f;
    [Header("分裂したら死ぬライン")]
    [SerializeField]
    public float delpow = 3.0f;
    private static CFlowManager m_Instance = null;
    public static CFlowManager Instance()
    {
        // Returns null until a manager's Start has run.
        if (m_Instance != null)
            return m_Instance;
        return null;
    }

    public GameObject AddFlow(CMass mass, float count, int dir, float speed, GameObject parent,int id)
    {
        // An empty cell takes the new flow's speed and whole direction; an occupied cell keeps its
        // speed and only gains the four edge bits, so adding Top to a Left cell gives Left|Top.
        if (m_flowVec[mass.m_z, mass.m_x].direct == (int)EDirect.None)
        {
            m_flowVec[mass.m_z, mass.m_x].SetFlowVector(speed, dir);
        }
        else
        {
            if ((dir & (int)EDirect.Bottom) != 0) m_flowVec[mass.m_z, mass.m_x].AddDir(EDirect.Bottom);
            if ((dir & (int)EDirect.Top) != 0) m_flowVec[mass.m_z, mass.m_x].AddDir(EDirect.Top);
            if ((dir & (int)EDirect.Left) != 0) m_flowVec[mass.m_z, mass.m_x].AddDir(EDirect.Left);
            if ((dir & (int)EDirect.Right) != 0) m_flowVec[mass.m_z, mass.m_x].AddDir(EDirect.Right);
        }

        GameObject target = Instantiate(m_flowobj, CMass.GetPos(mass), transform.rotation) as GameObject;
        if(target != null)
        { 
            target.transform.parent = transform;
            // Create runs here, before the flow's own Start, so the flow has no m_ID yet at this
            // point.
            target.GetComponent<CFlow>().Create(count, parent, dir,id);
        }
        return target;
    }
    public void RemoveFlow(CMass mass, int dir)
    {
        if ((dir & (int)EDirect.Bottom) != 0)
        {
            m_flowVec[mass.m_z, mass.m_x].DelDir((int)EDirect.Bottom);
        }
        if ((dir & (int)EDirect.Top) != 0)
        {
            m_flowVec[mass.m_z, mass.m_x].DelDir((int)EDirect.Top);
        }
        if ((dir & (int)EDirect.Right) != 0)
        {
            m_flowVec[mass.m_z, mass.m_x].DelDir((int)EDirect.Right);
        }
        if ((dir & (int)EDirect.Left) != 0)
        {
            m_flowVec[mass.m_z, mass.m_x].DelDir((int)EDirect.Left);
        }
        // Once no bits remain, InitDir also zeroes speed, so CheckMassFlow reports the cell empty
        // again.
        if (m_flowVec[mass.m_z, mass.m_x].direct == (int)EDirect.None)
        {
            m_flowVec[mass.m_z, mass.m_x].InitDir();
        }
    }

    public void DeleteFlow(CMass mass, int dir)
    {
        // This runs before the dying flow leaves its tip's list, so a bit stays when another flow
        // on the mass carries it too; for example two flows sharing Top give a count of 2 and Top
        // is kept.
        if ((dir & (int)EDirect.Bottom) != 0 && CheckMassFlowDir(mass, EDirect.Bottom))
        {
            m_flowVec[mass.m_z, mass.m_x].DelDir((int)EDirect.Bottom);
        }
        if ((dir & (int)EDirect.Top) != 0 && CheckMassFlowDir(mass, EDirect.Top))
        {
            m_flowVec[mass.m_z, mass.m_x].DelDir((int)EDirect.Top);
        }
        if ((dir & (int)EDirect.Right) != 0 && CheckMassFlowDir(mass, EDirect.Right))
        {
            m_flowVec[mass.m_z, mass.m_x].DelDir((int)EDirect.Right);
        }
        if ((dir & (int)EDirect.Left) != 0 && CheckMassFlowDir(mass, EDirect.Left))
        {
            m_flowVec[mass.m_z, mass.m_x].DelDir((int)EDirect.Left);
        }
        if (m_flowVec[mass.m_z, mass.m_x].direct == (int)EDirect.None)
        {
            m_flowVec[mass.m_z, mass.m_x].InitDir();
        }
    }
    public void AddDir(CMass mass, EDirect dir)
    {
        // Sets a bit without touching speed, so a cell filled only this way still reads as empty
        // to CheckMassFlow.
        m_flowVec[mass.m_z, mass.m_x].AddDir(dir);
    }



    // Use this for initialization
    void Start()
    {
        m_Instance = this;
        // The array is [height, width], which is why every access indexes [m_z, m_x].
        m_flowVec = new SFlowVector[CStage.STAGE_HEIGHT, CStage.STAGE_WIDTH];
        for (int i = 0; i < CStage.STAGE_HEIGHT; i++)
        {
            for (int j = 0; j < CStage.STAGE_WIDTH; j++)
            {
                m_flowVec[i, j].InitDir();
            }
        }
        m_FlowTips = new List<GameObject>();
        m_NoParentFlow = new List<GameObject>();
        // Only children present when Start runs become tips; flows parented later by AddFlow are
        // not added here.
        foreach (Transform child in transform)
        {
            m_FlowTips.Add(child.transform.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Before Start the list is null and the check is skipped.
        if (m_FlowTips != null && m_FlowTips.Count == 0)
        {
            CGameManager.Instance().GameOver();
        }
    }

    public bool CheckMassFlow(CMass chk)
    {
        // Presence is judged by speed, not by direction bits.
        if (m_flowVec[chk.m_z, chk.m_x].speed != 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Counts distinct flows on the mass that carry dir, and answers true when there are zero or
    /// one.
    /// </summary>
    public bool CheckMassFlowDir(CMass chk, EDirect dir)
    {
        int flowCount = 0;
        List<GameObject> tipFlows;
        // Ids already counted; a flow reached both through a tip and the parentless list is
        // counted once.
        List<uint> countedIds = new List<uint>();
        uint flowId;
        bool isNew;
        for (int i = 0; i < m_FlowTips.Count; i++)
        {
            tipFlows = m_FlowTips[i].GetComponent<CFlowTip>().ChkChild(chk);
            if (tipFlows != null)
            {
                for (int j = 0; j < tipFlows.Count; j++)
                {
                    isNew = true;
                    if ((tipFlows[j].GetComponent<CFlow>().m_direct & (int)dir) != 0)
                    {
                        flowId = tipFlows[j].GetComponent<CFlow>().m_ID;
                        for (int k = 0; k < countedIds.Count; k++)
                        {
                            if (countedIds[k] == flowId)
                            {
                                isNew = false;
                            }
                        }
                        if (isNew)
                        {
                            flowCount++;
                            countedIds.Add(flowId);
                        }
                    }
                }
            }
        }

        for (int i = 0; i < m_NoParentFlow.Count; i++)
        {
            isNew = true;
            // Destroyed flows compare equal to null in Unity and are skipped.
            if (m_NoParentFlow[i] == null)
            {
                continue;
            }
            // Parentless flows are matched by the mass of their current position.
            if ((chk.m_x == CMass.GetMassPoss(m_NoParentFlow[i].transform.position).m_x)  &&
                (chk.m_z == CMass.GetMassPoss(m_NoParentFlow[i].transform.position).m_z) &&
                (m_NoParentFlow[i].GetComponent<CFlow>().m_direct & (int)dir) != 0)
            {
                flowId = m_NoParentFlow[i].GetComponent<CFlow>().m_ID;
                for (int k = 0; k < countedIds.Count; k++)
                {
                    if (countedIds[k] == flowId)
                    {
                        isNew = false;
                    }
                }
                if (isNew)
                {
                    flowCount++;
                    countedIds.Add(flowId);
                }
            }
        }
        if (flowCount > 1)
        {
            return false;
        }
        return true;
    }

    public SFlowVector GetFlowVec(CMass chk)
    {
        return m_flowVec[chk.m_z, chk.m_x];
    }

    public void AddFlowTip(GameObject go)
    {
        m_FlowTips.Add(go);
    }
    public void DelFlowTip(GameObject go)
    {
        m_FlowTips.Remove(go);
    }

    public List<GameObject> GetFlowTip(CMass mass)
    {
        // The result stays null, not empty, when no tip has flows on the mass, so callers must
        // check for null.
        List<GameObject> tipFlows = null;
        List<GameObject> returnValue = null;
        for (int i = 0; i < m_FlowTips.Count; i++)
        {
            tipFlows = m_FlowTips[i].GetComponent<CFlowTip>().ChkChild(mass);
            if (tipFlows != null)
            {
                if (returnValue == null)
                {
                    returnValue = new List<GameObject>();
                }
                returnValue.Add(m_FlowTips[i]);
            }
        }
        return returnValue;
    }

    public void CreateFlowTips(CMass mass, EDirect dir,float power)
    {
        // A new tip is listed at once, so the game-over check in Update sees it.
        var tip = Instantiate(m_flowtipobj, CMass.GetPos(mass), transform.rotation) as GameObject;
        tip.transform.parent = transform;
        tip.transform.GetComponent<CFlowTip>().SetDirect(dir);
        tip.transform.GetComponent<CFlowTip>().SetPower(power);
        tip.name = "FlowTip";
        m_FlowTips.Add(tip);
    }

    /// <summary>
    /// Gathers every flow on the mass from all tips; null when there are none or before Start.
    /// </summary>
    public List<GameObject> GetMassFlowObj(CMass chk)
    {
        List<GameObject> tipFlows;
        List<GameObject> flows = null;
        if (m_FlowTips == null)
        {
            return flows;
        }

        for (int i = 0; i < m_FlowTips.Count; i++)
        {
            tipFlows = m_FlowTips[i].GetComponent<CFlowTip>().ChkChild(chk);
            if (tipFlows != null)
            {
                if (flows == null)
                {
                    flows = new List<GameObject>();
                }
                for (int j = 0; j < tipFlows.Count; j++)
                {
                    flows.Add(tipFlows[j]);
                }
            }
        }
        return flows;
    }

    public void AddNoParentFlow(List<GameObject> flows)
    {
        for (int i = 0; i < flows.Count; i++)
        {
            // Null entries are dropped, so the list holds only live flows when they are added.
            if (flows[i] != null)
            {
                m_NoParentFlow.Add(flows[i]);
            }
        }
    }

    public void DelNoParentFlow(GameObject flow)
    {
        m_NoParentFlow.Remove(flow);
    }
}
