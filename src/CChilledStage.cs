/*
 * Child stage entry. SetTarget puts it at its parent's height and labels it, and Update then
 * slides it down each frame to a row spaced by its index.
 */
using UnityEngine;

public class CChilledStage : CBaseButton
{
	[Header("何ミリ秒で切り替わるか")]
	[SerializeField]
	private int m_maxTime = 10;
	private float m_posY;
	private float m_oldY;
	private int m_moveTimer = 0;

	void Start () 
	{
	}
	//ターゲットの設定
	public void SetTarget(float parentY,float y, int index,Color color)
	{
		this.transform.SetY(parentY);
		m_oldY = this.transform.position.y;
		// Example with y = -1.25: index 0 lands 1.75 below the start, and index 1 lands 3.25
		// below.
		m_posY = m_oldY + y * (index * 1.2f + 1) - 0.5f;

		m_moveTimer = 0;
		// Scales the slide length by index+1, so lower entries take longer to arrive.
		m_maxTime *= index + 1;
		Transform child = this.transform.FindChild("Str");
		//ステージ0じゃなかったら
		if(CStageManager.GetStageParent() != 0) 
		{
			child.gameObject.GetComponent<TextMesh>().text = CStageManager.GetStageParent() + "-" + (index+1);
		}
		else
		{
			child.gameObject.GetComponent<TextMesh>().text = "Start!";
		}
		child.gameObject.GetComponent<TextMesh>().color = color;
	}
	//破壊
	public void DeleteThis()
	{
		//全部チャイルド消す
		foreach(Transform trans in transform)
		{
			Destroy(trans.gameObject);
		}
		Destroy(gameObject);
	}
	//取得系
	public Vector3 GetCursorPos()
	{
		return new Vector3(this.transform.position.x,this.transform.position.y,0);
	}

	void Update()
	{
		this.transform.SetY(CMath.Lerp(m_oldY, m_posY,(float)m_moveTimer/m_maxTime));
		if(m_maxTime > m_moveTimer) m_moveTimer++;
	}
}
