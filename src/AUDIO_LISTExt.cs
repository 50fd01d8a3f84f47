/*
 * Maps each AUDIO_LIST value to its resource path under Sound/ by using the enum's integer value
 * as an index into a 31-entry array that is rebuilt on every call.
 */
using UnityEngine;

public static class AUDIO_LISTExt
{
	public static string GetFilePass (this AUDIO_LIST value)
	{
		// The order must match the AUDIO_LIST values, because the enum value is used as the index.
		string[] filePaths =
		{
			"Sound/BGM_TITLE",
			"Sound/BGM_GAME",
			"Sound/BGM_RESULT",
			"Sound/SE_CHANGESEEN",
			"Sound/SE_RETURN",
			"Sound/SE_CANCEL",
			"Sound/SE_SLIDE",
			"Sound/SE_OPENMENU",
			"Sound/SE_SELECT",
			"Sound/SE_GAMEWINDOW",
			"Sound/SE_READY",
			"Sound/SE_GOOO",
			"Sound/SE_ISMOVE",
			"Sound/SE_ISCHANGE",
			"Sound/SE_GOAL_ENERGY",
			"Sound/SE_CHARGE_ENERGY",
			"Sound/SE_MOVE_ENERGY",
			"Sound/SE_DRAIN_FLOWS",
			"Sound/SE_BUNRETSU",
			"Sound/SE_CLEAR",
			"Sound/SE_CREATE",
			"Sound/SE_DELETE",
			"Sound/SE_SHOUMETSU",
			"Sound/SE_PIRORIRO",
			"Sound/SE_WARP",
			"Sound/SE_SWITCH",
			"Sound/SE_GAME_OVER",
			"Sound/SE_CREATECANCEL",
			"Sound/SE_PAUSE",
			"Sound/SE_BUBU_",
			"Sound/SE_RESULT"
		};
		// Any value outside 0 to 30 throws IndexOutOfRangeException.
		return filePaths [(int)value];
	}
}
