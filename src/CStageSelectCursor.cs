/*
 * Eases the cursor from its position to a target given by SetTarget over m_maxTime+1 frames,
 * shaped by CMath.Cubic, and GetisSelect reports when it is at rest.
 */
using UnityEngine;

public class CStageSelectCursor : MonoBehaviour {
	enum EState
	{
		Move,
		Select,
	}

	int m_timer;
	[SerializeField]
	[Header("何ミリ秒でボタンを切り替えるか")]
	int m_maxTime=1;
	Vector3 m_target = new Vector3();
	Vector3 m_oldPos = new Vector3();
	EState m_state = EState.Select;

	// Use this for initialization
	void Start()
	{
		m_target = transform.position;
	}

	// Update is called once per frame
	void Update()
	{
		switch (m_state)
		{
			case EState.Select:break;

			case EState.Move: Move(); break;

			default: break;
		}
	}

	//選択中はtrue
	public bool GetisSelect()
	{
		if (m_state == EState.Select)
		{
			return true;
		}
		return false;
	}

	//移動させる
	private void Move()
	{
		transform.position = CMath.Lerp(m_oldPos, m_target, CMath.Cubic ((float)m_timer/m_maxTime));
		// The final moving frame uses a progress value of 1 before switching back to Select; for
		// example, m_maxTime 1 takes two frames.
		if (m_timer == m_maxTime)
		{
			m_state = EState.Select;
			m_timer = 0;
		}
		else
		{ 
		m_timer++;
		}
	}
	//カーソルが目指すターゲット情報を格納する
	public void SetTarget(Vector3 target)
	{
		m_target = target;
		m_oldPos = transform.position;
		m_state = EState.Move;
		m_timer = 0;
	}
	public void SetTarget(Vector3 target, int tme)
	{
		// Changes m_maxTime for this move and all later ones.
		m_maxTime = tme;
		m_target = target;
		m_oldPos = transform.position;
		m_state = EState.Move;
		m_timer = 0;
	}
}
