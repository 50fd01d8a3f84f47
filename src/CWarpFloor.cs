/*
 * Spins the floor about y at m_speed degrees a second and pulses its scale between m_minSize and
 * m_maxSize, using a frame timer that counts up to m_maxTime and back down.
 */
using UnityEngine;

public class CWarpFloor : MonoBehaviour
{
	private int timer;

	[SerializeField, Header("スピード")]
	private float m_speed = 150f;

	[SerializeField, Header("最大サイズ")]
	private Vector3 m_maxSize;

	[SerializeField, Header("最小サイズ")]
	private Vector3 m_minSize;

	private bool isAdd = true;

	[Header("総合タイム"), SerializeField]
	private int m_maxTime = 5;

	private void Start()
	{
	}

	private void Update()
	{
		base.transform.eulerAngles += new Vector3(0f, this.m_speed * Time.deltaTime.SafeDeltaTime(), 0f);
		base.transform.localScale = CMath.Lerp(this.m_minSize, this.m_maxSize, CMath.Cubic((float)this.timer / this.m_maxTime));
		this.UpdateTimer();
	}

	private void UpdateTimer()
	{
		// Direction flips only at the ends, so the timer runs from 0 to m_maxTime and back; with
		// m_maxTime 5, one full cycle takes 10 frames.
		if (this.timer >= this.m_maxTime)
		{
			this.isAdd = false;
		}
		if (this.timer <= 0)
		{
			this.isAdd = true;
		}
		if (this.isAdd)
		{
			this.timer++;
		}
		else
		{
			this.timer--;
		}
	}
}
