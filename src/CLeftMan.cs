/*
 * While the BackEnergyL capsule reports a charge, the eyes glow and alternate between open for
 * MabatakiDelay seconds and closed for MabatakiTime seconds until the blink count passes
 * MabatakiMax. After that the eyes stay open, the rotation is set once to 180 degrees about y, and
 * the Animator's isstart is set. Without a charge, each eye's _Color is set to white.
 */
using UnityEngine;

public class CLeftMan : MonoBehaviour {

	private CBackEnergy MyCapsule;
	public float MabatakiStartTime;
	public float MabatakiTime;
	public float MabatakiDelay;
	public int MabatakiMax;
	public int RandomMabataki;
	private bool MabatakiInit = false;
	private bool MabatakiNow = false;
	private float MabatakiStart;
	private int MabatakiCount = 0;
	public bool isMabatakiEndflag = false;
	private bool turn = false;
	[SerializeField]
	private CEye[] Eye = new CEye[2];


	// Use this for initialization
	void Start () {
		MyCapsule = GameObject.Find ("BackEnergyL").GetComponent<CBackEnergy> ();
	}
	// Update is called once per frame
	void Update () {
		//エネルギーが溜まったら。
		if (MyCapsule.isChargeFlag) {
			//白くする。
			for (int i = 0; i < 2; i++) {
				Eye [i].LightOnEye ();
			}
			//瞬きとかけた時の処理。
			if (!MabatakiInit) {
				// The first open phase is lengthened by MabatakiStartTime; for example, a start
				// time of 1 and a delay of 2 give 3 seconds before the first blink.
				MabatakiStart = Time.realtimeSinceStartup + MabatakiStartTime;
				MabatakiInit = true;
			}
			//目が開ききってる時。

			if (!MabatakiNow && MabatakiCount <= MabatakiMax) {
				for (int i = 0; i < 2; i++) {
					Eye [i].OpenEye ();
				}
				//目が開いた後、のびのびさせている時間。
				if (Time.realtimeSinceStartup - MabatakiStart >= MabatakiDelay) {
					MabatakiNow = true;
					MabatakiStart = Time.realtimeSinceStartup;
					MabatakiCount++;
				}

		} else if (MabatakiCount <= MabatakiMax) {
			for (int i = 0; i < 2; i++) {
				Eye [i].CloseEye ();
			}
			if (Time.realtimeSinceStartup - MabatakiStart >= MabatakiTime) {
					MabatakiNow = false;
					MabatakiStart = Time.realtimeSinceStartup;
				}
			} else {
			//目を開かせてあげましょう！
				for (int i = 0; i < 2; i++) {
					Eye [i].OpenEye ();
				}
				isMabatakiEndflag = true;
				if (!turn) {
					this.transform.rotation = Quaternion.Euler (0f, 180f, 0f);
					turn = true;
				}
			}
			} else {
			for (int i = 0; i < 2; i++) {
				Eye [i].LightOffEye ();
			}
		}
		if (isMabatakiEndflag) {
			transform.GetComponent<Animator> ().SetBool ("isstart", true);
			// Random.Range over ints excludes the upper bound, so each frame has a
			// 1-in-RandomMabataki chance of restarting the blinks. The end flag stays set here.
			if (Random.Range (0, RandomMabataki) == 0) {
				MabatakiCount = 0;
				MabatakiInit = false;
				MabatakiNow = false;
			}
		}

	}

}
