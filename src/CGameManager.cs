/*
 * Holds per-stage game state as a singleton. It tracks score counters, the clear target read from
 * the stage XML and the overlay UI for pause, game over and tutorial fades. Other objects report
 * events through ObjectCountUp and the goal counter, and call GameOver, GoResult or the pause
 * methods. The manager then drives the fade renderer, menu canvas and cursor. StartPause sets a
 * flag and zeroes timeScale, and Update then redraws the pause overlay every frame until EndPause.
 */
using UnityEngine;
using UnityEngine.UI;

public static class TimeExt {
	/// <summary>
	/// Passes small frame times through and caps long frames at 1/60. For example, a 0.1 s hitch
	/// counts as 0.0167 s.
	/// </summary>
	public static float SafeDeltaTime(this float time) {
		if(time < 0.05f) return time;
		return 1f/60f;
	}
}

public class CGameManager : MonoBehaviour {
	private GameObject m_Fade;
	private Renderer m_FadeRen;
	private Canvas m_MenuUI;
	private GameObject m_GameOvertext;
	private GameObject m_Pausetext;
	private GameObject m_MenuCursol;
	private GameObject m_ReturnButton;
	[SerializeField]
	[Header("ゲームオーバー時フェードに何秒かかるか")]
	private float Fade_sec;
	private float FadeCount;
	private bool goresult;

	private CTutorialManager m_TM;
	public bool m_isTutorial;
	private bool m_nextTutorialst;

	/// <summary>
	/// Assigned in Start, so Instance() returns null to callers that run earlier.
	/// </summary>
	private static CGameManager instance;
	private GameScore score;
	public bool GameStopFlag;
	public bool PauseFlag;
	private bool AlphaInitFlag;
	/// <summary>
	/// While nonzero, GameOver returns without doing anything.
	/// </summary>
	public int isOnGoalCnt = 0;

	[SerializeField]
	[Header("クリアに必要な数")]
	private int m_Clear;
	[SerializeField]
	private bool m_isCleard;
	private bool isGameoverSe = false;
	
	public void NextTutorial(){
		m_nextTutorialst = true;
	}
	public void AddisOnGoal(){
		isOnGoalCnt++;
	}
	public void SubisOnGoal(){
		isOnGoalCnt--;
	}
	public int m_Countget{
		get{return score.ObjectCount;}
	}
	public int m_ClearGet{
		get{return m_Clear;}
	}
	public void StartPause(){
		PauseFlag = true;
		Time.timeScale = 0;
		// The pause menu uses four entries. Fades set three, which CMenuCursol maps to entries
		// 1–3.
		m_MenuCursol.GetComponent<CMenuCursol> ().SetButton (4);
	}
	public static CGameManager Instance(){
		return instance;
	}
	public bool GetCleard(){
		return m_isCleard;
	}
	public void SetCleardflag(){
		m_isCleard = true;
	}
	// Use this for initialization
	void Start () {
		// インスタンスに自分を格納する
		CStageManager.Instance();
		instance = this;
		score.CreateCount = 0;
		score.ObjectCount = 0;
		score.time = 0;
		m_Fade = transform.FindChild ("Fade").gameObject;
		m_Fade.GetComponent<MeshRenderer> ().enabled = false;
		m_FadeRen = m_Fade.GetComponent<Renderer> ();
		m_MenuUI = transform.FindChild ("MenuUI").GetComponent<Canvas> ();
		m_MenuUI.enabled = false;
		m_GameOvertext = transform.FindChild ("MenuUI").FindChild ("GameOver").transform.gameObject;
		m_GameOvertext.SetActive (false);
		m_Pausetext = transform.FindChild ("MenuUI").FindChild ("Pause").transform.gameObject;
		m_Pausetext.SetActive (false);
		m_MenuCursol = transform.FindChild ("MenuCursol").transform.gameObject;
		m_MenuCursol.SetActive (false);
		m_ReturnButton = transform.FindChild ("MenuUI").FindChild ("Return").transform.gameObject;
		m_ReturnButton.SetActive (false);
		// Clear target comes from the XML of the current stage name.
		m_Clear = CStageDataIO.Reader(CStageManager.GetStageName() + ".xml").ClearNum;
		if(GameObject.Find("TutorialManager") != null)
		{
			m_TM = GameObject.Find("TutorialManager").GetComponent<CTutorialManager>();
			m_isTutorial = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(PauseFlag){
			Pause ();
		}
		// Becomes cleared once the number of objects at the goal reaches the target. Nothing here
		// sets it back to false.
		if(m_Countget >= m_ClearGet && !m_isCleard){
			m_isCleard = true;
		}
	}

    /// <summary>
    /// チュートリアルで使う画面を真っ暗にする
    /// </summary>
    public void TutorialImageFade()
	{
		
		// First call only. Restarts the fade timer and sets the cursor to three entries.
		if(AlphaInitFlag == false){
			FadeCount = 0;
			AlphaInitFlag = true;
			m_MenuCursol.GetComponent<CMenuCursol>().SetButton(3);
		}
		if (FadeCount <= Fade_sec){
			Color fadeColor = m_FadeRen.material.color;
			FadeCount += TimeExt.SafeDeltaTime(Time.deltaTime);
			// Alpha rises linearly to 238/256 ≈ 0.93 at Fade_sec. Halfway it is 238*0.5/256 ≈
			// 0.46.
			fadeColor.a = 238 * (FadeCount / Fade_sec) / 256;
			m_FadeRen.material.SetColor ("_Color", fadeColor);
		}
		GameStopFlag = true;
		m_Fade.GetComponent<MeshRenderer> ().enabled = true;
	}


	public void GoResult(){
		// goresult makes the scene change happen once, even when called every frame. Tutorials
		// only set the flag.
		if(goresult == false){
			if(m_isTutorial == false){
				CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_RESULT,1);
			}
			goresult = true;
		}
	}

	public bool GetResultFlag(){
		return goresult;
	}

	public void GoNextTutorial(){
		// When the tutorial manager reports no next step, the result scene is loaded.
		if(!m_TM.NextTutorial()){
			CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_RESULT,1);
		}else{
			if(m_nextTutorialst){
				CStageManager.NextGame();
			}
			CSceneChange.Instance.NextTutorial();
			CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_TUTORIAL,1);
			}
	}

	public void GameOver(){
		// Nothing happens while any object is still counted as on a goal.
		if(isOnGoalCnt != 0){
			return;
		}

		if(m_isCleard == false){
			//Flade
			if(AlphaInitFlag == false){
				FadeCount = 0;
				AlphaInitFlag = true;
				m_MenuCursol.GetComponent<CMenuCursol>().SetButton(3);
			}
			// Keeps fading until Fade_sec has passed, then shows the game-over menu.
			if (FadeCount <= Fade_sec){
				Color fadeColor = m_FadeRen.material.color;
				FadeCount += TimeExt.SafeDeltaTime(Time.deltaTime);
				fadeColor.a = 238 * (FadeCount / Fade_sec) / 256;
				m_FadeRen.material.SetColor ("_Color", fadeColor);
			}else{
				//GameOverTextAnimation
				m_MenuUI.enabled = true;
				m_GameOvertext.SetActive (true);
				m_MenuCursol.SetActive (true);
				// Plays the game-over sound only once.
				if(!isGameoverSe){
					isGameoverSe = true;
					SoundManager.Instance.PlaySE(AUDIO_LIST.SE_GAME_OVER);
				}
			}
			GameStopFlag = true;
			m_Fade.GetComponent<MeshRenderer> ().enabled = true;
		}
	}
	
	public void Pause(){
		{
			//GameOverTextAnimation
			Color fadeColor = m_FadeRen.material.color;
			// Sets a fixed alpha at once instead of fading in.
			fadeColor.a = 0.933333322f;
			m_FadeRen.material.SetColor ("_Color", fadeColor);
			m_MenuUI.enabled = true;
			m_Pausetext.SetActive (true);
			m_MenuCursol.SetActive (true);
			GameStopFlag = true;
			m_Fade.GetComponent<MeshRenderer> ().enabled = true;
			m_ReturnButton.SetActive (true);
		}
	}

	public void EndPause()
	{
		//GameOverTextAnimation
		m_MenuUI.enabled = false;
		m_Pausetext.SetActive (false);
		m_MenuCursol.SetActive (false);
		GameStopFlag = false;
		m_Fade.GetComponent<MeshRenderer> ().enabled = false;
		m_ReturnButton.SetActive (false);
		PauseFlag = false;
		// Restores the game clock stopped in StartPause.
		Time.timeScale = 1;
	}

	public void ObjectCountUp(){
		score.ObjectCount++;
	}

	public void CreateCountUp()
	{
		score.CreateCount++;
	}

	public GameScore GetGameScore()
	{
		return score;
	}
}
