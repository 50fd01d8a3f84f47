/*
 * Parent stage button driven by a per-frame state machine. Select and UnSelect start an eased
 * horizontal slide between the parent and child X positions. When an inward slide finishes, it
 * spawns child entries, waits a few frames and enters Chilled, where the chosen child wobbles. The
 * scene reads GetChilTri, GetCursorPos and GetCameraPos to place its cursor and camera, and it
 * drives the child choice through SelectChilled.
 */
using UnityEngine;
using System.Collections.Generic;

public class CParentStage : CBaseButton
{
	private enum EState	//列挙型
	{
		Parent=0,
		MoveSlide,
		OpenList,
		Chilled
	}
	float m_parentXpos = 605;
	float m_childrenXpos = 580;
	[Header("いんでっくす 0~4")]
	[SerializeField]
	int m_index = 0;
	/// <summary>
	/// Frames to wait in OpenList before switching to Chilled; it is reset to 5 each time a list
	/// opens.
	/// </summary>
	int listDownTime = 5;
	bool selectCursor = false;
	int m_chilledIndex;
	[Header("何ミリ秒で切り替わるか")]
	[SerializeField]
	private int m_maxTime = 30;
	private bool m_isSelectNow;
	private int m_moveTimer;
	EState m_state;
	/// <summary>
	/// Set on the frame the list finishes opening and cleared by the next Chilled update, so the
	/// scene sees it for about one frame.
	/// </summary>
	bool isChilTri = false;

	List<string> m_stageNames = new List<string>();
	List<CChilledStage> m_chilledStages = new List<CChilledStage>();
	[Header("子ステージ")]
	[SerializeField]
	private CChilledStage m_chilledStage = new CChilledStage();


	public bool GetChilTri() { return isChilTri; }
	public void SelectCursor(bool select) { selectCursor = select; }

	void Start () 
	{
		
		// ステージの数分
		for(int i = 0; i < CStageManager.GetMaxIndex(m_index); ++i)
		{
			m_stageNames.Add(CStageManager.GetStageName(m_index, i));
		}
		this.transform.SetX(m_parentXpos);
	}
	void Update()
	{
		switch(m_state)
		{
		// 子供選択時
		case EState.Chilled :
			for(int i = 0; i < m_chilledStages.Count; ++i)
			{
				// Only the chosen child wobbles; the rest are pinned to the child column.
				if(m_chilledIndex == i) m_chilledStages[i].Fon(m_childrenXpos+0.5f);
				else m_chilledStages[i].transform.SetX(m_childrenXpos);
			}
			isChilTri = false;
			break;
			// 親選択時
		case EState.Parent :
			if(selectCursor) Fon(m_parentXpos+0.25f);
			else this.transform.SetX(m_parentXpos);
			break;
			// リスト展開中
		case EState.OpenList :
			if(listDownTime > 0) listDownTime--;
			else
			{ 
				m_state = EState.Chilled;
				isChilTri = true;
			}
			break;
			//スライド中
		case EState.MoveSlide :
			MoveSlide();
			break;
		}
	}

	public void SetChilled(int chilledIndex)
	{
		if(m_index == 0)
		{
			m_chilledIndex = 0;
		}
		m_chilledIndex = chilledIndex;
	}

	public bool SelectChilled()
	{
		// Parent 0 has no choosable children, and an empty name list would make the modulo below
		// divide by zero.
		if(m_stageNames.Count <= 0) return false;
		if(m_index == 0) return false;
		if (CPadManeger.GetPress (PadButton.UP)) 
		{
			// 通知音
			SoundManager.Instance.PlaySE( AUDIO_LIST.SE_SELECT, SE_PLAY_MODE.CHANNEL_NONE );
			//スライドの宛先ステージの番号を記憶する
			m_chilledIndex = (m_chilledIndex + (m_stageNames.Count-1)) % m_stageNames.Count;
			return true;
		}
		if (CPadManeger.GetPress (PadButton.DOWN)) 
		{
			// 通知音
			SoundManager.Instance.PlaySE( AUDIO_LIST.SE_SELECT, SE_PLAY_MODE.CHANNEL_NONE );
			//スライドの宛先ステージの番号を記憶する
			m_chilledIndex = (m_chilledIndex + 1)% m_stageNames.Count;
			return true;
		}
		return false;
	}

	//移動用の時間を用いてスライドする
	private void MoveSlide()
	{
		//間の計算される値がターゲット位置　兼　移動を開始する時の位置になる
		if(m_isSelectNow)
		{
			// The timer ratio runs from 0 to 1 over m_maxTime frames and passes through
			// CMath.Cubic before interpolating.
			this.transform.SetX(CMath.Lerp(m_parentXpos,m_childrenXpos,CMath.Cubic((float)m_moveTimer/m_maxTime)));
		}
		else
		{
			this.transform.SetX(CMath.Lerp(m_childrenXpos,m_parentXpos,CMath.Cubic((float)m_moveTimer/m_maxTime)));		
		}
		// The finish branch runs on the frame after the timer reaches m_maxTime, once X already
		// holds its end value.
		if(m_maxTime > m_moveTimer) m_moveTimer++;
		else
		{
			//スライドが終了フラグにたったとき
			if(m_isSelectNow)
			{
				listDownTime = 5;
				CreateChilled();
				m_state = EState.OpenList;
				//トランジションの音
				SoundManager.Instance.PlaySE( AUDIO_LIST.SE_OPENMENU, SE_PLAY_MODE.CHANNEL_NONE );
			}
			else
			{
				m_state = EState.Parent;
			}
		}

	}
	//子供消すぅ
	private void DeleteChilled()
	{
		for(int i = 0; i < m_chilledStages.Count; ++i)
		{
			m_chilledStages[i].DeleteThis();
		}
		m_chilledStages.Clear();
	}
	//子供作るぜ
	private void CreateChilled()
	{
		float y = this.transform.position.y;
		if(m_index == 0)
		{
			// A slot is added and then overwritten with a clone of the prefab, so the list holds
			// the instances rather than the prefab.
			m_chilledStages.Add(m_chilledStage);
			//複製する
			m_chilledStages[0] = (CChilledStage)Instantiate(m_chilledStage);
			m_chilledStages[0].transform.parent = transform;
			
			Transform child = this.transform.FindChild("Str");
			Color color = child.gameObject.GetComponent<TextMesh>().color;
			
			// Parent 0 gets a single entry, and every child copies the colour of this button's Str
			// label.
			m_chilledStages[0].SetTarget(y,-1.25f, 0, color);
			return;
		}
		for(int i = 0; i < m_stageNames.Count; ++i)
		{
			m_chilledStages.Add(m_chilledStage);
			//複製する
			m_chilledStages[i] = (CChilledStage)Instantiate(m_chilledStage);
			m_chilledStages[i].name = 1 + "-" +(i + 1);
			
			m_chilledStages[i].transform.parent = transform;
			
			Transform child = this.transform.FindChild("Str");
			Color color = child.gameObject.GetComponent<TextMesh>().color;
			
			// Passing i makes each child slide further and slower, which stacks them below the
			// parent.
			m_chilledStages[i].SetTarget(y,-1.25f, i, color);
		}
	}

	//取得関数
	public int GetchilledIndex()
	{
		return m_chilledIndex;
	}
	//取得関数
	public string GetStageFileName()
	{
		// ステージが空の場合は空文字を返す
		if(m_stageNames.Count <= 0) return string.Empty;
		return m_stageNames[m_chilledIndex];
	}
	//取得関数
	public Vector3 GetCursorPos()
	{
		//三項演算子
		return (m_isSelectNow)? ((m_chilledStages.Count <= 0)? new Vector3(m_childrenXpos, transform.position.y, 1):
			m_chilledStages[m_chilledIndex].GetCursorPos()):new Vector3(m_parentXpos, transform.position.y, 1);
	}
	//取得関数
	public Vector3 GetCameraPos()
	{
		//三項演算子
		return (m_isSelectNow)? ((m_chilledStages.Count <= 0)? new Vector3(m_childrenXpos + 6, transform.position.y - 3, -10):
			new Vector3(m_childrenXpos + 6, m_chilledStages[m_chilledIndex].transform.position.y - 2, -10)):new Vector3(m_parentXpos - 5, transform.position.y, -10);
	}
	//取得関数
	public bool GetIsMove()
	{
		if(m_state == EState.MoveSlide) return true;
		return false;
	}




	//移動
	public void Select()
	{
		m_moveTimer = 0;
		m_isSelectNow = true;
		m_state = EState.MoveSlide;
	}
	//戻る
	public void UnSelect()
	{
		// Children are removed before the outward slide starts.
		DeleteChilled();
		m_moveTimer = 0;
		m_isSelectNow = false;//移動させる
		m_state = EState.MoveSlide;
	}

}//end CParentStage
