/*
 * Represents one grid line segment at a CVertex. Create clones the neon model under this object,
 * turns it to lie one of two ways and places it at the vertex position. Each frame Update asks the
 * CStage how that vertex is classed, then lights the neon with the matching colour times power,
 * turns it off, or switches its rendering off. A tail vertex is lit afterwards in the tail colour,
 * which overrides the area colour for that frame.
 */
using System;
using UnityEngine;

public class CStageLines : MonoBehaviour
{
	[SerializeField, Header("モデルデータ")]
	private CNeon m_model;

	private CStage m_stage;

	private CVertex m_vertex;

	[Header("アウトエリア色"), SerializeField]
	private Color m_outAreaColor = new Color(1f, 1f, 1f);

	[SerializeField, Header("アウトエリアの強さ")]
	private float m_outPower = 1f;

	[SerializeField, Header("ロードエリア色")]
	private Color m_roadAreaColor = new Color(1f, 1f, 1f);

	[Header("ロードエリアエリアの強さ"), SerializeField]
	private float m_roadPower = 1f;

	[SerializeField, Header("ボーダーラインの色")]
	private Color m_ikenaiBorderLineColor = new Color(1f, 1f, 1f);

	[Header("ボーダーライン強さ"), SerializeField]
	private float m_ikenaiBorderLinePower = 1f;

	[Header("ボーダーライン＆ロードの色"), SerializeField]
	private Color m_ikenaiBorderRoadLineColor = new Color(1f, 1f, 1f);

	[SerializeField, Header("ボーダーライン＆ロードの強さ")]
	private float m_ikenaiBorderRoadLinePower = 1f;

	[Header("尻尾の色"), SerializeField]
	private Color m_tailColor = new Color(1f, 1f, 1f);

	[SerializeField, Header("尻尾の強さ")]
	private float m_tailPower = 1f;

	private void SetDirect(bool isTate)
	{
	}

	private void SetPosition(CVertex vertex)
	{
		base.transform.position = vertex.GetPos();
	}

	public void Create(CVertex vertex, bool isTate, CStage stage)
	{
		this.m_stage = stage;
		// The serialized prefab reference is replaced by its clone, so a second Create call would
		// clone the clone.
		this.m_model = UnityEngine.Object.Instantiate<CNeon>(this.m_model);
		this.m_model.transform.parent = base.transform;
		this.m_model.name = "Neon";
		// Both branches store and place the vertex the same way; only the rotation differs, with
		// an extra 90 degrees about y when isTate is set.
		if (isTate)
		{
			this.m_vertex = vertex;
			base.transform.rotation = Quaternion.Euler(new Vector3(0f, 90f, 90f));
			base.transform.position = vertex.GetPos();
		}
		else
		{
			this.m_vertex = vertex;
			base.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
			base.transform.position = vertex.GetPos();
		}
		base.transform.AddY(-1f);
	}

	private void Start()
	{
	}

	private void Update()
	{
		// Needs Create to have run first, since m_stage and m_vertex are set there.
		switch (this.m_stage.GetStageVertex(this.m_vertex))
		{
		case EStageVertex.InArea:
			this.m_model.OffNeon();
			break;
		case EStageVertex.OutArea:
			this.m_model.OnNeon(this.m_outAreaColor * this.m_outPower);
			break;
		case EStageVertex.RoadArea:
			this.m_model.OnNeon(this.m_roadAreaColor * this.m_roadPower);
			break;
		case EStageVertex.IkenaiBorderLine:
			this.m_model.OnNeon(this.m_ikenaiBorderLineColor * this.m_ikenaiBorderLinePower);
			break;
		case EStageVertex.IkenaiBorderRoadLine:
			this.m_model.OnNeon(this.m_ikenaiBorderRoadLineColor * this.m_ikenaiBorderRoadLinePower);
			break;
		case EStageVertex.KeepOutArea:
			this.m_model.ChangeRendering(false);
			break;
		}
		// Checked after the area switch, so the tail colour wins.
		if (this.m_stage.GetTailVertex(this.m_vertex))
		{
			this.m_model.OnNeon(this.m_tailColor * this.m_tailPower);
		}
	}
}
