/*
 * Plays clips through this object's AudioSource, which is fetched in Start, or lazily if a play
 * call comes first.
 */
using UnityEngine;

public class AudioCliper : MonoBehaviour {

	AudioClip ac;
	AudioSource source;
	// Use this for initialization
	void Start () {
		source = GetComponent<AudioSource> ();
	}

	// Update is called once per frame
	void Update () {

	}


	//１回だけ再生する。ループしない
	public void PlayAudio(AudioClip audio)
	{
		if (source == null) {
			source = GetComponent<AudioSource> ();
		}
		// A one-shot request is dropped, not queued, while this source is still playing anything.
		if (source.isPlaying) {
			return;
		}

		ac = audio;
		source.loop = false;
		source.clip = ac;
		source.Play ();
	}
	//ループする音を鳴らす。BGM向け
	public void PlayAudioLoop(AudioClip audio)
	{
		if (source == null) {
			source = GetComponent<AudioSource> ();
		}
		// Unlike PlayAudio, a new loop always replaces whatever is playing.
		source.Stop ();
		ac = audio;
		source.loop = true;
		source.clip = ac;
		source.Play ();
	}
}
