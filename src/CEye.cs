/*
 * Controls one eye's depth scale and its colours. Open and close calls made before a nonzero local
 * scale has been captured are queued and replayed later from Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class CEye : MonoBehaviour {

	private Vector3 size;
	//今のステータスのゲームオブジェクトmaterialに追加
	[SerializeField]
	private Color col;
	private Renderer m_renderer;
	private bool getsizeflag=false;
	//遅延した時にキューを溜め込んで実行する
	private List<EEYEOPE> m_op = new List<EEYEOPE>();

	public enum EEYEOPE{
		OPEN,
		CLOSE,
	}

	// Use this for initialization
	void Start () {
		m_renderer = GetComponent<Renderer> ();
		m_renderer.material.EnableKeyword ("_EMISSION");

		if (m_renderer != null) {
			// col is overwritten with the material's starting colour, replacing the inspector
			// value, and LightOnEye later uses it as the emission colour.
			col = m_renderer.material.color;
		}
	}

	void Update () {
		if (!getsizeflag) {
			size = this.transform.localScale;
			if (size != Vector3.zero) {
				getsizeflag = true;
			}

		}
		if (m_renderer == null) {
			m_renderer = GetComponent<Renderer> ();
			m_renderer.material.EnableKeyword ("_EMISSION");
		}
		// One queued call runs per frame, oldest first. If the size is still unknown, the call
		// just re-queues itself before the front entry is removed.
		if (m_op.Count != 0) {
			switch (m_op [0]) {
			case EEYEOPE.OPEN:
				OpenEye ();
				break;
			case EEYEOPE.CLOSE:
				CloseEye ();
				break;
			default:
				break;
			}
			m_op.Remove (m_op [0]);
		}
	}

	//目を閉じる
	public void CloseEye(){
		//サイズが取れていれば、縮小する
		if(getsizeflag){
			Vector3 closedSize = new Vector3 (size.x, size.y, size.z);
			// Only depth is squashed to 20% while x and y keep the captured size; for example, z
			// 1.0 becomes 0.2.
			closedSize.z = size.z * 0.2f;
			this.transform.localScale = closedSize;
		}else{//サイズが取れていなければ、キューを追加
			m_op.Add(EEYEOPE.CLOSE);
		}

	}
	//目を見開く
	public void OpenEye(){
		//サイズが取れていれば、ゲームスタートの大きさにする
		if(getsizeflag){
			this.transform.localScale = size;
		}else{//サイズが取れていなければ、キューを追加
			m_op.Add(EEYEOPE.OPEN);
		}
	}

	//発光させる
	public void LightOnEye(){
		if (m_renderer != null) {
			m_renderer.material.SetColor ("_Color", new Color (0f, 0f, 0f));
			m_renderer.material.SetColor ("_EmissionColor", col);
		}
	}

	//色を白
	public void LightOffEye(){
		if (m_renderer != null) {
			m_renderer.material.SetColor ("_Color", new Color (1f, 1f, 1f));
		}
	}

}
