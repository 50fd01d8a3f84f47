/*
 * Drives a menu cursor. Each frame it hides every button, moves the selection with left and right
 * (wrapping at both ends) and shows the selected button. On Start or A it plays a sound and
 * changes scene by the selection: 0 asks CStageManager for the next game, 1 goes to stage select
 * and 2 goes to the title.
 */
using UnityEngine;

public class CCursol : MonoBehaviour
{
	private int select;

	private Vector3 defpos;

	[SerializeField]
	private GameObject[] buttons;

	private bool isPush;

	[SerializeField]
	private int MAXSELECT = 3;

	[SerializeField]
	private float SELECT_LONG = 11f;

	private void Start()
	{
		this.isPush = false;
		this.defpos = base.transform.position;
	}

	private void Update()
	{
		// buttons needs at least MAXSELECT entries. All are hidden here so that only the one shown
		// below stays active.
		for (int i = 0; i < this.MAXSELECT; i++)
		{
			this.buttons[i].SetActive(false);
		}
		if (CPadManeger.GetTrigger(PadButton.LEFT))
		{
			SoundManager.Instance.PlaySE(AUDIO_LIST.SE_SELECT, SE_PLAY_MODE.CHANNEL_NONE);
			this.select--;
			if (this.select < 0)
			{
				this.select = this.MAXSELECT - 1;
			}
		}
		if (CPadManeger.GetTrigger(PadButton.RIGHT))
		{
			SoundManager.Instance.PlaySE(AUDIO_LIST.SE_SELECT, SE_PLAY_MODE.CHANNEL_NONE);
			this.select++;
			if (this.select >= this.MAXSELECT)
			{
				this.select = 0;
			}
		}
		this.buttons[this.select].SetActive(true);
		if (CPadManeger.GetTrigger(PadButton.Start) || CPadManeger.GetTrigger(PadButton.A))
		{
			SoundManager.Instance.PlaySE(AUDIO_LIST.SE_RETURN, SE_PLAY_MODE.CHANNEL_NONE);
			switch (this.select)
			{
			case 0:
				// isPush lets NextGame run only once, so repeated presses don't call it again;
				// choices 1 and 2 have no such guard.
				if (!this.isPush)
				{
					switch (CStageManager.NextGame())
					{
					case "TutorialEnd":
						CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_STAGESELECT, 1f);
						break;
					case "End":
						CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_STAGESELECT, 1f);
						break;
					default:
						// Stage number 0 also goes to stage select instead of the game scene.
						if (CStageManager.GetStageNo() == 0)
						{
							CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_STAGESELECT, 1f);
						}
						else
						{
							CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_GAME, 1f);
						}
						break;
					}
					this.isPush = true;
				}
				break;
			case 1:
				CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_STAGESELECT, 1f);
				break;
			case 2:
				CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_TITLE, 1f);
				break;
			}
		}
	}
}
