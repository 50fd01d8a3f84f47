/*
 * Shows one edge of the stage-select grid as a neon model whose look follows a state set from
 * outside through SetState. Create clones m_model under this object, places the line at the vertex
 * position, turns it 90 degrees about Y when it is vertical and then applies AddY(-1). Every
 * frame, Update turns the state into a colour times power, off, or hidden rendering.
 */
using UnityEngine;

public class CStageSelectLine : MonoBehaviour {
	[Header("モデルデータ")]
	[SerializeField]
	private CNeon m_model;
	//親のステージ
	private CStageSelectLines m_stage;
	//頂点
	private CVertex m_vertex;
	//状態
	[SerializeField]
	private EStageVertex m_state;
	[SerializeField]
	[Header("アウトエリア色")]
	private Color m_outAreaColor = new Color();
	[SerializeField]
	[Header("アウトエリアの強さ")]
	private float m_outPower = 3;
	[SerializeField]
	[Header("ロードエリア色")]
	private Color m_roadAreaColor = new Color();
	[SerializeField]
	[Header("ロードエリアエリアの強さ")]
	private float m_roadPower = 5;
	[Header("ボーダーラインの色")]
	[SerializeField]
	private Color m_ikenaiBorderLineColor = new Color();
	[SerializeField]
	[Header("ボーダーライン強さ")]
	private float m_ikenaiBorderLinePower = 5;
	[Header("ボーダーライン＆ロードの色")]
	[SerializeField]
	private Color m_ikenaiBorderRoadLineColor = new Color();
	[Header("ボーダーライン＆ロードの強さ")]
	[SerializeField]
	private float m_ikenaiBorderRoadLinePower = 5;
	//状態を変更する
	public void SetState(EStageVertex state) {
		m_state = state;
	}
	//位置を設定する
	private void SetPosition(CVertex vertex) {
		transform.position = vertex.GetPos();
	}
	//作成する
	public void Create(CVertex vertex,bool isTate,CStageSelectLines stage) {
		m_stage = stage;
		// m_model holds the prefab until this line replaces it with the clone, so Create must run
		// before the first Update, and a second call would clone the clone.
		m_model = Instantiate<CNeon>(m_model);
		m_model.transform.parent = transform;
		m_model.name = "Neon";
		if (isTate) {
			m_vertex = vertex;
			transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
			transform.position = vertex.GetPos();
		} else {
			m_vertex = vertex;
			transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
			transform.position = vertex.GetPos();
		}
		transform.AddY(-1);
	}
	// Use this for initialization
	void Start () {
		
	}
	// Update is called once per frame
	void Update () {
		switch (m_state) {
			case EStageVertex.InArea:
			m_model.OffNeon();
			break;
			case EStageVertex.OutArea:
			// The power scales every colour channel, alpha included: with m_outPower 3, a colour
			// (0.2, 0.4, 1, 1) is sent as (0.6, 1.2, 3, 3).
			m_model.OnNeon(m_outAreaColor * m_outPower);
			break;
			case EStageVertex.RoadArea:
			m_model.OnNeon(m_roadAreaColor * m_roadPower);
			break;
			case EStageVertex.IkenaiBorderLine:
			m_model.OnNeon(m_ikenaiBorderLineColor * m_ikenaiBorderLinePower);
			break;
			case EStageVertex.IkenaiBorderRoadLine:
			m_model.OnNeon(m_ikenaiBorderRoadLineColor * m_ikenaiBorderRoadLinePower);
			break;
			case EStageVertex.KeepOutArea:
			m_model.ChangeRendering(false);
			break;
		}
	}
}
