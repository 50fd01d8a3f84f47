//
//
//	CTutorialManager.cs
//
//	useCShowTutorial2D
//  CTutorialManager.cs
//
//	チュートリアルのコントロールクラス
//  内容： リプレイとかをおこなうクラス
//
//

using UnityEngine;

using System;

using System.Collections.Generic;

/// <summary>
/// At Start it picks the tutorial state from CSceneChange and sets its mode (image, player or demo)
/// and the camera depths. After wait seconds it starts the text controller. It carries the demo key
/// mask from the text controller to the player.
/// </summary>
public class CTutorialManager : MonoBehaviour {

	[System.Serializable]
	public class CTutorial_State
	{
		// デモキーの種類
		[SerializeField]
		public	EDEMO_KEYFRAMEID			key;

		// 見せたい画像
		[SerializeField]
		public ETUTORIAL_IMAGEID			image;

		// 遷移で次のステージに飛ばすか
		[SerializeField]
		public bool							nextstage;
	};

	/// <summary>
	/// Indexed by tutorialstatenum, so it needs an entry for every state CSceneChange can report.
	/// </summary>
	[SerializeField]
	private	List<CTutorial_State>	state;
	
	public	enum EDEMO_KEYFRAMEID{
		
		DEMO_01 = 0,			// デモ1つ目
		
		DEMO_02,				// デモ2つ目
		
		DEMO_TEXT,				// テキスト

		PLAYER_MODE,			// プレイヤ権を与えるよ

		IMAGE_MODE,				// 画像描画処理
	};

	/// 画像の種類
	public	enum ETUTORIAL_IMAGEID{
		TUTORIALIMAGE_01 = 0,	// 1枚だけの時
		
		TUTORIALIMAGE_02,		// 2枚だけの時
		
		TUTORIALIMAGE_03,		// 3枚だけの時


		NOT_IMAGE,				// 描画しない
	};

	int			nowdemostate;		// 現在見せている内容（ゲームプレイ格好いいやつ見せたり、キャラの会話画面表示）

	int			nowimagestate;		// 画像移動用ステート番号

	public int			tutorialstatenum;

	int			nowframe;			// 現在フレーム

	int			nowkeyframe;		// デモキーをどこまで使ったかと

	bool		isDemo;				// デモモードですか

	bool		isImage;			// 画像てきな

	bool		nexttrig;			// ゴーネクストフラグ来た

	float		trigtime;			// ゴーネクスト来た時間

	[SerializeField]
	public CPlayer				player;

	[SerializeField]
	private CTextController		text;		// 文字用クラス

	[SerializeField]
	private GameObject			textobj;	// キャラ画像とテキストオブジェクト

	[SerializeField]
	private CPlayerKeyFrames[]	demo = new CPlayerKeyFrames[3];		/// デモキーの配列
	
	[SerializeField]
	private float wait;					// テキスト画像出現開始時間

	private bool initflag;				// しょきかていこ

	private float inittime;
	
	private int nowkey;					// 現在
	
	private int prekey;					// 前回
	
	private GameObject[] img = new GameObject[3];	// 3枚まで表示できるよー
	
	[SerializeField]
	private CCharaMessage[]		message = new CCharaMessage[2];

	// Use this for initialization
	void Start () {
		
		int index = 0;
		// Children of TutorialCanvas fill img in order and start hidden. img has room for three of
		// them.
		foreach (Transform ch in transform.FindChild("TutorialCanvas")) 
		{
			img[index] = ch.gameObject; 
			img[index].SetActive(false);
			index++;
		}

		GetStateNum();
		SetState();

		inittime = Time.time;

		message[0].CharacterPopup(EPopupCamera.CAMERA01,EPopupChara.CHARAMAX,EPopupBackImage.IMAGE01,EPopupMotion.HOLDARM,0.7f,0.6f,0.3f,0.3f);
		message[1].CharacterPopup(EPopupCamera.CAMERA01,EPopupChara.CHARAMAX,EPopupBackImage.IMAGE01,EPopupMotion.RAISEHAND,0.0f,0.6f,0.3f,0.3f);
	}
	
	// Update is called once per frame
	void Update () {
		// initflag makes SetTextChara run only once.
		if (Time.time >= inittime + wait && !initflag){
			SetTextChara();
		}

		if (isImage){

			CGameManager.Instance().TutorialImageFade();

			if (text.GetNextFlag() && !nexttrig){
				nexttrig = true;
				trigtime = Time.time;
			}

			// A is accepted only one second after the text has ended. It then hides the image and
			// goes to the result.
			if (CPadManeger.GetTrigger(PadButton.A) && nexttrig && trigtime+1  <= Time.time){

				if (nowimagestate < (int)ETUTORIAL_IMAGEID.NOT_IMAGE){
					img[nowimagestate].SetActive(false);
				}

				CGameManager.Instance().GoResult();
			}
		}
	}

	public bool IsGetDemoflag()
	{
		return isDemo;
	}

	public bool NextTutorial(){
		// False on the last state, so there is no next tutorial to flag; the scenes after it fade
		// in again.
		if (tutorialstatenum >= state.Count-1){
			CSceneChange.Instance.SetClosedflag(false);
			return false;
		}

		// The closed flag is set only when the next state is an image state.
		if (state[tutorialstatenum+1].key == EDEMO_KEYFRAMEID.IMAGE_MODE){
			CSceneChange.Instance.SetClosedflag(true);
		}else{
			CSceneChange.Instance.SetClosedflag(false);
		}

		return true;
	}

	// ステート番号の回収
	void GetStateNum(){
		tutorialstatenum = CSceneChange.Instance.GetTutorialState();
	}

	// ステートをセットするよー
	void SetState(){
		nowimagestate = (int)state[tutorialstatenum].image;
		message[0].SetCamDepth(0);
		message[1].SetCamDepth(0);
		text.SetCamDepth(0);

		// 画像モードだったら
		if (state[tutorialstatenum].key == EDEMO_KEYFRAMEID.IMAGE_MODE){
			isDemo = false;
			isImage = true;

			// The image camera is placed above the popups and the text (200 against 100), and
			// Time.timeScale 0 pauses scaled time.
			transform.FindChild("TutorialImageCam").GetComponent<Camera>().depth = 200;
			
			message[0].SetCamDepth(100);
			message[1].SetCamDepth(100);
			text.SetCamDepth(100);

			Time.timeScale = 0;
		}else if (state[tutorialstatenum].key == EDEMO_KEYFRAMEID.PLAYER_MODE){
			isDemo = false;
			isImage = false;
		}else{
			isImage = false;
			isDemo = true;
			nowdemostate = (int)state[tutorialstatenum].key;
		}

		if (nowimagestate != (int)ETUTORIAL_IMAGEID.NOT_IMAGE){
			img[nowimagestate].SetActive(true);
		}

		if (state[tutorialstatenum].nextstage){
			CGameManager.Instance().NextTutorial();
		}
	}

	// デモキーの回収
	public int GetDEMO(){
		return nowkey;
	}
	
	// デモキーのトリガの回収
	public int GetDEMOTrig(){
		// Bits set now but not before. prekey 01 and nowkey 11 give 10 XOR-ed, masked with 11,
		// which leaves 10.
		return (prekey ^ nowkey) & nowkey;
	}
	
	// デモキーのセット
	public void SetDEMO(int keys) {

		prekey = nowkey;
		nowkey = keys;

		player.DemoInit();
	}

	/// <summary>
	/// Clears the mask on every call. In demo mode it counts a frame and emits at most one keyframe
	/// once its frame is reached, so keys last for a single call. Once the list is used up, the
	/// mask stays 0.
	/// </summary>
	public void UpdateDEMO() {
		nowkey = 0;
		
		if (isDemo){
			// 現在の進行状態を知る
			nowframe++;
			if (demo[nowdemostate].keyframe.Count <= nowkeyframe){
				return ;
			}
			
			
			if( demo[nowdemostate].keyframe[nowkeyframe].frame <= nowframe)
			{
				if(demo[nowdemostate].keyframe[nowkeyframe].onJ)
				{
					nowkey |= (int)DEMOKEYCODE.J;
				}
				
				if(demo[nowdemostate].keyframe[nowkeyframe].onUP)
				{
					nowkey |= (int)DEMOKEYCODE.UP;
				}
				
				if(demo[nowdemostate].keyframe[nowkeyframe].onDOWN)
				{
					nowkey |= (int)DEMOKEYCODE.DOWN;
				}
				
				if(demo[nowdemostate].keyframe[nowkeyframe].onLEFT)
				{
					nowkey |= (int)DEMOKEYCODE.LEFT;
				}
				
				if(demo[nowdemostate].keyframe[nowkeyframe].onRIGHT)
				{
					nowkey |= (int)DEMOKEYCODE.RIGHT;
				}
				
				nowkeyframe++;
			}
		}

	}

	void SetTextChara(){
		message[0].unInit();
		message[1].unInit();
		textobj.SetActive(false);
		// Any state above 2 only hides the text object.
		switch(tutorialstatenum){
		case 0:
			textobj.SetActive(true);
			text.SetAcitive(0,false);
			break;
			
		case 1:
			textobj.SetActive(true);
			text.SetAcitive(1,false);
			break;
			
		case 2:
			textobj.SetActive(true);
			text.SetAcitive(2,false);
			break;
		}

		initflag = true;
	}
}
