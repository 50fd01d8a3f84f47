/*
 * Makes a block that, when the player hits it, tells its stage through OnSwitch.
 */
using UnityEngine;

public class CSwitch : CBaseBlock
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public override void Hit(CPlayer player)
	{
		this.m_stage.OnSwitch();
	}
}
