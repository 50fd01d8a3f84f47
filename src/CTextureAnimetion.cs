/*
 * Plays a frame-counted texture animation on this object's GUITexture. Texture m_index stays for
 * time[m_index] + 1 frames, so time needs an entry for each texture. When isLoop is false the
 * index stops at the last texture and keeps showing it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CTextureAnimetion : MonoBehaviour {

	[Header("テクスチャ")]
	[SerializeField]
	private List<Texture2D> m_texture;
	[SerializeField]
	[Header("再生時間")]
	private List<int> time;
	private int m_index;
	private int m_timer;
	[SerializeField]
	[Header("ループするか")]
	private bool isLoop = true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		//次のインデックスへ移る
		UpdateIndex();
	}
	//テクスチャを次のインデックスへ移る
	private void UpdateIndex() {
		gameObject.GetComponent<GUITexture>().texture = m_texture[m_index];
		//次のインデックスへ行くフレーム数か
		if(time[m_index] > m_timer) {
			m_timer++;
		} else {
			m_timer = 0;
			m_index = GetNextIndex();
		}
	}

	//テクスチャを次のに変更する
	private int GetNextIndex() {
		//ループしないなら
		if (!isLoop) {
			if(m_texture.Count > m_index + 1) {
				//加算する
				++m_index;
			}
			return m_index;
		}  else {
			// With three textures the looping index runs 0, 1, 2, 0.
			return (m_index + 1) % m_texture.Count;
		}
	}
}
