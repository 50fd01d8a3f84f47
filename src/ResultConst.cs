/*
 * Holds one inspector value, Down, a frame count for draining energy.
 */
using UnityEngine;

public class ResultConst : MonoBehaviour {
	[Header("何フレームかけてエネルギー減らすか")]
	[SerializeField]
	public int Down;
}
