/*
 * Keeps a lazily created, persistent sound singleton with four fixed SE channels and one BGM
 * channel, each an AudioCliper child. It also caches clips per ID, loading each from Resources on
 * first use. PlaySE either sends a clip to a chosen channel, which drops it while busy, or spawns
 * a temporary AudioCoroutine object that plays it once and destroys itself after the clip's
 * length. PlayBGM replaces the looping track.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {
	//音を鳴らしすぎないように制限
	const int MAX_CORUTINE = 100;

	const int SE_CHANNEL = 4;

	private static SoundManager mInstance;
	private SoundManager() {

	}
	static GameObject go = null;
	static GameObject BGMChannel = null;

	static GameObject SEChannel1 = null;
	static GameObject SEChannel2 = null;
	static GameObject SEChannel3 = null;
	static GameObject SEChannel4 = null;

	class AudioClipInfo {
		public int id;
		public AudioClip clip;
		public AudioClipInfo(int id ) {
			this.id = id;
		}
	}
	static List<AudioClipInfo> audioClips = new List<AudioClipInfo> ();
	public static SoundManager Instance {
		get {
			if( mInstance == null) {
				go = new GameObject ("SoundManager");
				DontDestroyOnLoad (go);
				mInstance = go.AddComponent<SoundManager> ();
				SEChannel1 = new GameObject ("SeChannnel 01");
				SEChannel2 = new GameObject ("SeChannnel 02");
				SEChannel3 = new GameObject ("SeChannnel 03");
				SEChannel4 = new GameObject ("SeChannnel 04");
				SEChannel1.AddComponent<AudioSource> ();
				SEChannel1.AddComponent<AudioCliper> ();
				SEChannel1.transform.parent = go.transform;
				SEChannel2.AddComponent<AudioSource> ();
				SEChannel2.AddComponent<AudioCliper> ();
				SEChannel2.transform.parent = go.transform;
				SEChannel3.AddComponent<AudioSource> ();
				SEChannel3.AddComponent<AudioCliper> ();
				SEChannel3.transform.parent = go.transform;
				SEChannel4.AddComponent<AudioSource> ();
				SEChannel4.AddComponent<AudioCliper> ();
				SEChannel4.transform.parent = go.transform;
				BGMChannel = new GameObject ("BGMChannel");
				BGMChannel.AddComponent<AudioSource> ();
				BGMChannel.AddComponent<AudioCliper> ();
				BGMChannel.transform.parent = go.transform;
				//読み込める音源に制限をかけてる。
				for (int i = 0; i < (int)AUDIO_LIST.AUDIO_END; i++) {
					audioClips.Add( new AudioClipInfo(i));
				}
			}
			return mInstance;
		}
	}

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
	//SE鳴らす処理
	public void PlaySE(AUDIO_LIST audionum,SE_PLAY_MODE mode = SE_PLAY_MODE.CHANNEL_NONE)
	{
		//ロードされてないやつはロードする
		AudioClipInfo info = audioClips[(int)audionum];
		if (info.clip == null) {
			// The clip is stored in its slot, so later plays skip Resources.Load.
			info.clip = (AudioClip)Resources.Load (AUDIO_LISTExt.GetFilePass(audionum));
		}

		//読み込めなかったら鳴らさない
		if (info.clip == null) {

			return;
		}
		//音鳴らす
		switch(mode){
		case SE_PLAY_MODE.CHANNEL_01:
			SEChannel1.GetComponent<AudioCliper>().PlayAudio(info.clip);
			break;
		case SE_PLAY_MODE.CHANNEL_02:
			SEChannel2.GetComponent<AudioCliper>().PlayAudio(info.clip);
			break;
		case SE_PLAY_MODE.CHANNEL_03:
			SEChannel3.GetComponent<AudioCliper>().PlayAudio(info.clip);
			break;
		case SE_PLAY_MODE.CHANNEL_04:
			SEChannel4.GetComponent<AudioCliper>().PlayAudio(info.clip);
			break;
		case SE_PLAY_MODE.CHANNEL_NONE:

			//SEを重ねて鳴らす。
			if (transform.childCount < MAX_CORUTINE) {
				
				GameObject oneShot = new GameObject ("SE Coroutine");
				oneShot.AddComponent<AudioSource> ();
				oneShot.AddComponent<AudioCoroutine> ();
				oneShot.transform.parent = go.transform;
				// AudioCoroutine destroys its object after the clip's length, which frees a slot.
				oneShot.GetComponent<AudioCoroutine>().PlayAudio(info.clip);

				
			}
			break;
		}




	}
	//BGM再生
	public void PlayBGM(AUDIO_LIST audionum)
	{
		AudioClipInfo info = audioClips[(int)audionum];
		//ロードされてないやつはロードする
		if (info.clip == null) {
			// Unlike PlaySE, a failed load is passed on as a null clip, which still stops the
			// current BGM.
			info.clip = (AudioClip)Resources.Load (AUDIO_LISTExt.GetFilePass(audionum));
		}
		//BGMっぽいので
		BGMChannel.GetComponent<AudioCliper>().PlayAudioLoop(info.clip);

	}
}
