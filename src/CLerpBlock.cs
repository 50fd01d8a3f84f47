/*
 * Moves the object back and forth along a list of points. Each leg takes m_times frames, counted
 * per frame, not per second. The direction flips at either end of the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class CLerpBlock : MonoBehaviour {
	[SerializeField]
	private List<Vector3>	m_points;
	[SerializeField]
	private List<int>	m_times;
	private int timer;
	private int nowIndex;
	private  bool isAdd = true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Interpolation fraction runs from 0 to 1 as timer counts from 0 up to this leg's frame
		// count.
		transform.position = CMath.Lerp(m_points[nowIndex], m_points[GetNextIndex()], timer / (float)m_times[nowIndex]);
		UpdateTimer ();
		NextAddFlg ();

	}
	void UpdateTimer(){
		if(timer < m_times[nowIndex]){
			timer += 1;
		}else{
			timer = 0;
			nowIndex = GetNextIndex ();
		}
	}
	void NextAddFlg(){
		// Direction is updated after the index advances, so the next leg heads back from an end
		// point.
		if (nowIndex <= 0) {
			isAdd = true;
		}
		if (nowIndex >= m_points.Count - 1) {
			isAdd = false;
		}
	}
	int GetNextIndex(){
		if(isAdd){
			return nowIndex + 1;
		}else{
			return nowIndex - 1;
		}
	}
}
