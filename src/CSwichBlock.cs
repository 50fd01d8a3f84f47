/*
 * Makes a block that switch hits toggle. A changing hit flips it once, until reset, to the
 * opposite of the active state recorded at creation; a non-changing hit returns it to that state,
 * with a sound only if it had changed. Hiding disables the mesh renderer instead of the whole
 * object.
 */
using UnityEngine;

public class CSwichBlock : CBaseBlock
{
	private bool isHit;

	private bool oldActive;

	private void Start()
	{
	}

	protected override void SetInstance()
	{
		// Runs at the end of Create, so this records the active state Create left.
		this.oldActive = base.GetIsActive();
	}

	private void Update()
	{
	}

	protected override void RenderingOnOff(bool on_off)
	{
		base.gameObject.GetComponent<MeshRenderer>().enabled = on_off;
	}

	public override void Hit(bool changeFlg)
	{
		if (changeFlg)
		{
			if (!this.isHit)
			{
				SoundManager.Instance.PlaySE(AUDIO_LIST.SE_SWITCH, SE_PLAY_MODE.CHANNEL_01);
				this.ChangeActive(!this.oldActive);
				this.isHit = true;
			}
		}
		else
		{
			if (this.oldActive != base.GetIsActive())
			{
				SoundManager.Instance.PlaySE(AUDIO_LIST.SE_SWITCH, SE_PLAY_MODE.CHANNEL_01);
			}
			this.isHit = false;
			this.ChangeActive(this.oldActive);
		}
	}
}
