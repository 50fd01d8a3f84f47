/*
 * Holds a cell position on the stage grid as unsigned x and z, and converts between cells and
 * world positions. GetPos maps a cell to its world centre with z negated, and GetMassPoss maps
 * back by absolute value and truncation. The int and ushort constructors clamp through SurfMass,
 * while GetMassPoss, SetMass and Set store values unclamped.
 */
using UnityEngine;

/// <summary>
/// プレイヤーマス制御（）
/// </summary>
public class CMass
{
    public ushort m_x;
    public ushort m_z;

    public CMass()
    {
        m_x  = 0;
        m_z = 0;
    }

    public CMass(ushort z, ushort x)
    {
        m_x = x;
        m_z = z;
        SurfMass(this);
    }

    /// <summary>
    /// A negative int wraps to a large ushort, so -1 becomes 65535, which SurfMass then turns into
    /// 0.
    /// </summary>
    public CMass(int z, int x)
    {
        m_x = (ushort)x;
        m_z = (ushort)z;
        SurfMass(this);
    }

    /// <summary>
    /// マスが同じかどうか判定する
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public bool IsEqual(CMass other)
    {
        if(other.m_x == this.m_x && other.m_z == this.m_z)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// マスを正規化する
    /// </summary>
    /// <param name="m"></param>
    public void SurfMass(CMass m)
    {
        // Values at or above twice the size, such as wrapped negatives, go to 0, and values from
        // the size up to twice it go to the last row or column. For z, 20 becomes 17 and 40
        // becomes 0.
        if (m.m_z >= CStage.STAGE_HEIGHT * 2)
        {
            m.m_z = 0;
        }
        else if (m.m_z >= CStage.STAGE_HEIGHT)
        {
            m.m_z = CStage.STAGE_HEIGHT - 1;
        }

        if (m.m_x >= CStage.STAGE_WIDTH * 2)
        {
            m.m_x = 0;
        }
        else if (m.m_x >= CStage.STAGE_WIDTH)
        {
            m.m_x = CStage.STAGE_WIDTH - 1;
        }
    }

    /// <summary>
    /// ワールドポジションからマスポジに変換
    /// </summary>
    /// <param name="x"></param>
    /// <param name="z"></param>
    /// <returns></returns>
    public static CMass GetMassPoss(float x, float z)
    {
        return new CMass()
        {
            m_x = (ushort)Mathf.Abs(x),
            m_z = (ushort)Mathf.Abs(z)
        };
    }

    
    /// <summary>
    /// ワールドポジションからマスポジに変換
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public static CMass GetMassPoss(Vector3 v)
    {
        // Abs undoes the negative z that GetPos produces before the cast truncates, so world (2.5,
        // 0, -4.5) gives x 2, z 4, the cell GetPos started from.
        return new CMass(){
            m_x = (ushort)Mathf.Abs(v.x),
            m_z = (ushort)Mathf.Abs(v.z)
        };
    }

	/// <summary>
	/// マスポジからワールドポジションに変換
	/// </summary>
	/// <param name="mass"></param>
	/// <returns></returns>
	public static Vector3 GetPos(CMass mass)
	{
		return new Vector3 (0, 0, 0) {
            x = mass.m_x + 0.5f,
            z = -(mass.m_z + 0.5f)
        };
	}

    public CMass GetMassPoss()
    {
        return this;
    }

    public void SetMass(Vector3 v)
    {
        m_x = (ushort)v.x;
        m_z = (ushort)v.z;
    }
    
    public void Set(ushort x,ushort z)
    {
        m_x = x;
        m_z = z;
    }
}
