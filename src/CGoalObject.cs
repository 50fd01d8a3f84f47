/*
 * Sets up its rings at start, giving each the same rise height and period, with starting frames
 * spread evenly across the period.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CGoalObject : MonoBehaviour
{
	[SerializeField, Header("リスト")]
	private List<CBoxNeonCircle> m_circles;

	[SerializeField, Header("どれくらいあがるか")]
	private float m_yPos = 1f;

	[SerializeField, Header("何秒で上がるか")]
	private int m_time = 30;

	private void Start()
	{
		for (int i = 0; i < this.m_circles.Count; i++)
		{
			// E.g. 4 rings and m_time 30 start at frames 0, 7, 15 and 22.
			this.m_circles[i].Set(0f, this.m_yPos, this.m_time, (int)(this.m_time * ((float)i / this.m_circles.Count)));
		}
	}

	private void Update()
	{
	}
}
