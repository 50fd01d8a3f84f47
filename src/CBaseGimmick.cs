/*
 * Serves as the base gimmick, holding a grid CMass position that is readable through GetPos.
 */
using UnityEngine;

public class CBaseGimmick : MonoBehaviour
{
	protected CMass m_pos = new CMass();

	public CMass GetPos()
	{
		return this.m_pos;
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
