using UnityEngine;

/// <summary>
/// アタッチされたオブジェクトを<br>
/// 指定した秒数で破棄する
/// </summary>
public class CTimeOnDestroy : MonoBehaviour {

	/// <summary>
	/// Seconds of scaled time after Start; destroyed on the first frame the elapsed time strictly
	/// exceeds it.
	/// </summary>
	public float m_endTime;
	private float m_enterStatTime;	//開始時間

	// Use this for initialization
	void Start () {
		m_enterStatTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {

		//指定した秒数を経過したら
		if (m_endTime < Time.time - m_enterStatTime) {
			
			//ゲームオブジェクトを削除
			GameObject.Destroy(gameObject);
		}
	}
}
