/*
 * Represents an integer point on a grid at half-unit steps, so one mass spans two vertex steps. It
 * converts vertices to world positions and masses, and finds the midpoint vertex of two vertices
 * that are two steps apart.
 */
using System;
using UnityEngine;

[Serializable]
public class CVertex
{
	public short m_x;

	public short m_z;

	public CVertex()
	{
		this.m_x = 0;
		this.m_z = 0;
	}

	public CVertex(CVertex v)
	{
		this.m_x = v.m_x;
		this.m_z = v.m_z;
	}

	public CVertex(short _x, short _y)
	{
		this.m_x = _x;
		this.m_z = _y;
	}

	public void AddX(short addx)
	{
		this.m_x += addx;
	}

	public void AddZ(short addz)
	{
		this.m_z += addz;
	}

	public CMass GetMass(EVertexPoint point)
	{
		CMass cMass = new CMass();
		switch (point)
		{
		case EVertexPoint.TopLeft:
			// Integer division; e.g. vertex (4, 6) gives TopLeft mass (1, 2) and BottomRight (2,
			// 3). Below 2, the minus one goes negative and the ushort cast gives 65535 when
			// unchecked.
			cMass.Set((ushort)(this.m_x / 2 - 1), (ushort)(this.m_z / 2 - 1));
			break;
		case EVertexPoint.TopRight:
			cMass.Set((ushort)(this.m_x / 2), (ushort)(this.m_z / 2 - 1));
			break;
		case EVertexPoint.BottomLeft:
			cMass.Set((ushort)(this.m_x / 2 - 1), (ushort)(this.m_z / 2));
			break;
		case EVertexPoint.BottomRight:
			cMass.Set((ushort)(this.m_x / 2), (ushort)(this.m_z / 2));
			break;
		}
		cMass.SurfMass(cMass);
		return cMass;
	}

	public static CVertex GetCenterVertex(CVertex v1, CVertex v2)
	{
		CVertex result = new CVertex();
		// The four tests run in turn and a later match overwrites an earlier one; with no match
		// the result is (0, 0). E.g. (2, 4) and (4, 4) give (3, 4).
		if (v1.m_x + 2 == v2.m_x)
		{
			result = new CVertex((short)(v1.m_x + 1), v1.m_z);
		}
		if (v1.m_x - 2 == v2.m_x)
		{
			result = new CVertex((short)(v1.m_x - 1), v1.m_z);
		}
		if (v1.m_z + 2 == v2.m_z)
		{
			result = new CVertex(v1.m_x, (short)(v1.m_z + 1));
		}
		if (v1.m_z - 2 == v2.m_z)
		{
			result = new CVertex(v1.m_x, (short)(v1.m_z - 1));
		}
		return result;
	}

	public CVertex GetAddVertex(short addX, short addZ)
	{
		return new CVertex((short)(this.m_x + addX), (short)(this.m_z + addZ));
	}

	public static CVertex GetVertexPos(float x, float z)
	{
		CVertex result = new CVertex();
		result.m_x = (short)Mathf.Abs(x / 2f);
		result.m_z = (short)Mathf.Abs(z / 2f);
		return result;
	}

	public static CVertex GetVertexPos(Vector3 v)
	{
		CVertex result = new CVertex();
		result.m_x = (short)Mathf.Abs(v.x / 2f);
		result.m_z = (short)Mathf.Abs(v.z / 2f);
		return result;
	}

	public static Vector3 GetPos(CVertex vertex)
	{
		Vector3 result = default(Vector3);
		// Half a world unit per step, with z negated and y fixed at 1; e.g. (3, 4) maps to (1.5,
		// 1, -2).
		result.x = vertex.m_x / 2f;
		result.z = -(vertex.m_z / 2f);
		result.y = 1f;
		return result;
	}

	public Vector3 GetPos()
	{
		Vector3 result = default(Vector3);
		result.x = this.m_x / 2f;
		result.z = -(this.m_z / 2f);
		result.y = 1f;
		return result;
	}

	public CVertex GetVertexPos()
	{
		// Returns this same instance, not a copy, so changes made through the result alter this
		// vertex.
		return this;
	}

	public void Set(Vector3 v)
	{
		this.m_x = (short)v.x;
		this.m_z = (short)v.z;
	}
}
