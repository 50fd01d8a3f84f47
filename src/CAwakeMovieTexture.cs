using UnityEngine;

/// <summary>
/// 外部からの操作なしにムービーテクスチャを再生開始する
/// </summary>
public class CAwakeMovieTexture : MonoBehaviour {

	private Renderer m_render = null;
	private MovieTexture m_movieTexture = null;
	[SerializeField] private bool m_isLoop = true;	//ループするかどうか

	void Start () {

		//レンダラーを取得
		m_render = GetComponent<Renderer>();

		//テクスチャを取得
		m_movieTexture = m_render.material.mainTexture as MovieTexture;

		if (m_movieTexture) {
			m_movieTexture.loop = m_isLoop;
			m_movieTexture.Play ();
		} else {
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// ムービーの再生
	/// </summary>
	public void Play()
	{
		// Does nothing if the main texture is not a MovieTexture or Start has not run yet.
		if (m_movieTexture) {
			m_movieTexture.Play();
		}
	}

	/// <summary>
	/// ムービーの停止
	/// </summary>
	public void Stop()
	{
		if (m_movieTexture) {
			m_movieTexture.Stop();
		}
	}
}
