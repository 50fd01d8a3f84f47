//
//  CText.cs
//  
//  Text用のクラスです
//  
//

using UnityEngine;

using UnityEngine.UI;

/// <summary>
/// One recorded input sample: the frame it belongs to and which of J and the four directions are
/// held. CTutorialManager.UpdateDEMO emits it once its frame counter reaches this frame.
/// </summary>
[System.Serializable]
public class CPlayerKeyFrame
{
	public float frame;
	
	public bool onJ;
	public bool onUP;
	public bool onDOWN;
	public bool onLEFT;
	public bool onRIGHT;
}

[System.Serializable]
public class CPlayerKeyFrames
{
	/// <summary>
	/// Keyframes are consumed in list order. UpdateDEMO moves past at most one entry per call.
	/// </summary>
	public System.Collections.Generic.List <CPlayerKeyFrame> keyframe;
}

[System.Serializable]
public class CTextController : MonoBehaviour {

	// キャラクターオペレーション
	[System.Serializable]
	public enum CHARAOP{
		/// <summary>
		/// SetChara casts the BIG values straight to EPopupMotion. It subtracts SMALL_NONE from the
		/// SMALL values and draws those smaller. For example, SMALL_WALK (7) minus SMALL_NONE (4)
		/// gives 3, the same motion as BIG_WALK.
		/// </summary>
		BIG_NONE = 0,

		BIG_HOLDARM,

		BIG_RAISEHAND,

		BIG_WALK,

		SMALL_NONE,
		
		SMALL_HOLDARM,

		SMALL_RAISEHAND,

		SMALL_WALK
	};

	// 進むときの条件たち
	[System.Serializable]
	public enum NEXTORDERCOMMAND{
		/// <summary>
		/// Order matters: Update treats every value below TIME_WAIT as a counted condition (nextcnt
		/// against next.cnt), so further key conditions belong before TIME_WAIT.
		/// </summary>
		TRIG_BUTTON_J = 0,		// Jボタンを押してね

		TRIG_BUTTON_K,			// Kボタンを押してね
		
		TRIG_BUTTON_UP,			// 上ボタンを押してね

		TRIG_BUTTON_DOWN,		// 下ボタンを押してね

		TRIG_BUTTON_LEFT,		// 左ボタンを押してね

		TRIG_BUTTON_RIGHT,		// 右ボタンを押してね

		TRIG_BUTTON_START,		// スタートボタンを押してね

		PRESS_BUTTON_J,			// XXとかで使いたい（）

		TIME_WAIT,				// 経った時間で判定するよ

		EQUALS_POS,				// 指定の座標に立ったら判定するよ

		GAME_CLEAR,				// ステージクリアしたら判定するよ

	};

	// 戻る条件
	[System.Serializable]
	public enum PREVORDERCOMMAND{
		/// <summary>
		/// With this value neither CheckInput nor CheckPos steps back a line.
		/// </summary>
		PREV_NONE = 0,				// これを入れてたらジャンプさせないよ

		RELEASE_BUTTON_J,			// Jボタンが離されてたら戻したいとき

		NOT_EQUALS_POS,				// 指定の座標に立ってなかったら戻したいとき
	};

	/// <summary>
	/// One scripted input for a line. SetDemoKey packs its button flags into a DEMOKEYCODE bit
	/// mask.
	/// </summary>
	[System.Serializable]
	public class TextDemoKey{
		public float sec;			// 時間

		public bool onJ;			// Jボタンが押されたか

		public bool onUP;			// 上ボタンが押されたか

		public bool onDOWN;			// 下ボタンが押されたか

		public bool onLEFT;			// 左ボタンが押されたか

		public bool onRIGHT;		// 右ボタンが押されたか

	}

	/// <summary>
	/// Per line, the buttons InputKey passes on to the tutorial manager while that line is shown. A
	/// button whose flag is false is reported as not held, even while it is pressed.
	/// </summary>
	[System.Serializable]
	public class InputOKKey{
		public bool onJ;			// Jボタンが押されたか

		public bool onK;			// Kボタンが押されたか

		public bool onUP;			// 上ボタンが押されたか

		public bool onDOWN;			// 下ボタンが押されたか

		public bool onLEFT;			// 左ボタンが押されたか

		public bool onRIGHT;		// 右ボタンが押されたか

		public bool onStart;		// スタートボタンが押されたか
	}

	[System.Serializable]
	public class TextDemoKeys{
		/// <summary>
		/// While this list is non-empty, Update neither calls InputKey nor runs the counted advance
		/// for the line.
		/// </summary>
		public System.Collections.Generic.List <TextDemoKey> demo;
	}

	[System.Serializable]
	public class Scenarios{
		[SerializeField]
		public Scenario[] scenarios;
	}
	
	[System.Serializable]
	public class TextAddon{
		/// <summary>
		/// Enabled when the line becomes current and disabled when it is left. Null entries are
		/// skipped.
		/// </summary>
		public System.Collections.Generic.List <GameObject> addon;
	}
	
	[System.Serializable]
	public class Scenario{
		/// <summary>
		/// Revealed one character at a time, so its length times speed is the reveal time.
		/// </summary>
		[Header("出したい文章")]
		[Multiline] // 改行したい時は\\nｗ

		public string scenarios;

		/// <summary>
		/// Seconds per character. At the default 0.023, a 40-character line takes 0.92 s to show in
		/// full.
		/// </summary>
		[SerializeField]
		[Header("速度")]
		public float speed = 0.023f;

		[SerializeField]
		[Header("このメッセージが表示されている間有効なインプット")]
		public InputOKKey ok;

		[SerializeField]
		public NextOrder next;

		[SerializeField]
		[Header("前に戻っちゃう条件")]
		public PrevOrder prev;

		[SerializeField]
		[Header("黒い子")]
		public CHARAOP black;

		[SerializeField]
		[Header("白い子")]
		public CHARAOP white;

		[SerializeField]
		[Header("このメッセージが表示されている時有効になるオブジェクト")]
		public TextAddon textaddon;

		[Header("このメッセージに付与するデモキー")]
		[SerializeField]
		public TextDemoKeys keys;
		
	}

	// 進む条件
	[System.Serializable]
	public class NextOrder{
		[Header("何をしたら次に進む？")]
		public NEXTORDERCOMMAND order;

		[Header("タイムなら何秒かを入れてね！")]
		public float sec;

		[Header("条件なら回数を入れてね！！")]
		public int cnt;

		[Header("座標なら座標を入れてね！")]
		public TutorialPlayerPos pos;

	}

	// プレイヤーの座標
	[System.Serializable]
	public class TutorialPlayerPos{
		/// <summary>
		/// Grid coordinates. CheckPos doubles them before comparing with the player's m_x and m_z,
		/// so x 3 matches m_x 6.
		/// </summary>
		[Range(0, 36)]
		public short x;

		[Range(0, 18)]
		public short z;
	}

	[System.Serializable]
	public class PrevOrder{

		[SerializeField]
		public PREVORDERCOMMAND order;

		[SerializeField]
		[Header ("座標なら座標を入れてね！！")]
		public TutorialPlayerPos pos;
	}

	[SerializeField]
	public	Scenarios[] textstate;		// 表示させたいステートのStringが入った配列

	[SerializeField]
	UnityEngine.UI.Text uiText;			// Text 表示させたいText

	[SerializeField]
	UnityEngine.UI.Image nextArrow;		// 矢印アニメーション用

	/// <summary>
	/// Full blink period; each fade in or fade out takes half of it.
	/// </summary>
	[SerializeField]
	private float arrowTenmetuTime;		// 矢印の点滅アニメーションの時間

	/// <summary>
	/// Start time of the current arrow fade. It is reset each time the fade changes direction.
	/// </summary>
	float nowtime;						// 矢印点滅用の現在時間

	/// <summary>
	/// SetNextLine and SetPrevLine overwrite this with each line's speed, so the inspector value
	/// only holds until the first line is set.
	/// </summary>
	[Range(0.001f, 0.3f)]
	[SerializeField]
	float intervalForCharacterDisplay = 0.05f;	// キャラクタと表示時間の間隔（単位：秒）

	string currentText = string.Empty;			// string.Empty == ""

	float timeUntilDisplay = 0;					// 文章を全部表示するまでにかかる時間
	/// <summary>
	/// Start time of the current reveal, set by SetNextLine and SetPrevLine.
	/// </summary>
	float timeElapsed = 1;						// 文字列の表示が開始した時間
	int currentLine = 0;						// 現在の文章行

	/// <summary>
	/// -1 makes the first frame after a line change always differ. uiText is only rewritten once at
	/// least one character is due, so the old line stays visible until then.
	/// </summary>
	int lastUpdateCharacter = -1;				// 表示中のキャラクタ数

	/// <summary>
	/// Set once the last line has been passed. Update then asks the game manager for the next
	/// tutorial.
	/// </summary>
	bool isNext = false;						// 次のシーンに行く

	bool isActive;								// 文章がアクティブか



	int m_state;

	/// <summary>
	/// Index into the current line's keys.demo, read by SetDemoKey and reset to 0 on every line
	/// change.
	/// </summary>
	int demokeystate = 0;
	bool autonext;
	/// <summary>
	/// isautoflag latches wait, once per line, to the first frame the line is fully shown.
	/// </summary>
	bool isautoflag;
	float wait;

	/// <summary>
	/// This frame's and the previous frame's allowed-button masks from InputKey. On the first line,
	/// CheckInput counts any bit that changed between them.
	/// </summary>
	int nowkey;
	int prekey;

	[SerializeField]
	int nextcnt;

	public CTutorialManager tmana;
	/// <summary>
	/// Looked up by path the first time CheckPos runs.
	/// </summary>
	CPlayer player;

	/// <summary>
	/// [0] is the white character and [1] the black one, as both SetAcitive and SetChara use them.
	/// </summary>
	[SerializeField]
	private CCharaMessage[]		message = new CCharaMessage[2];

	public bool GetNextFlag(){
		return isNext;
	}

	/// <summary>
	/// Also true one frame after an A press has set timeUntilDisplay to 0, because Time.time has
	/// then moved past timeElapsed.
	/// </summary>
	public bool IsCompleteDisplayText
	{
		get{ return ( Time.time > timeElapsed + timeUntilDisplay ); }
	}

	/// <summary>
	/// True while the arrow fades in, false while it fades out.
	/// </summary>
	bool arrowonoff = true;		// 矢印の点滅用

	/// <summary>
	/// Stays false for the first Update after a line change, so the A press that advanced the line
	/// cannot also skip the new line's reveal.
	/// </summary>
	bool trigfl;
	/// <summary>
	/// Keeps GoNextTutorial to a single call.
	/// </summary>
	bool end;					// これ終わったかい

	// アクティブに設定
	public void SetAcitive(int state,bool auto)
	{
		// アクティブにする
		isActive		= true;

		// 最初のステートを入れる
		m_state = state;

		// 現在時間を取得
		nowtime = Time.time;

		// 自動で飛ばすかどうか
		autonext = auto;

		// 次の文章を表示させる
		SetNextLine();

		// Both characters appear with fixed motions here, not with the line's white and black
		// settings.
		message[0].CharacterPopup(EPopupCamera.CAMERA01,EPopupChara.WHITE,EPopupBackImage.IMAGE01,EPopupMotion.HOLDARM,0.7f,0.5f,0.3f,0.3f);
		message[1].CharacterPopup(EPopupCamera.CAMERA01,EPopupChara.BLACK,EPopupBackImage.IMAGE01,EPopupMotion.RAISEHAND,0.0f,0.5f,0.3f,0.3f);
	}

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		// Per frame: end check, pause, input, the conditions (input, position, clear), counted
		// advance and arrow blink, the timed advance or reveal skip, then redrawing the text.
		if (isActive){

			if (isNext && !end){		// 文章おおくりしたとき
				InputKey();				// 仕方ないからここでインプットはじめたｗ
				CGameManager.Instance().GoNextTutorial();
				end = true;
				return;
			}

			// While paused only input is read, so no line can advance or go back.
			if( CGameManager.Instance().PauseFlag ){	// ポーズとかおかしなことになったときようの

				InputKey();
				return;
			}

			// 文章が終わったらInputKeyを使えるようにする
			if (currentLine <= 0){
				if (textstate[m_state].scenarios[currentLine].keys.demo.Count == 0){
					InputKey();
				}
			}else{
				if (textstate[m_state].scenarios[currentLine-1].keys.demo.Count == 0){
					InputKey();
				}
			}

			// 文章をクリアした時
			if( textstate[m_state].scenarios[currentLine-1].next.order == NEXTORDERCOMMAND.GAME_CLEAR )
			{
				
				if( CGameManager.Instance().GetCleard() )
				{
				}
			}

			// Both calls may run SetNextLine or SetPrevLine, so currentLine can change before the
			// checks below.
			CheckInput();
			CheckPos();

			// A GAME_CLEAR line advances as soon as the game manager reports the stage cleared.
			if( textstate[m_state].scenarios[currentLine-1].next.order == NEXTORDERCOMMAND.GAME_CLEAR )
			{
				if( CGameManager.Instance().GetCleard() )
				{
					SetNextLine();
				}
			}

			// 文章が終わったら
			if (currentLine <= 0){
				if (textstate[m_state].scenarios[currentLine].next.cnt <= nextcnt){
					SetNextLine();
				}
			}else{
				if (textstate[m_state].scenarios[currentLine-1].keys.demo.Count == 0){
					// Only key orders count; time, position and clear lines move on by their own checks.
					if (textstate[m_state].scenarios[currentLine-1].next.order < NEXTORDERCOMMAND.TIME_WAIT && textstate[m_state].scenarios[currentLine-1].next.cnt <= nextcnt){
						// With next.cnt 2, the second counted press makes nextcnt 2 and the line
						// advances. With next.cnt 0, the line advances on its first check.
						SetNextLine();
					}

					// 単なる文章オッケーだよ
					if (textstate[m_state].scenarios[currentLine-1].next.order == NEXTORDERCOMMAND.TRIG_BUTTON_J){
						// The arrow only blinks on lines that wait for J.
						nextArrow.enabled = true;	///	矢印アニメーションっぽいなにか

						if (arrowonoff)
						{
							// Mathf.Lerp clamps t, so alpha reaches exactly 1 (and exactly 0
							// below) and the equality tests can flip the direction. With
							// arrowTenmetuTime 1, the arrow takes 0.5 s to fade in and 0.5 s to
							// fade out.
							nextArrow.color = new Color (168/255f,168/255f,168/255f,Mathf.Lerp(0,1, (Time.time-nowtime)/(arrowTenmetuTime/2) ));

							if(nextArrow.color.a == 1){

								arrowonoff = !arrowonoff;
								nowtime = Time.time;
							}
						}else{
							nextArrow.color = new Color (168/255f,168/255f,168/255f, Mathf.Lerp(1,0, (Time.time - nowtime)/(arrowTenmetuTime/2)));

							if(nextArrow.color.a == 0){

								arrowonoff = !arrowonoff;
								nowtime = Time.time;
							}
						}
					}
				}
			}

			if (IsCompleteDisplayText){

				// Latching wait here makes TIME_WAIT count from the end of the reveal, not from
				// its start.
				if (!isautoflag){
					isautoflag = true;
					wait = Time.time;
				}

				// 一定時間行くと次に移動するよ
				if (currentLine > 0 && textstate[m_state].scenarios[currentLine-1].next.order == NEXTORDERCOMMAND.TIME_WAIT && wait + textstate[m_state].scenarios[currentLine-1].next.sec <= Time.time){
					SetNextLine();
				}

			}else{
				// An A press during the reveal sets the reveal time to 0, so the next frame shows
				// the whole line.
				if (CPadManeger.GetTrigger(PadButton.A) && trigfl)
				{
					timeUntilDisplay = 0;
				}

				nextArrow.enabled = false;	// 終わったから矢印消すの
			}

			/// キャラクタを表示して行っている
			int displayCharacterCount = (int)(Mathf.Clamp01((Time.time - timeElapsed) / timeUntilDisplay) * currentText.Length);

			// The count is the elapsed fraction, clamped to 0..1, times the length. A 40-character
			// line with timeUntilDisplay 0.92 gives 20 characters at 0.46 s. With timeUntilDisplay
			// 0, a positive elapsed time divided by 0 is infinity, which clamps to the full text.
			if (displayCharacterCount != lastUpdateCharacter)
			{
				if (displayCharacterCount > 0)
				{
					uiText.text = currentText.Substring (0, displayCharacterCount);
				}

				lastUpdateCharacter = displayCharacterCount;
			}

			trigfl = true;
		}
	}

	/// <summary>
	/// Packs the current line's demo entry at demokeystate into a mask and hands it to the tutorial
	/// manager. The manager is found by object name if it is not set.
	/// </summary>
	void SetDemoKey()
	{
		if (tmana == null){
			tmana = GameObject.Find("TutorialManager").GetComponent<CTutorialManager>();
		}

		int keys = 0;

		// J
		if (textstate[m_state].scenarios[currentLine-1].keys.demo[demokeystate].onJ){
			keys |= (int)DEMOKEYCODE.J;
		}

		// 下
		if (textstate[m_state].scenarios[currentLine-1].keys.demo[demokeystate].onDOWN){
			keys |= (int)DEMOKEYCODE.DOWN;
		}

		// 上
		if (textstate[m_state].scenarios[currentLine-1].keys.demo[demokeystate].onUP){
			keys |= (int)DEMOKEYCODE.UP;
		}

		// 左
		if (textstate[m_state].scenarios[currentLine-1].keys.demo[demokeystate].onLEFT){
			keys |= (int)DEMOKEYCODE.LEFT;
		}

		// 右
		if (textstate[m_state].scenarios[currentLine-1].keys.demo[demokeystate].onRIGHT){
			keys |= (int)DEMOKEYCODE.RIGHT;
		}

		if (tmana != null){
			tmana.SetDEMO(keys);
		}
	}

	// 次の行を設定！！
	void SetNextLine()
	{

		// Disables the addons of the line being left. This is skipped at 0 because no line is
		// shown yet.
		if (currentLine != 0){
			for (int i = 0; i < textstate[m_state].scenarios[currentLine-1].textaddon.addon.Count; i++){
				if (textstate[m_state].scenarios[currentLine-1].textaddon.addon[i] != null){
					textstate[m_state].scenarios[currentLine-1].textaddon.addon[i].SetActive(false);
				}
			}
		}

		// 行がもう無かったらnextをTRUE
		if( currentLine == textstate[m_state].scenarios.Length )
		{
			isNext = true;
			return ;
		}

		// 次の文章読み込みます
		intervalForCharacterDisplay = textstate[m_state].scenarios[currentLine].speed;
		currentText = textstate[m_state].scenarios[currentLine].scenarios;
		timeUntilDisplay = currentText.Length * intervalForCharacterDisplay;
		timeElapsed = Time.time;

		// From here on, currentLine points one past the new line.
		currentLine++;

		lastUpdateCharacter = -1;

		this.demokeystate = 0;
		nextcnt = 0;

		isautoflag = false;

		trigfl = false;

		// Enables the new current line's addons.
		for (int i = 0; i < textstate[m_state].scenarios[currentLine -1].textaddon.addon.Count; i++){
			if (textstate[m_state].scenarios[currentLine-1].textaddon.addon[i] != null){
				textstate[m_state].scenarios[currentLine-1].textaddon.addon[i].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Steps back one line: disables the addons of the line being left, makes the previous line
	/// current and restarts its reveal. After the decrement it reads scenarios[currentLine-1], so
	/// it needs currentLine to be at least 2.
	/// </summary>
	void SetPrevLine()
	{
		if (currentLine != 0){
			for (int i = 0; i < textstate[m_state].scenarios[currentLine-1].textaddon.addon.Count; i++){
				if (textstate[m_state].scenarios[currentLine-1].textaddon.addon[i] != null){
					textstate[m_state].scenarios[currentLine-1].textaddon.addon[i].SetActive(false);
				}
			}
		}

		currentLine--;

		// 前の文章読み込みます
		intervalForCharacterDisplay = textstate[m_state].scenarios[currentLine-1].speed;
		currentText = textstate[m_state].scenarios[currentLine-1].scenarios;
		timeUntilDisplay = currentText.Length * intervalForCharacterDisplay;
		timeElapsed = Time.time;

		lastUpdateCharacter = -1;

		this.demokeystate = 0;
		nextcnt = 0;

		isautoflag = false;
	
		trigfl = false;

		if (currentLine != 0){
			for (int i = 0; i < textstate[m_state].scenarios[currentLine-1].textaddon.addon.Count; i++){
				if (textstate[m_state].scenarios[currentLine-1].textaddon.addon[i] != null){
					textstate[m_state].scenarios[currentLine-1].textaddon.addon[i].SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Finds the camera by path on every call. SetState passes 0 or 100 to order it against the
	/// tutorial cameras.
	/// </summary>
	public void SetCamDepth(int depth){
		GameObject.Find("TEXT").transform.FindChild("UIcam").GetComponent<Camera>().depth = depth;
	}

	/// <summary>
	/// Builds a mask of the held buttons that the line allows and moves the old mask to prekey. It
	/// sends the mask on every call, so tmana must already be set; this method does not look it up.
	/// </summary>
	void InputKey(){
		prekey = nowkey;

		nowkey = 0;
		
		if (currentLine > 0){
			
			// J
			if (textstate[m_state].scenarios[currentLine-1].ok.onJ){
				if(CPadManeger.GetPress(PadButton.A))
				{
					nowkey |= (int)DEMOKEYCODE.J;
				}
			}

			// K
			if (textstate[m_state].scenarios[currentLine-1].ok.onK){
				if(CPadManeger.GetPress(PadButton.B))
				{
					nowkey |= (int)DEMOKEYCODE.K;
				}
			}

			// 下
			if (textstate[m_state].scenarios[currentLine-1].ok.onDOWN){
				
				if( CPadManeger.GetPress(PadButton.DOWN) )
				{
					nowkey |= (int)DEMOKEYCODE.DOWN;
				}
			}
			
			// 上
			if (textstate[m_state].scenarios[currentLine-1].ok.onUP){

				if( CPadManeger.GetPress(PadButton.UP) )
				{
					nowkey |= (int)DEMOKEYCODE.UP;
				}
				
			}
			
			// 右
			if (textstate[m_state].scenarios[currentLine-1].ok.onRIGHT){
				
				if( CPadManeger.GetPress(PadButton.RIGHT) )
				{
					nowkey |= (int)DEMOKEYCODE.RIGHT;
				}
			}
			
			// 左
			if (textstate[m_state].scenarios[currentLine-1].ok.onLEFT){
				if( CPadManeger.GetPress(PadButton.LEFT) )
				{
					nowkey |= (int)DEMOKEYCODE.LEFT;
				}
				
			}
			
			// スタート
			if (textstate[m_state].scenarios[currentLine-1].ok.onStart){
				if( CPadManeger.GetPress(PadButton.Start) )
				{
					nowkey |= (int)DEMOKEYCODE.START;
				}
			}

		}else{
			
			
			// J
			if (textstate[m_state].scenarios[currentLine].ok.onJ){
				if(CPadManeger.GetPress(PadButton.A))
				{
					nowkey |= (int)DEMOKEYCODE.J;
				}
			}

			
			// 下
			if (textstate[m_state].scenarios[currentLine].ok.onDOWN){
				
				if( CPadManeger.GetPress(PadButton.DOWN) )
				{
					nowkey |= (int)DEMOKEYCODE.DOWN;
				}
			}
			
			// 上
			if (textstate[m_state].scenarios[currentLine].ok.onUP){
				
				if( CPadManeger.GetPress(PadButton.UP) )
				{
					nowkey |= (int)DEMOKEYCODE.UP;
				}
				
			}
			
			// 右
			if (textstate[m_state].scenarios[currentLine].ok.onRIGHT){
				
				if( CPadManeger.GetPress(PadButton.RIGHT) )
				{
					nowkey |= (int)DEMOKEYCODE.RIGHT;
				}
			}
			
			// 左
			if (textstate[m_state].scenarios[currentLine].ok.onLEFT){
				if( CPadManeger.GetPress(PadButton.LEFT) )
				{
					nowkey |= (int)DEMOKEYCODE.LEFT;
				}
				
			}
			

		}
		tmana.SetDEMO(nowkey);
	}


	/// <summary>
	/// Raises nextcnt when the current line's next condition is met this frame. It steps back on
	/// RELEASE_BUTTON_J.
	/// </summary>
	void CheckInput(){
		if (currentLine > 0){
			// J
			if (textstate[m_state].scenarios[currentLine-1].next.order == NEXTORDERCOMMAND.TRIG_BUTTON_J){
				// A press during the reveal only shows the whole line (see Update), unless the line
				// passes J on to the game.
				if(CPadManeger.GetTrigger(PadButton.A) && (IsCompleteDisplayText || textstate[m_state].scenarios[currentLine-1].ok.onJ))
				{
					nextcnt++;
				}
			}

			if (textstate[m_state].scenarios[currentLine-1].next.order == NEXTORDERCOMMAND.TRIG_BUTTON_K){

				if(CPadManeger.GetTrigger(PadButton.B))
				{
					nextcnt++;
				}
			}
			
			// 下
			if (textstate[m_state].scenarios[currentLine-1].next.order == NEXTORDERCOMMAND.TRIG_BUTTON_DOWN){

				if( CPadManeger.GetTrigger(PadButton.DOWN) )
				{
					nextcnt++;
				}
			}
			
			// 上
			if (textstate[m_state].scenarios[currentLine-1].next.order == NEXTORDERCOMMAND.TRIG_BUTTON_UP){

				if( CPadManeger.GetTrigger(PadButton.UP) )
				{
					nextcnt++;
				}
				
			}
			
			// 右
			if (textstate[m_state].scenarios[currentLine-1].next.order == NEXTORDERCOMMAND.TRIG_BUTTON_RIGHT){
				
				if( CPadManeger.GetTrigger(PadButton.RIGHT) )
				{
					nextcnt++;
				}
			}
			
			// 左
			if (textstate[m_state].scenarios[currentLine-1].next.order == NEXTORDERCOMMAND.TRIG_BUTTON_LEFT){
				if( CPadManeger.GetTrigger(PadButton.LEFT) )
				{
					nextcnt++;
				}
				
			}
			
			// スタート
			if (textstate[m_state].scenarios[currentLine-1].next.order == NEXTORDERCOMMAND.TRIG_BUTTON_START){
				if( CPadManeger.GetTrigger(PadButton.Start) )
				{
					nextcnt++;
				}
			}
			
			// Jボタン押されてたらおっけーだよ
			if (textstate[m_state].scenarios[currentLine-1].next.order == NEXTORDERCOMMAND.PRESS_BUTTON_J){
				// This counts every frame J is held and allowed, so next.cnt 30 needs about 30
				// frames of holding.
				if ((nowkey & (int)DEMOKEYCODE.J) != 0){
					nextcnt++;
				}
			}
			

			
			// This steps back on any frame J is absent from nowkey, including when ok.onJ is
			// false.
			if (textstate[m_state].scenarios[currentLine-1].prev.order == PREVORDERCOMMAND.RELEASE_BUTTON_J){
				if ((nowkey & (int)DEMOKEYCODE.J) == 0){
					SetPrevLine();
				}
			}
		}else{

			// J
			if (textstate[m_state].scenarios[currentLine].next.order == NEXTORDERCOMMAND.TRIG_BUTTON_J){

				// Any change of the bit counts, so pressing and then releasing J makes nextcnt 2.
				if (((prekey ^ nowkey) & (int)DEMOKEYCODE.J) != 0)
				{
					nextcnt++;
				}
			}

			// 上
			if (textstate[m_state].scenarios[currentLine].next.order == NEXTORDERCOMMAND.TRIG_BUTTON_UP){

				if (((prekey ^ nowkey) & (int)DEMOKEYCODE.UP) != 0)
				{
					nextcnt++;
				}
				
			}
			
			// 下
			if (textstate[m_state].scenarios[currentLine].next.order == NEXTORDERCOMMAND.TRIG_BUTTON_DOWN){

				if (((prekey ^ nowkey) & (int)DEMOKEYCODE.DOWN) != 0)
				{
					nextcnt++;
				}
			}
			
			// 左
			if (textstate[m_state].scenarios[currentLine].next.order == NEXTORDERCOMMAND.TRIG_BUTTON_LEFT){
				
				if (((prekey ^ nowkey) & (int)DEMOKEYCODE.LEFT) != 0)
				{
					nextcnt++;
				}
			}
			
			// 右
			if (textstate[m_state].scenarios[currentLine].next.order == NEXTORDERCOMMAND.TRIG_BUTTON_RIGHT){
				
				if (((prekey ^ nowkey) & (int)DEMOKEYCODE.RIGHT) != 0)
				{
					nextcnt++;
				}
			}


		}
	}

	/// <summary>
	/// Compares the player's position with the line's grid target. Matching the EQUALS_POS target
	/// wins; the step-back check runs only when the line does not advance.
	/// </summary>
	void CheckPos(){


		if (player == null){
			player = GameObject.Find("Stage").transform.FindChild("Player").GetComponent<CPlayer>();
		}
		CVertex pos = player.Position;
		
		
		if (currentLine > 0){
			
			if (textstate[m_state].scenarios[currentLine-1].next.order == NEXTORDERCOMMAND.EQUALS_POS &&
			    textstate[m_state].scenarios[currentLine-1].next.pos.x*2 == pos.m_x && textstate[m_state].scenarios[currentLine-1].next.pos.z*2 == pos.m_z ){
				SetNextLine();
			}
			else if (textstate[m_state].scenarios[currentLine-1].prev.order == PREVORDERCOMMAND.NOT_EQUALS_POS){
				// A difference on either axis is enough to step back.
				if( textstate[m_state].scenarios[currentLine-1].prev.pos.x*2 != pos.m_x || textstate[m_state].scenarios[currentLine-1].prev.pos.z*2 != pos.m_z ){
					SetPrevLine();
				}
			}
		}
		

	}

	/// <summary>
	/// Same clear check as in Update, guarded for currentLine above 0.
	/// </summary>
	void CheckClear(){

		// 文章をクリアした時
		if( currentLine > 0 && textstate[m_state].scenarios[currentLine-1].next.order == NEXTORDERCOMMAND.GAME_CLEAR )
		{
			if( CGameManager.Instance().GetCleard() )
			{
				SetNextLine();
			}
		}
	}
	
	/// <summary>
	/// Reads scenarios[currentLine], the line the next SetNextLine will show. Big motions are drawn
	/// at 0.35 and small ones at 0.25.
	/// </summary>
	void SetChara(){
		if (textstate[m_state].scenarios[currentLine].white < CHARAOP.SMALL_NONE){
			message[0].CharacterPopup(EPopupCamera.CAMERA01,EPopupChara.WHITE,EPopupBackImage.IMAGE01,(EPopupMotion)textstate[m_state].scenarios[currentLine].white,0.65f,0.5f,0.35f,0.35f);
		}else{
			message[0].CharacterPopup(EPopupCamera.CAMERA01,EPopupChara.WHITE,EPopupBackImage.IMAGE01,(EPopupMotion)(textstate[m_state].scenarios[currentLine].white - CHARAOP.SMALL_NONE),0.65f,0.5f,0.25f,0.25f);
		}
		
		
		if (textstate[m_state].scenarios[currentLine].black < CHARAOP.SMALL_NONE){
			message[1].CharacterPopup(EPopupCamera.CAMERA01,EPopupChara.BLACK,EPopupBackImage.IMAGE01,(EPopupMotion)textstate[m_state].scenarios[currentLine].black,0f,0.5f,0.35f,0.35f);
		}else{
			message[1].CharacterPopup(EPopupCamera.CAMERA01,EPopupChara.BLACK,EPopupBackImage.IMAGE01,(EPopupMotion)(textstate[m_state].scenarios[currentLine].black - CHARAOP.SMALL_NONE),0.0f,0.5f,0.25f,0.25f);
		}
	}
	
}
