/*
 * Keeps a lazily created scene-change singleton that survives scene loads, owns a fade object, and
 * holds tutorial progress and the last game score. ChangeScene starts TransScene, which darkens
 * the fade and loads the scene. It then holds timeScale at 0 until Update measures an FPS above
 * 20, lightens the fade and restores timeScale. When isClosed is set, the screen stays dark and
 * isNowClosed makes the next transition skip darkening.
 */
using UnityEngine;

using System.Collections;
/// <summary>
/// シーンマネージャー
/// 画面フェード機能つき。
/// シーン遷移とかやる感じ。
/// </summary>
public class CSceneChange : MonoBehaviour {
	private static CSceneChange mInstance;
	public bool isLoadCompleteFlag = true;
	public bool isFadeFlag = false;
	static GameObject go;
	static GameObject fadego;

	private float fadeAlpha;
	private int mframeCount = 0;
	private float pretime;
	private float mprevTime = 0.0f;
	public static Texture2D FadeTexture;
	[SerializeField]
	SCENE_LIST now;
	Renderer faderen;
	//チュートリアル中どこまで行ったかを把握
	[SerializeField]
	int tutorialnum;
	//クローズ処理
	bool isTutorialNext = false;
	bool isClosed = false;
	bool isNowClosed = false;

	int select=0;
	int selectstage{
		get{ return select; }
		set{ select = value; }
	}


	public GameScore score;

	private CSceneChange() {
	}

	public void NextTutorial(){
		isTutorialNext = true;
	}
	public void Addtutorial(){
		tutorialnum++;
		isTutorialNext = false;
	}
	public void Inittutorial(){
		tutorialnum= 0;
	}
	public int GetTutorialState(){
		return tutorialnum;
	}
	public void SetClosedflag(bool value){
		isClosed = value;
	}


	public static CSceneChange Instance{
		get{
			// The first access builds SceneChanger, instantiates Prefabs/FadeObj from Resources at
			// x 5000 under it, and adds this component; later reads reuse that component.
			if( mInstance == null ){
				go = new GameObject("SceneChanger");
				DontDestroyOnLoad(go);

				GameObject fadePrefab = (GameObject)Resources.Load("Prefabs/FadeObj");

				fadego = (GameObject)Instantiate(fadePrefab, new Vector3 (5000f, 0f, 0f), Quaternion.Euler(Vector3.zero));
				fadego.transform.parent = go.transform;
				mInstance = go.AddComponent<CSceneChange>();
				go.AddComponent<GUITexture> ();
			}
			return mInstance;
		}
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		if (faderen == null) {
			// The fade renderer is found on the first frame from the Trans child and made fully
			// transparent.
			faderen = fadego.transform.FindChild ("Trans").GetComponent<Renderer> ();
			Color fadeColor = faderen.material.color;
			fadeColor.a = 0;
			faderen.material.SetColor ("_Color", fadeColor);

		}
		//暗転してる時はここで描画してる
		if (isFadeFlag) {
			Color fadeColor = faderen.material.color;

			//うまく塗りつぶせないからここで調整
			if(fadeAlpha*256 >= 59){
				fadeColor.a = 0.46875f;

			}else{
				fadeColor.a = fadeAlpha;
			}
			faderen.material.SetColor ("_Color", fadeColor);
		}
		//シーンが読み切った時の処理
		if( !isLoadCompleteFlag ){

			//開始から現在までの平均FPS
			int currentFPS = 0 ;

			// フレーム数をインクリメントして平均FPS用のフレーム数にカウント
			mframeCount++;

			// 最後に計測した時間から0.5秒以上経っていれば平均FPSと現在のフレーム数を更新
			float	timeSpan = Time.realtimeSinceStartup - mprevTime;
			// currentFPS is nonzero only on frames that close a 0.5 s window, so completion can
			// only be declared then; for example, 15 frames in 0.5 s gives 30.
			if ( timeSpan >= 0.5f ) {
				currentFPS = (int) (mframeCount / timeSpan) ;
				mframeCount = 0 ;
				mprevTime = Time.realtimeSinceStartup ;
			}
			//ここでロード完了フラグをtrue
			//ある程度FPSが安定してきたらロード完了とみなすだけの処理
			if (currentFPS >20) {
				isLoadCompleteFlag = true;
			}
		}

	}

	//シーン切り替え(シーン,暗転時間)
	//sceneは次のシーン　fadeSecは暗転する時間
	public void ChangeScene(SCENE_LIST scene, float fadeSec){
		//連打防止に使えると思う。
		if (!isFadeFlag) {
			SoundManager.Instance.PlaySE(AUDIO_LIST.SE_CHANGESEEN,SE_PLAY_MODE.CHANNEL_NONE);
			// TransScene runs up to its first yield at once, so isFadeFlag is already set when
			// this returns and a second call is ignored.
			StartCoroutine(TransScene(scene,fadeSec));
		}
	}

	private IEnumerator TransScene(SCENE_LIST scene, float fadeSec){

		isFadeFlag = true;
		//フェードのタイマー
		float time = 0f;
		//TimeScaleを参照しない
		pretime = Time.realtimeSinceStartup;
		//ゲームから離れる時にゲームスコアを取得する
		if (now == SCENE_LIST.SCENE_GAME) {
			GameEnd ();
		}
		//画面を徐々に暗くする
		if(!isNowClosed){
			while( time <= fadeSec ){
				//画面の不透明度
				//lerpは補間
				fadeAlpha = Mathf.Lerp( 0f, 120f/256f, time/fadeSec );
				time += Time.realtimeSinceStartup - pretime;
				pretime = Time.realtimeSinceStartup;
				yield return 0;
			}
		}else{
			isNowClosed = false;
		}
		//ここチュートリアル
		//isTutorialNextで回答ずれてるの防いでる。
		if(scene == SCENE_LIST.SCENE_TUTORIAL && now == SCENE_LIST.SCENE_TUTORIAL){
			if(isTutorialNext){
				Addtutorial();

			}
		}else if(scene == SCENE_LIST.SCENE_TUTORIAL){
			Inittutorial();
		}


		Application.LoadLevel( scene.GetSceneName() );
		mframeCount = 0 ;
		mprevTime = Time.realtimeSinceStartup ;
		isLoadCompleteFlag = false;

		time = 0f;
		// Update keeps running at timeScale 0, so it can still set isLoadCompleteFlag.
		Time.timeScale = 0f;
		while ( !isLoadCompleteFlag ){
			yield return (null);
		}


		// シーン遷移完了

			if(!isClosed) {
				while( time <= fadeSec ) {
					fadeAlpha = Mathf.Lerp ( 120f/256f, 0f, time/fadeSec );
					// Lightening steps a fixed 1/60 s per frame, so fadeSec 2 takes about 120
					// frames at any frame rate.
					time += 1f / 60f;
					yield return 0;

				}
			}else{
				isNowClosed = true;
			}


		if (scene == SCENE_LIST.SCENE_GAME) {
			GameStart ();
		}
		Time.timeScale = 1f;
		isFadeFlag = false;
		// now changes only here, so the checks above compare against the scene being left.
		now = scene;


	}

	void GameStart(){
	//ここではゲーム開始してからの処理

	}
	void GameEnd(){
	//ここではゲームから終了するときの処理
		score = CGameManager.Instance().GetGameScore();

	}
}
