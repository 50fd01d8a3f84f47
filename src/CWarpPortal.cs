/*
 * Pairs warp portals through a static table indexed by m_index: each portal records its own mass
 * in one slot at creation and warps to the mass in the other. A CFlowTip hit moves the tip to the
 * partner, starts its re-warp cooldown and spawns an entry particle here, then an exit particle at
 * the partner later. A CFlowObject is moved only when its warp counter is zero or below, and the
 * counter is set to 2 on every hit, whether it warped or not.
 */
using System;
using UnityEngine;

public class CWarpPortal : CBaseBlock
{
	[SerializeField, Header("ワープNo")]
	private int m_index;

	private int m_warpPointIndex;

	[SerializeField, Header("出入りのパーティクル")]
	private ParticleSystem par;

	private int exitParticleCount;

	/// <summary>
	/// Static, so every portal shares it. m_index must be 0 to 4; slots 0 and 1 hold the two ends
	/// of a pair, and (0, 0) marks an empty slot.
	/// </summary>
	private static CMass[,] warpPortal = new CMass[5, 2];

	private int m_warpAnotherIndex = 1;

	[Header("再ワープに必要な時間"), SerializeField]
	private int m_reWarpTime = 20;

	private void CreateParticle(float time, Vector3 pos)
	{
		ParticleSystem particleSystem = UnityEngine.Object.Instantiate<ParticleSystem>(this.par);
		particleSystem.transform.position = pos;
		particleSystem.name = "particle";
		particleSystem.transform.parent = base.transform;
		UnityEngine.Object.Destroy(particleSystem.gameObject, time);
	}

	protected override void SetInstance()
	{
		if (CWarpPortal.warpPortal[this.m_index, 0] == null)
		{
			CWarpPortal.warpPortal[this.m_index, 0] = new CMass();
			CWarpPortal.warpPortal[this.m_index, 1] = new CMass();
		}
		// A filled slot 1 means a whole pair is already stored, so both slots are cleared. Then
		// the first portal of a pair takes slot 0 and the second takes slot 1.
		if (CWarpPortal.warpPortal[this.m_index, 1].m_x != 0 || CWarpPortal.warpPortal[this.m_index, 1].m_z != 0)
		{
			CWarpPortal.warpPortal[this.m_index, 0].m_x = 0;
			CWarpPortal.warpPortal[this.m_index, 0].m_z = 0;
			CWarpPortal.warpPortal[this.m_index, 1].m_x = 0;
			CWarpPortal.warpPortal[this.m_index, 1].m_z = 0;
		}
		if (CWarpPortal.warpPortal[this.m_index, 0].m_x == 0 && CWarpPortal.warpPortal[this.m_index, 0].m_z == 0)
		{
			this.m_warpPointIndex = 0;
			this.m_warpAnotherIndex = 1;
		}
		else
		{
			this.m_warpPointIndex = 1;
			this.m_warpAnotherIndex = 0;
		}
		CWarpPortal.warpPortal[this.m_index, this.m_warpPointIndex] = CMass.GetMassPoss(base.transform.position.x, base.transform.position.z);
	}

	/// <summary>
	/// Reads the table at call time, so it gives the partner's mass only after both portals of the
	/// pair have run Create.
	/// </summary>
	public CMass GetWarpRearPos()
	{
		return CWarpPortal.warpPortal[this.m_index, this.m_warpAnotherIndex];
	}

	public Vector3 GetWarpPos()
	{
		return CMass.GetPos(this.GetWarpRearPos());
	}

	/// <summary>
	/// exitParticleCount is set to 10 on a warp, so the exit particle fires nine frames later.
	/// </summary>
	private void Update()
	{
		if (this.exitParticleCount > 0)
		{
			this.exitParticleCount--;
		}
		if (this.exitParticleCount == 1)
		{
			this.CreateParticle(2f, this.GetWarpPos());
		}
	}

	public override void Hit(CPlayer player)
	{
	}

	public override void Hit(CFlowTip flow)
	{
		// m_reWarpCount is set to m_reWarpTime below and must be zero or below for another warp.
		if (flow.m_reWarpCount <= 0)
		{
			SoundManager.Instance.PlaySE(AUDIO_LIST.SE_WARP, SE_PLAY_MODE.CHANNEL_NONE);
			flow.transform.position = this.GetWarpPos();
			flow.m_reWarpCount = this.m_reWarpTime;
			flow.WarpFlow();
			this.CreateParticle(0.5f, base.transform.position);
			this.exitParticleCount = 10;
		}
	}

	public override void Hit(CFlowObject surfer)
	{
		if (surfer.m_isWarpNowCount <= 0)
		{
			SoundManager.Instance.PlaySE(AUDIO_LIST.SE_WARP, SE_PLAY_MODE.CHANNEL_NONE);
			surfer.transform.position = this.GetWarpPos();
		}
		surfer.m_isWarpNowCount = 2;
	}
}
