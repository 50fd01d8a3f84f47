/*
 * Destroys its own object once the CRightMan on the "black" object reports isMabatakiEndflag,
 * checked each frame.
 */
using System;
using UnityEngine;

public class CBaiyouki : MonoBehaviour
{
	private CRightMan man;

	private void Start()
	{
		this.man = GameObject.Find("black").GetComponent<CRightMan>();
	}

	private void Update()
	{
		if (this.man.isMabatakiEndflag)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
