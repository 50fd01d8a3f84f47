/*
 * Acts as the base for grid blocks on a CStage. Create places the block on its CMass and records
 * the stage; then, every frame, Update asks the stage whether that mass is active and passes the
 * answer to ChangeActive. Blocks that can be hidden have their flow and player hit flags follow
 * the active state. Blocks that can't be hidden instead flip their player-hit result through
 * m_isHitflg. Subclasses hook in through SetInstance, RenderingOnOff and the Hit overloads.
 */
using UnityEngine;

public class CBaseBlock : MonoBehaviour
{
	[Header("フロウとの当たり判定Kフラグ"), SerializeField]
	private bool m_isHitFlow;

	private bool m_isHitFlowNow;

	[SerializeField, Header("プレイヤーとの当たり")]
	private bool m_isHitPlayer;

	private bool m_isHitPlayerNow;

	private bool m_isHitflg;

	[SerializeField, Header("ゴールオブジェクトフラグ")]
	private bool m_isGoal;

	protected CStage m_stage;

	private CMass m_pos;

	[Header("ID"), SerializeField]
	private EBlockIdentity m_id;

	[Header("アクティブフラグ"), SerializeField]
	private bool m_isWall = true;

	[SerializeField, Header("消せるフラグ")]
	private bool m_canInvusuble = true;

	[Header("アクティブフラグ"), SerializeField]
	private bool m_isActive = true;

	public CMass GetPos()
	{
		return this.m_pos;
	}

	public bool GetIsHitPlayer()
	{
		// For a block that can't be hidden, and whose m_isHitPlayerNow equals m_isHitPlayer (as
		// Create sets on an active block), this XOR reduces to the last on_off given to
		// ChangeActive.
		return this.m_isHitPlayerNow ^ this.m_isHitflg;
	}

	public bool GetIsHitFlow()
	{
		return this.m_isHitFlowNow;
	}

	public bool GetIsGoal()
	{
		return this.m_isGoal;
	}

	public bool GetCanInvisible()
	{
		return this.m_canInvusuble;
	}

	public EBlockIdentity GetID()
	{
		return this.m_id;
	}

	public bool GetIsWall()
	{
		return this.m_isWall && this.m_isActive;
	}

	public void Create(CStage stage, CMass mass)
	{
		this.m_pos = mass;
		// Each mass is one world unit and the block sits at the cell centre, with grid z mapped to
		// negative world z; e.g. mass (2, 3) goes to (2.5, 0, -3.5).
		base.transform.position = new Vector3(mass.m_x + 0.5f, 0f, -(mass.m_z + 0.5f));
		this.m_stage = stage;
		if (!this.m_isActive)
		{
			this.RenderingOnOff(false);
			this.m_isHitFlowNow = false;
			this.m_isHitPlayerNow = false;
		}
		else
		{
			this.m_isHitFlowNow = this.m_isHitFlow;
			this.m_isHitPlayerNow = this.m_isHitPlayer;
		}
		this.SetInstance();
	}

	protected virtual void SetInstance()
	{
	}

	protected virtual void RenderingOnOff(bool on_off)
	{
		base.gameObject.SetActive(on_off);
	}

	public void ChangeActive(bool on_off)
	{
		if (this.m_canInvusuble)
		{
			this.m_isActive = on_off;
			this.RenderingOnOff(on_off);
			if (on_off)
			{
				this.m_isHitFlowNow = this.m_isHitFlow;
				this.m_isHitPlayerNow = this.m_isHitPlayer;
			}
			else
			{
				this.m_isHitFlowNow = false;
				this.m_isHitPlayerNow = false;
			}
		}
		else
		{
			this.m_isHitflg = (on_off ^ this.m_isHitPlayer);
		}
	}

	public bool GetIsActive()
	{
		return this.m_isActive;
	}

	public virtual void Hit(CPlayer player)
	{
	}

	public virtual void Hit(CFlowTip flow)
	{
	}

	public virtual void Hit(CFlowObject surfer)
	{
	}

	public virtual void Hit(bool changeFlg)
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
		// Create must run before the first Update, since m_stage and m_pos are set only there.
		this.ChangeActive(this.m_stage.GetMassActive(this.m_pos));
	}
}
