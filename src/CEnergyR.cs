/*
 * Shrinks its y scale to zero over DownFr frames, converted to seconds, while shifting toward
 * negative x by the same per-second rate, then destroys itself.
 */
using System;
using UnityEngine;

public class CEnergyR : MonoBehaviour
{
	private Vector3 Size;

	private Vector3 Size_Down;

	[SerializeField, Header("何フレームかけてエネルギー減らすか")]
	public int DownFr;

	public bool isChargeFlag;

	private float Down;

	private void Start()
	{
		// DownFr frames at 60 frames a second, in seconds.
		this.Down = this.DownFr / 60f;
		this.Size = base.transform.localScale;
		// Per-second shrink rate; e.g. DownFr 30 gives Down 0.5, so a y scale of 1 shrinks by 2 a
		// second.
		this.Size_Down = this.Size / this.Down;
	}

	private void Update()
	{
		if (!this.isChargeFlag)
		{
			this.Size.y -= this.Size_Down.y * Time.deltaTime.SafeDeltaTime();
			base.transform.localScale = this.Size;
			base.transform.AddX(-1f * this.Size_Down.y * Time.deltaTime.SafeDeltaTime());
		}
		// Destroyed once y has shrunk to zero.
		if (this.Size.y <= 0f)
		{
			this.isChargeFlag = true;
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
