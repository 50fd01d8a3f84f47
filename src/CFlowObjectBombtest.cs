/*
 * Test harness for a five-particle burst. While Start is held, each child is reset to a fixed
 * angle, pushed one unit out and the parent spins. Otherwise all children are pulled back to the
 * parent.
 */
using UnityEngine;

public class CFlowObjectBombtest : MonoBehaviour {
	const int FLOWOBJECT_PERTICLEMAX = 5;
	private GameObject[] flownow = new GameObject[FLOWOBJECT_PERTICLEMAX];
	// Use this for initialization
	void Start () {
		int i = 0;
		foreach (Transform child in transform)
		{
			flownow[i] = child.gameObject;
			i++;
		}
		for (int s = 0; s < FLOWOBJECT_PERTICLEMAX ;s++ ) {
			flownow[s].transform.position = transform.localPosition;
		}

	}
	
	// Update is called once per frame
	void Update () {
		if(CPadManeger.GetPress(PadButton.Start)){
			for (int s = 0; s < FLOWOBJECT_PERTICLEMAX ;s++ ) {
				// Spacing of 72 degrees places the five children at 0, 72, 144, 216 and 288.
				flownow[s].transform.rotation = Quaternion.Euler (0, 0, 72*s);
				flownow[s].transform.Translate(new Vector3(0,1,0));
			}
			transform.eulerAngles += new Vector3(0,0,2);
		}
		else{
			for (int s = 0; s < FLOWOBJECT_PERTICLEMAX ;s++ ) {
				flownow[s].transform.position = transform.localPosition;
			}
		}
	}
}
