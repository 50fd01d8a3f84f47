/*
 * Moves the object's local position each frame through CMath.Hermitian between points a and b,
 * using CMath.Cubic to shape the progress value. After each leg it swaps which point is passed
 * first and redraws both random vectors, so every trip follows a different curve.
 */
using UnityEngine;

public class CCursoAnimetion : MonoBehaviour {

	//ランダムで動く範囲。
	[SerializeField]
	[Header("ランド幅")]
	private Vector3 randPowerMax;
	[SerializeField]
	[Header("ランド幅")]
	private Vector3 randPowerMin;
	[SerializeField]
	[Header("A点")]
	private Vector3 a;
	[Header("B点")]
	[SerializeField]
	private Vector3 b;

	[Header("タイム")]
	[SerializeField]
	private int m_maxtime = 30;
	private int m_timer;
	private bool goAPoint = false;

	private Vector3 aVec;
	private Vector3 bVec;

	// Use this for initialization
	void Start () {
		aVec = RandVector ();
		bVec = RandVector ();

	}
	
	// Update is called once per frame
	void Update () {
		if(goAPoint){
		//エルミートスプライン
		this.transform.localPosition = CMath.Hermitian (a, aVec, b, bVec,CMath.Cubic((float)m_timer/m_maxtime));
		}else{
		this.transform.localPosition = CMath.Hermitian (b, bVec, a, aVec, CMath.Cubic((float)m_timer/m_maxtime));
		}

		// The timer runs from 0 to m_maxtime inclusive, so the progress value reaches exactly 1
		// before the reset; for example, m_maxtime 30 gives 31 frames per leg.
		if (m_timer < m_maxtime) {
			m_timer++;
		} else {
			m_timer = 0;
			aVec = RandVector();
			bVec = RandVector();
			// Flips the direction.
			goAPoint = !goAPoint;
		}
		
	}

	//ランダムにとってくる
	private Vector3 RandVector(){
		Vector3 result;
		// Each axis is drawn on its own, between the min and max inspector values.
		result.x = Random.Range (randPowerMin.x, randPowerMax.x);
		result.y = Random.Range (randPowerMin.y, randPowerMax.y);
		result.z = Random.Range (randPowerMin.z, randPowerMax.z);
		return result;
	}
}
