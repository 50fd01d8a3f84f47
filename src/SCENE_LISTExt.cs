/*
 * Looks up scene names by SCENE_LIST ordinal, so the array order must match the enum.
 */
using UnityEngine;

public static class SCENE_LISTExt
{
	public static string GetSceneName (this SCENE_LIST value)
	{
		string[] sceneNames =
		{
			"TitleScene",
			"GameScene",
			"ResultScene",
			"StageSelect",
			"TutorialScene"
		};
		return sceneNames [(int)value];
	}
}
