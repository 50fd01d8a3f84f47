/*
 * Shows the clear target as a row of marks. The mask texture is tiled once per mark, with at least
 * 10 tiles. Below 10 marks, the DelGauge child is pushed back by one marksize for each mark
 * missing from 10.
 */
using UnityEngine;

public class CEnergyMark : MonoBehaviour {
		private Renderer mask;
		private GameObject delGaugeObj;
		[SerializeField]
		private float marksize = 54.5f;
		private bool initflag;
		private Vector3 cent;
	// Use this for initialization
	void Start () {
		mask = transform.FindChild("Mask").gameObject.GetComponent<Renderer>();
		delGaugeObj = transform.FindChild("DelGauge").gameObject;
		cent = delGaugeObj.transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		if(CGameManager.Instance().m_ClearGet <= 10){
			// With m_ClearGet 7, the gauge sits (10-7)*54.5 = 163.5 units toward negative x from
			// its starting local position. Scale stays at 10 tiles.
			delGaugeObj.transform.localPosition = new Vector3(cent.x - (10-CGameManager.Instance().m_ClearGet) * marksize,cent.y,cent.z);
			initflag = true;
			mask.material.mainTextureScale = new Vector2(10,1);
		}
		else{
			delGaugeObj.transform.localPosition = cent;
			mask.material.mainTextureScale = new Vector2(CGameManager.Instance().m_ClearGet,1);
		}
	}
}
