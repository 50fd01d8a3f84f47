/*
 * Orbits and moves a CGameCamera on a frame-counted schedule. Each frame both counters advance.
 * The angle grows by m_rotPower once every m_rotTime + 1 frames (31 with the default 30) and never
 * wraps, and the distance steps through the yPos table the same way. yPos must hold at least one
 * value.
 */
using System.Collections.Generic;
using UnityEngine;

public class CStageSelectStageCamera : MonoBehaviour {
	//今何度か
	private float m_angle;
	//Yposのリスト
	[SerializeField]
	[Header("Yposのテーブル")]
	private List<float> yPos;
	//Yposのリストのインデックス
	private int nowYIndex;
	[SerializeField]
	[Header("カメラプレファブ")]
	private CGameCamera m_camera = new CGameCamera();
	[SerializeField]
	[Header("何度回転させるか")]
	//回転の力
	private float m_rotPower = 20.0f;
	[Header("何フレに一回回転させるか")]
	[SerializeField]
	private int m_rotTime = 30;
	private int m_rotTimer;
	[Header("何フレに一回上下させるか")]
	[SerializeField]
	private int m_yPosTime = 30;
	private int m_yPosTimer;
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		//Yposを更新
		UpdateYPos();
		//角度を更新
		UpdateAngle();
		//カメラを適応
		m_camera.SetAngle(m_angle);
		//距離を適応
		m_camera.SetDistance(yPos[nowYIndex]);
	}
	//角度を更新する
	private void UpdateAngle() {
		if(m_rotTime > m_rotTimer) {
			m_rotTimer++;
		} else {
			m_rotTimer = 0;
			m_angle += m_rotPower;
		}
	}
	//Yposを更新する
	private void UpdateYPos() {
		if(m_yPosTime > m_yPosTimer) {
			m_yPosTimer++;
		} else {
			m_yPosTimer = 0;
			// The modulo wraps the index, so with three entries it runs 0, 1, 2, 0.
			nowYIndex = ++nowYIndex % yPos.Count;
		}
	}
}
