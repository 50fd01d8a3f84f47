/*
 * Collects route vertices and hands them to the stage. AddPoint appends a vertex and cuts the
 * route back to an earlier copy of it when one exists; Create clears the stage's route grid and
 * marks every stored vertex in it. CreatRoadArea always empties the list, returning false when it
 * held exactly four points and true otherwise.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 陣地制御クラス
/// </summary>
public class CPlayerTale : MonoBehaviour
{
    /// <summary>
    /// 陣地リスト
    /// </summary>
    private List<CVertex> m_points = new List<CVertex>();


	void Start ()
    {
		
	}
	
    public void Create(CStage stage)
    {
        //点をすべてステージクラスに送る
        stage.ClearChangeBlocks();
        for(int i = 0; i < m_points.Count; i++)
        {
            stage.AddChangeBlocks(m_points[i].m_z, m_points[i].m_x);
        }
    }

	void Update ()
    {
        
    }

    /// <summary>
    /// 点をすべて削除
    /// </summary>
    public void DeletePoint()
    {
        m_points.Clear();
    }


    /// <summary>
    /// 始点追加,自分の通り道は削除
    /// </summary>
    /// <param name="vertexPos"></param>
    public void AddPoint(CVertex vertexPos)
    {
        //つながった
        if(m_points.Count > 0 && m_points[0].m_x == vertexPos.m_x && m_points[0].m_z == vertexPos.m_z)
        {
            // Returning to the first vertex adds only the midpoint between the last vertex and the
            // start, not the start itself again.
            m_points.Add(CVertex.GetCenterVertex(m_points[m_points.Count - 1],vertexPos));
            return;
        }

        //重複してるかどうかは前チェック
        for(int i = 0; i< m_points.Count;i ++)
        {
            //重複してる所以前は削除
            if(m_points[i].m_x == vertexPos.m_x && m_points[i].m_z == vertexPos.m_z)
            {
                // Revisiting vertex i drops it and everything after it, and vertexPos is appended
                // again below. For the list A, B, C, D and vertexPos B, the list becomes A,
                // possibly a midpoint, then B.
                m_points.RemoveRange(i, m_points.Count - i);
                break;
            }
        }


        //終点がいる
        if(m_points.Count == 0)
        {
            m_points.Add(vertexPos);
            return;
        }
        else
        {
            //追加して折り返せるか
            CVertex stackVertex = CVertex.GetCenterVertex(m_points[m_points.Count - 1], vertexPos);
            if (stackVertex.m_x != 0 && stackVertex.m_z != 0)
            {
                //間に入れるものがあれば追加する
                m_points.Add(stackVertex);
            }
        }

        m_points.Add(vertexPos);

    }

    /// <summary>
    /// 陣地生成できるかどうか
    /// </summary>
    /// <returns></returns>
    public bool CreatRoadArea()
    {
        //創れたら生成必要ない
        if(m_points.Count == 4)
        {
            DeletePoint();
            return false;
        }

        //画が無い
        DeletePoint();
        return true;

    }
}
