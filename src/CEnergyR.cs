using System;
using UnityEngine;

/// <summary>
/// Right counterpart of CEnergyL that shifts left instead.
/// </summary>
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
		// Integer division: DownFr below 60 gives 0 and an infinite rate.
		this.Down = (float)(this.DownFr / 60);
		this.Size = base.transform.localScale;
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
		// Destroys the bar as soon as y is zero or above, which a positive starting scale already
		// is.
		if (this.Size.y >= 0f)
		{
			this.isChargeFlag = true;
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
