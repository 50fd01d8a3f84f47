/*
 * A spinning menu cursor: up and down wrap select through MAXSELECT entries, and A opens the scene
 * tied to the entry. Each frame the cursor is placed along a diagonal from its start position.
 * When an object named TutorialManager exists, entry 0 opens the tutorial instead of the game.
 */
using UnityEngine;

public class CTutorialMenuCursol : MonoBehaviour {
	[SerializeField]
	private int MAXSELECT = 3;

	[SerializeField]
	private float SELECT_XLONG = 0.95f;

	[SerializeField]
	private float SELECT_ZLONG = 0.8f;


	private int		select;		// 選択数


	private Vector3 defpos;

	private bool	isTutorial;	// チュートリアルだった時は


	// Use this for initialization
	void Start () 
	{
		transform.localPosition = new Vector3(56.8f,32.05f,-20.54f);

		// Taken after the fixed local position is set, and in world space.
		defpos = transform.position;


		if (GameObject.Find("TutorialManager") != null ){
			isTutorial = true;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{

		transform.eulerAngles += new Vector3(0,0,2);

		if (CPadManeger.GetTrigger(PadButton.UP)){
			select--;

			if (select < 0){
				select = MAXSELECT-1;
			}
		}

		if (CPadManeger.GetTrigger(PadButton.DOWN)){
			select++;
			
			if (select >= MAXSELECT){
				select = 0;
			}
		}

		if (CPadManeger.GetTrigger(PadButton.A)){
			switch(select){
			case 0:
				if (!isTutorial){
					CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_GAME,1.0f);
				}else{
					CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_TUTORIAL,1.0f);
				}
				break;
				
			case 1:
				CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_STAGESELECT,1.0f);
				break;

			case 2:
				CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_TITLE,1.0f);
				break;

			// Reachable only once SetButton has set MAXSELECT to 4 or more.
			case 3:
				CGameManager.Instance().EndPause ();
				break;
			default:
				break;
			}
		}

		// select 2 gives x + 1.9 and z + 1.6 with the default spacing.
		transform.position = new Vector3(defpos.x+SELECT_XLONG*select,defpos.y,defpos.z+SELECT_ZLONG*select);
	}

	/// <summary>
	/// Returns to entry 0 before the range changes, so select starts within the new range.
	/// </summary>
	public void SetButton(int count){
		select = 0;
		transform.position = new Vector3(defpos.x+SELECT_XLONG*select,defpos.y,defpos.z+SELECT_ZLONG*select);
		
		MAXSELECT = count;

	}
}
