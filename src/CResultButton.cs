using UnityEngine;

public class CResultButton : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// Pressing Start on the result screen goes back to the title with a 2 second fade.
		if (CPadManeger.GetTrigger (PadButton.Start)) {
			CSceneChange.Instance.ChangeScene (SCENE_LIST.SCENE_TITLE, 2f);
		}
	}
}
