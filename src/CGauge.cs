/*
 * Drives the energy bar from a static counter that other code raises through AddCnt. The bar is
 * full at three times the clear target. Once full, it waits enddelay, windelay and winwait in real
 * time and then requests the result scene every frame.
 */
using UnityEngine;

public class CGauge : MonoBehaviour {

	private RectTransform barsize;
	private CGameManager gm;
	private float MaxSize;
	private GameObject glass;
	[SerializeField]
	[Header("ちょっと下に下る距離")]
	private float enddelay;
	[SerializeField]
	[Header("ちょっと下に下る距離")]
	private float winlong;
	[SerializeField]
	[Header("ちょっと下に下る時間")]
	private float windelay;
	[SerializeField]
	[Header("ちょっと下に下った後の待ち時間")]
	private float winwait;
	private Vector3 glasscentpos;
	private Vector3 centpos;
	private float endtime;
	private bool m_winwinflag;
	private bool m_winwinendflag;
	public bool m_GoResultflag;

	/// <summary>
	/// Shared by every gauge and reset in Start, so counts from a previous stage do not carry over.
	/// </summary>
	static int m_gaugecnt = 0;
	// Use this for initialization
	void Start () {
		barsize = GetComponent<RectTransform> ();
		gm = CGameManager.Instance ();
		MaxSize = transform.localScale.y;
		centpos = this.transform.position;
		glass = GameObject.Find ("Tank");
		glasscentpos = glass.transform.position;
		m_gaugecnt = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(gm == null)gm = CGameManager.Instance ();

		float fill;
		if (gm.m_ClearGet <= 10) {
			// Targets below 10 scale the count down. Example: target 5 and count 6 give fill 3, so
			// the bar reaches 3/15 of MaxSize.
			fill = m_gaugecnt * (gm.m_ClearGet / 10f);
		}else{
			fill = m_gaugecnt;
		}
		// Uses real time, so the timing still runs while timeScale is 0.
		if (m_gaugecnt >= gm.m_ClearGet * 3 && m_winwinflag == false) {
			endtime = Time.realtimeSinceStartup + enddelay;
			m_winwinflag = true;
			SoundManager.Instance.PlaySE(AUDIO_LIST.SE_RESULT);

		}
		if(m_winwinflag == true && m_winwinendflag == false){
			if(endtime < Time.realtimeSinceStartup){
				Vector3 loweredBarPos = new Vector3 (centpos.x,centpos.y,centpos.z);
				loweredBarPos.z += winlong;
				Vector3 loweredGlassPos = new Vector3 (glasscentpos.x,glasscentpos.y,glasscentpos.z);
				loweredGlassPos.z += winlong;
				// End flag is set after enddelay plus windelay, and the clock restarts for
				// winwait.
				if(Time.realtimeSinceStartup >= endtime + windelay){
					m_winwinendflag = true;
					endtime = Time.realtimeSinceStartup;
				}
			}
		}
		if (m_winwinendflag == true) {
			if (Time.realtimeSinceStartup >= endtime + winwait) {
				m_GoResultflag = true;
			}
		}
		if (m_GoResultflag) {
			CGameManager.Instance().GoResult();
		}
		// Moves 10% of the remaining gap each frame for a smoothed fill. Position shifts by the
		// unfilled fraction so the bar shrinks from one side.
		barsize.localScale = Vector3.Lerp (barsize.localScale, new Vector3 (barsize.localScale.x, MaxSize * (fill / (gm.m_ClearGet*3)), barsize.localScale.z), 0.1f);
		this.transform.position = Vector3.Lerp(transform.position,new Vector3(centpos.x + MaxSize *(1- fill / (gm.m_ClearGet*3)),transform.position.y,transform.position.z),0.1f);
	}

	public static void AddCnt ()
	{
		m_gaugecnt++;
	}

}
