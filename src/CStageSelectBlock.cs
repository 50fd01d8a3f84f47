/*
 * One cell of the stage preview grid, holding flags that come from its prefab. Create places the
 * cell and derives its current collision flags. Change overwrites every flag from another block,
 * so a cell can take on a new type in place.
 */
using UnityEngine;

// ブロック単体
public class CStageSelectBlock : MonoBehaviour
{
	[Header("壁フラグ")]
	[SerializeField]
	private bool m_isHitFlow;   //流れない選択
	private bool m_isHitFlowNow; // 現在有効化しているか
	[Header("プレイヤーとの当たり")]
	[SerializeField]
	private bool m_isHitPlayer; //当たり判定あり選択
	private bool m_isHitPlayerNow; //現在有効化しているか
	private bool m_isHitflg;//現在有効化しているか(反転しているか否か)
	[Header("ID")]
	[SerializeField]
	private EBlockIdentity m_id;  //IDの設定だよ
	[Header("ゴールオブジェクトフラグ")]
	[SerializeField]
	private bool m_isGoal;
	[Header("消せるフラグ")]
	[SerializeField]
	private bool m_canInvusuble = true;
	[Header("アクティブフラグ")]
	[SerializeField]
	private bool m_isActive = true; //アクティブにしたよ選択 
	private CMass m_pos;

	//プレイヤーとの当たり判定ありなし取得関数
	public bool GetIsHitPlayer()
	{
		// When m_isHitflg is set it inverts the player-collision result, because XOR with true
		// flips the value.
		return m_isHitPlayerNow ^ m_isHitflg;
	}
	//波が当たってるフラグ
	public bool GetIsHitFlow()
	{
		return m_isHitFlowNow;
	}
	//ゴールの取得関数
	public bool GetIsGoal()
	{
		return m_isGoal;
	}
	//消せるか否かの取得関数
	public bool GetCanInvisible()
	{
		return m_canInvusuble;
	}
	//IDの取得関数
	public EBlockIdentity GetID()
	{
		return m_id;
	}

	//初期化
	public void Create(CStageSelectBlocks stage, CMass mass, EBlockIdentity no)
	{
		name = "Block";
		transform.transform.parent = stage.transform;
		//チャイルド作成する場所
		m_pos = mass;
		// Cell centres sit at half-unit offsets and rows run toward negative Z; for example, m_z 2
		// and m_x 3 lands at (3.5, 0, -2.5).
		gameObject.transform.position = new Vector3(mass.m_x + 0.5f, 0, -(mass.m_z + 0.5f));
		//消えないフラグがOn なら
		if (m_canInvusuble)
		{
			// Only removable blocks are hidden by m_isActive; other blocks stay visible even when
			// inactive.
			gameObject.SetActive(m_isActive);
		}
		//当たり判定が有効ですよフラグ
		if (m_isActive)
		{
			m_isHitFlowNow = m_isHitFlow;
			m_isHitPlayerNow = m_isHitPlayer;
		}
		//Ｏｆｆだった場合
		else
		{
			// An inactive block does not collide with flow or with the player, whatever its prefab
			// flags say.
			m_isHitFlowNow = false;
			m_isHitPlayerNow = false;
		}
	}
	//ステージの切り替え
	public void Change(CStageSelectBlock next, EBlockIdentity id)
	{
		m_id = id;
		//書き換ええ
		m_isHitFlow = next.m_isHitFlow;
		m_isHitPlayer = next.m_isHitPlayer;
		m_isGoal = next.m_isGoal;
		m_canInvusuble = next.m_canInvusuble;
		m_isActive = next.m_isActive;
		if (next.m_canInvusuble)
		{
			gameObject.SetActive(next.m_isActive);
		}
		if (next.m_isActive)
		{
			m_isHitFlowNow = next.m_isHitFlow;
			m_isHitPlayerNow = next.m_isHitPlayer;
		}
		else
		{
			m_isHitFlowNow = false;
			m_isHitPlayerNow = false;
		}
	}
}
