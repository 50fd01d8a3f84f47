/*
 * Runs the stage select screen in two states. In parent selection, up and down cycle the parent
 * buttons and A opens the highlighted one. In child selection, the parent button handles up and
 * down, each change loads the matching preview, B returns to the parents and A requests a scene
 * change. Every move retargets the cursor and restarts a camera interpolation that a coroutine
 * advances. A button-hint object is kept in nowButton and swapped to match the state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CStageSelectScene : MonoBehaviour 
{
	//シーンのステート
	private enum ESceneState{
		ParentStageSelect
		,ChilledStageSelect
	}
	ESceneState m_state;
	int m_parentIndex = 0;
	
	[Header("カメラターゲット")]
	[SerializeField]
	private CStageSelectCameraTarget cameratarget;
	[Header("ボタンカメラのプレファブ")]
	[SerializeField]
	GameObject m_camera;
	[Header("親ボタン")]
	[SerializeField]
	GameObject m_parentButton;
	[Header("子ボタン")]
	[SerializeField]
	GameObject m_chilledButton;
	GameObject nowButton;
	/// <summary>
	/// Counts 0 to 99 during child selection; the cursor resync check runs only when it wraps to 0.
	/// </summary>
	int m_funtimer = 0;
	[Header("カーソルプレファブ")]
	[SerializeField]
	CStageSelectCursor m_cursor = new CStageSelectCursor();
	[Header("ステージプレファブ")]
	[SerializeField]
	CStageSelectStage m_stage = new CStageSelectStage();
	
	//カメラ移動の時間
	int m_nowTime = 1;			//経過フレーム
	/// <summary>
	/// Starting both values at 1 makes the first coroutine step place the camera exactly at
	/// m_nextCameraPos.
	/// </summary>
	int m_maxTime = 1;			//移動にかけるフレーム数
	//カメラの移動元と移動先
	Vector3 m_oldCameraPos = new Vector3(600,3,-10);
	Vector3 m_nextCameraPos = new Vector3(600,3,-10);
	
	[Header("親ステージのリスト")]
	[SerializeField]
	private List<CParentStage> m_stages = new List<CParentStage>();		//派生クラスのコンポーネント

	//要求するタイマーと初期化値からそっちに移動する予定
	private void SetNextCamera(Vector3 nextPos, int time)
	{
		// The move starts from wherever the camera is now, so a retarget partway through a move
		// continues from the current spot.
		m_oldCameraPos = new Vector3(m_camera.transform.position.x, 
		                             m_camera.transform.position.y, 
		                             m_camera.transform.position.z);
		// Z is forced to -10 whatever the z of the target.
		m_nextCameraPos = new Vector3(nextPos.x, nextPos.y, -10);
		m_maxTime = time;
		m_nowTime = 0;
	}

	private IEnumerator CameraUpdate(float sec)
	{
		while(true)
		{
			yield return new WaitForSeconds(sec);
			
			// With a time of 10, the camera reaches the target after 10 steps and then stays
			// there, because m_nowTime is capped.
			m_camera.transform.position = CMath.Lerp(m_oldCameraPos,m_nextCameraPos, (float)m_nowTime/m_maxTime);
			if(m_nowTime < m_maxTime) m_nowTime++;
		}
	}
	void Start () 
	{
		// BGM 再生
		SoundManager.Instance.PlayBGM( AUDIO_LIST.BGM_TITLE );

		CStageManager.Instance();//初期化
		
		// 親ステージを複製する
		m_stage.SetCameraActive(false);
		for(int i = 0; i < m_stages.Count ; ++i)
		{
			// Each list entry is replaced by its own instance, and the instances are spaced 2
			// units apart downward.
			m_stages[i] = (CParentStage)GameObject.Instantiate(m_stages[i]);
			m_stages[i].name = "stage" + (i + 1);
			m_stages[i].transform.parent = this.transform;
			m_stages[i].transform.AddY(-2*i);
		}
		

		
		m_cursor = (CStageSelectCursor)GameObject.Instantiate(m_cursor);
		m_cursor.name = "Cursor";
		m_cursor.transform.parent = this.transform;
		
		// ボタンカメラ2Dプレハブの複製
		m_camera = (GameObject)Instantiate(m_camera);
		m_camera.transform.parent = this.transform;
		m_camera.name = "ButtonCamera";
		

		m_cursor.transform.position = m_stages[0].GetCursorPos();
		
		

		//カメラを動かすコルーチン
		StartCoroutine("CameraUpdate", 0);
		m_stages[m_parentIndex].SelectCursor(true);
		
		
		
		
		//トランジションから帰ってきた時用
		if(CStageManager.GetStageParent() != 0)
		{
			// A nonzero stored parent means the screen is returning from a stage, so it reopens
			// that parent's list with the stored child index.
			SoundManager.Instance.PlaySE( AUDIO_LIST.SE_RETURN, SE_PLAY_MODE.CHANNEL_NONE );
			// The highlight is cleared on parent 0 before m_parentIndex is replaced.
			m_stages[m_parentIndex].SelectCursor(false);
			m_state = ESceneState.ChilledStageSelect;
			m_parentIndex = CStageManager.GetStageParent();
			m_stages[m_parentIndex].Select();
			// Children spawn only when the slide ends, so this index is already in place before
			// GetChilTri fires.
			m_stages[m_parentIndex].SetChilled(CStageManager.GetStageNo());
			SetNextCamera(m_stages[m_parentIndex].GetCameraPos(), 30);
			m_cursor.SetTarget(m_stages[m_parentIndex].GetCursorPos(),25);
		}
	}
	void Update () 
	{
		// A hint is created only when no fade is running and none exists, and it matches the
		// current state.
		if(CSceneChange.Instance.isFadeFlag == false && nowButton == null)
		{
			if(m_state == ESceneState.ChilledStageSelect)
			{
				nowButton = (GameObject)Instantiate(m_chilledButton);
			}
			else
			{
				nowButton = (GameObject)Instantiate(m_parentButton);
			}
		}
		SelectStage();
	}

	//ステート別の選択処理
	void SelectStage()
	{
		//親子のステートでわける
		switch(m_state)
		{
			//親X
		case ESceneState.ParentStageSelect :
			SelectParents();
			break;
			//子X
		case ESceneState.ChilledStageSelect :
			SelectChilled();
			break;
		}
	}
	//子の管理
	void SelectChilled()
	{
		m_funtimer = (m_funtimer + 1) % 100;
		// Stored every frame, so CStageManager tracks the highlighted child.
		CStageManager.SetStage(m_parentIndex,m_stages[m_parentIndex].GetchilledIndex());
		
		//子の切り替え判定
		if(m_stages[m_parentIndex].GetChilTri() || (m_cursor.GetisSelect() && m_stages[m_parentIndex].SelectChilled()))
		{
			//音鳴らしたりとか
			SoundManager.Instance.PlaySE( AUDIO_LIST.SE_SELECT, SE_PLAY_MODE.CHANNEL_NONE );
			CStageManager.SetStage(m_parentIndex,m_stages[m_parentIndex].GetchilledIndex());
			// 透明ステージのカメラ処理も
			m_stage.SetCameraActive(true);
			// The stage name comes from CStageManager, resolved from the stage set just above.
			m_stage.SelectStage(CStageManager.GetStageName());
			m_cursor.SetTarget(m_stages[m_parentIndex].GetCursorPos(), 10);			
			SetNextCamera(m_stages[m_parentIndex].GetCameraPos(),10);
		}
		//カーソルが今まで居たポジションに存在しなかった時
		if(m_cursor.transform.position != m_stages[m_parentIndex].GetCursorPos() && m_funtimer == 0 )
		{
			m_cursor.SetTarget(m_stages[m_parentIndex].GetCursorPos(), 10);
			SetNextCamera(m_stages[m_parentIndex].GetCameraPos(),10);
		}
		//戻るボタン押したとき
		if(CPadManeger.GetTrigger(PadButton.B))
		{
			cameratarget.Change();
			// 音鳴らしたりとか
			SoundManager.Instance.PlaySE( AUDIO_LIST.SE_CANCEL, SE_PLAY_MODE.CHANNEL_NONE );
			m_stages[m_parentIndex].SelectCursor(true);
			m_stage.SetCameraActive(false);
			m_state = ESceneState.ParentStageSelect;
			// UnSelect deletes the children and slides the parent back out.
			m_stages[m_parentIndex].UnSelect();
			SetNextCamera(m_stages[m_parentIndex].GetCameraPos(),30);
			m_cursor.SetTarget(m_stages[m_parentIndex].GetCursorPos(),25);
			if(nowButton != null)
			{
				Destroy(nowButton);
				nowButton = (GameObject)Instantiate(m_parentButton);
			}
			else
			{
				nowButton = (GameObject)Instantiate(m_parentButton);
			}
		}
		//シーン移動ボタン
		if(CPadManeger.GetTrigger(PadButton.A))
		{
			// The hint is removed before the scene change is requested.
			if( nowButton != null)
			{
				Destroy(nowButton);
			}
			SoundManager.Instance.PlaySE( AUDIO_LIST.SE_RETURN, SE_PLAY_MODE.CHANNEL_NONE );
			if(m_parentIndex == 0)
			{
				CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_TUTORIAL , 0.8f );
			}
			CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_GAME , 0.8f );
		}
	}
	//親の管理
	void SelectParents()
	{
		SelectParentIndex();
		
		//決定判定 スライド中は処理しない
		if(CPadManeger.GetTrigger(PadButton.A) && m_cursor.GetisSelect() && !m_stages[m_parentIndex].GetIsMove())
		{
			cameratarget.Change();
			SoundManager.Instance.PlaySE( AUDIO_LIST.SE_RETURN, SE_PLAY_MODE.CHANNEL_NONE );
			m_stages[m_parentIndex].SelectCursor(false);
			m_state = ESceneState.ChilledStageSelect;
			m_stages[m_parentIndex].Select();
			SetNextCamera(m_stages[m_parentIndex].GetCameraPos(),30);
			m_cursor.SetTarget(m_stages[m_parentIndex].GetCursorPos(),25);
			//削除
			if(nowButton != null)
			{
				Destroy(nowButton);
				nowButton = (GameObject)Instantiate(m_chilledButton);
			}
			else
			{
				nowButton = (GameObject)Instantiate(m_chilledButton);
			}
		}
		//キャンセル押したとき
		if(CPadManeger.GetTrigger(PadButton.B))
		{
			//シーン移動
			CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_TITLE , 1.0f );
			if(nowButton != null)
			{
				Destroy(nowButton);
			}
		}
	}
	//親インデックスの選択
	void SelectParentIndex()
	{
		//ボタン押したら
		if(CPadManeger.GetPress(PadButton.UP) && m_cursor.GetisSelect())
		{
			SoundManager.Instance.PlaySE( AUDIO_LIST.SE_SELECT, SE_PLAY_MODE.CHANNEL_NONE );
			m_stages[m_parentIndex].SelectCursor(false);
			// Adding Count-1 steps up with wrap-around: with 5 parents, index 0 goes to 4.
			m_parentIndex  = (m_parentIndex + (m_stages.Count-1))% m_stages.Count;
			m_cursor.SetTarget(m_stages[m_parentIndex].GetCursorPos(),10);
			SetNextCamera(m_stages[m_parentIndex].GetCameraPos(),10);
			m_stages[m_parentIndex].SelectCursor(true);
		}
		if(CPadManeger.GetPress(PadButton.DOWN) && m_cursor.GetisSelect())
		{
			SoundManager.Instance.PlaySE( AUDIO_LIST.SE_SELECT, SE_PLAY_MODE.CHANNEL_NONE );
			m_stages[m_parentIndex].SelectCursor(false);
			m_parentIndex = (m_parentIndex + 1)%m_stages.Count;
			m_cursor.SetTarget(m_stages[m_parentIndex].GetCursorPos(),10);
			SetNextCamera(m_stages[m_parentIndex].GetCameraPos(),10);
			m_stages[m_parentIndex].SelectCursor(true);
		}
	}

}//end CStageSelectScene
