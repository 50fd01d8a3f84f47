using UnityEngine;
using System.Collections;

/// <summary>
/// Same as AudioCoroutine but with no null check, so a null clip throws when ac.length is read.
/// </summary>
public class AudioCorutine : MonoBehaviour {

	AudioClip ac;
	AudioSource source;
	// Use this for initialization
	void Start () {
		source = GetComponent<AudioSource> ();
	}

	// Update is called once per frame
	void Update () {
	
	}


	//再生
	public void PlayAudio(AudioClip audio)
	{
		ac = audio;
		// Found here too: this may be called on the frame the component is added, before Start.
		source = GetComponent<AudioSource> ();
		source.PlayOneShot(ac);
		StartCoroutine ("AutoStop", ac.length);
	}
	//再生が終わったら破棄する
	private IEnumerator AutoStop(float sec)
	{
		while (true) {
			//指定された秒だけ停止
			yield return new WaitForSeconds (sec);
			Destroy(gameObject);
		}
	}
}
