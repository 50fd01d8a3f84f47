/*
 * Rotating menu cursor. It wraps its selection with up and down and runs the chosen action on A.
 * It is offset along z by the row spacing for each entry.
 */
using UnityEngine;

public class CMenuCursol : MonoBehaviour {
	[SerializeField]
	private int MAXSELECT = 3;
	private int select;
	[SerializeField]
	private float SELECT_XLONG = 0.95f;
	[SerializeField]
	private float SELECT_ZLONG = 0.8f;
	[SerializeField]
	// 初期位置
	private Vector3 loPos = new Vector3 (56.8f, 32.05f, -20.54f);
	private Vector3 defpos;

	private bool isTutorial;
	// Use this for initialization
	void Start () {
		this.transform.localPosition = loPos;
		defpos = this.transform.position;
		if(GameObject.Find("TutorialManager") != null)isTutorial = true;
	}
	
	// Update is called once per frame
	void Update () {
		// Spins 2 degrees per frame.
		this.transform.eulerAngles += new Vector3 (0, 0, 2);

		if (CPadManeger.GetTrigger (PadButton.UP)) {
			SoundManager.Instance.PlaySE(AUDIO_LIST.SE_SELECT);
			select-=1;
			// Wraps upward past the first entry to the last, for example from 0 to MAXSELECT-1.
			if(select < 0){
				select = MAXSELECT - 1;
			}
		}

		if (CPadManeger.GetTrigger (PadButton.DOWN)) {
			SoundManager.Instance.PlaySE(AUDIO_LIST.SE_SELECT);
			select+=1;
			if(select >= MAXSELECT){
				select = 0;
			}
		}
		int shift = 0;
		// Three-entry menus skip entry 0 (resume). Selection 0 then acts and is drawn as entry 1.
		if (MAXSELECT == 3) {
			shift = 1;
		}
		if (CPadManeger.GetTrigger (PadButton.A)) {
			switch (select+shift) {
			case 0:
				// Resume closes the pause overlay and restores the timeScale set to 0 by
				// StartPause.
				SoundManager.Instance.PlaySE(AUDIO_LIST.SE_CANCEL);
				CGameManager.Instance ().EndPause ();
				break;
			case 1:
				SoundManager.Instance.PlaySE(AUDIO_LIST.SE_RETURN);
				// Retry reloads whichever scene type the cursor found at Start.
				if(isTutorial == false){
					CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_GAME,1);
				}else{
					CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_TUTORIAL,1);
				}
				break;

			case 2:
				SoundManager.Instance.PlaySE(AUDIO_LIST.SE_RETURN);
				CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_STAGESELECT,1);
				break;

			case 3:
				SoundManager.Instance.PlaySE(AUDIO_LIST.SE_RETURN);
				CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_TITLE,1);
				break;
			}
		}
		// B resumes only in the four-entry pause menu. In three-entry menus it does nothing.
		if (CPadManeger.GetTrigger (PadButton.B) && shift == 0) {
			SoundManager.Instance.PlaySE(AUDIO_LIST.SE_CANCEL);
			CGameManager.Instance ().EndPause ();
		}
		// Example: row spacing 0.8, select 1 and shift 1 place the cursor 1.6 along z from its
		// start.
		transform.position = new Vector3(defpos.x, defpos.y, defpos.z + SELECT_ZLONG * (select + shift));
	}

	/// <summary>
	/// Resets to the first entry before changing the entry count, so the old index cannot exceed
	/// the new range.
	/// </summary>
	public void SetButton(int count){
		select = 0;
		transform.position = new Vector3(defpos.x, defpos.y,defpos.z + SELECT_ZLONG * select);
		MAXSELECT = count;
	}
}
