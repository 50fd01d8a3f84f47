/*
 * Moves one neon ring from m_startY to m_endY over m_maxTime frames, again and again, while
 * dimming its four CNeon parts from m_ColorPower toward zero. Set chooses the range, the period
 * and the starting frame, so that rings can be staggered.
 */
using UnityEngine;

public class CBoxNeonCircle : MonoBehaviour
{
	private int m_timer;

	[SerializeField, Header("色")]
	private Color m_color;

	[SerializeField, Header("色パワー")]
	private float m_ColorPower;

	private float m_startY;

	private float m_now;

	[Header("ネオン4こ"), SerializeField]
	private CNeon[] m_neons = new CNeon[4];

	private int m_maxTime = 30;

	private float m_endY = 1f;

	public void Set(float start, float end, int maxTime, int nowTime)
	{
		this.m_maxTime = maxTime;
		this.m_startY = start;
		this.m_endY = end;
		this.m_now = start;
		this.m_timer = nowTime;
	}

	private void Start()
	{
	}

	private void Update()
	{
		// Counts frames, not seconds, and wraps to 0, so each cycle jumps back to the start
		// height; m_maxTime must be non-zero for the modulo.
		this.m_timer = (this.m_timer + 1) % this.m_maxTime;
		this.m_now = CMath.Lerp(this.m_startY, this.m_endY, CMath.Liner((float)this.m_timer / this.m_maxTime, true));
		base.transform.SetY(this.m_now);
		this.UpdateColor();
	}

	private void UpdateColor()
	{
		float power = CMath.Lerp(this.m_ColorPower, 0f, CMath.Liner((float)this.m_timer / this.m_maxTime, true));
		for (int i = 0; i < 4; i++)
		{
			this.m_neons[i].OnNeon(this.m_color * power);
		}
	}
}
