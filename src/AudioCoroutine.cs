using UnityEngine;
using System.Collections;

/// <summary>
/// Plays one clip on its own object, then destroys that object when the clip is done.
/// </summary>
public class AudioCoroutine : MonoBehaviour {

	AudioClip ac;
	AudioSource source;
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	
	}


	//再生
	public void PlayAudio(AudioClip audio)
	{
		ac = audio;
		source = gameObject.GetComponent<AudioSource>();


		//acがNULLだった時は再生しない
		if (ac == null) { 
			return;
		}
		//再生
		source.PlayOneShot(ac);
		// The coroutine is started by name, so renaming AutoStop breaks it without an error.
		StartCoroutine ("AutoStop", ac.length);
	}
	//再生が終わったら破棄する
	private IEnumerator AutoStop(float sec)
	{
		while (true) {
			//指定された秒だけ停止
			yield return new WaitForSeconds (sec);
			// Destroying the object ends the loop after one wait.
			Destroy(gameObject);
		}
	}
}
