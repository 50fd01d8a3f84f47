using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The fields are never used.
/// </summary>
public class CGaugeBack : MonoBehaviour {

	private RectTransform barsize;
	private float MaxSize = 5;
	private Vector2 centpos = new Vector2 ();
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
