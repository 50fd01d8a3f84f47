/*
 * Base for select-menu buttons: each Fon call eases the object's X around a given centre by up to
 * 0.1 either way.
 */
using UnityEngine;

public class CBaseButton : MonoBehaviour 
{
	
	//左右ジワーってなる従者の何秒で動作するか
	[Header("何秒で左右に動くか")]
	[SerializeField]
	protected int m_fontime = 5;
	//左右移動分岐A
	protected int m_fontimer = 0;
	protected bool isA = false;

	public void Fon(float xPos)
	{

		this.transform.SetX(CMath.Lerp(xPos - 0.1f, xPos+0.1f, CMath.Cubic((float)m_fontimer / m_fontime)));
		// The counter turns around at 0 and at m_fontime, so repeated calls swing the button back
		// and forth.
		if(m_fontimer <= 0) isA = true;
		if(m_fontimer >= m_fontime) isA = false;
		if(isA) m_fontimer++;
		else m_fontimer--;
	}
	void Start () 
	{
	}
	void Update()
	{
	}
}
