using System;
using UnityEngine;

/// <summary>
/// Left energy bar that shrinks on y and shifts right, then is destroyed.
/// </summary>
public class CEnergyL : MonoBehaviour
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
			base.transform.AddX(this.Size_Down.y * Time.deltaTime.SafeDeltaTime());
		}
		// The destroy check is y at or above zero, so a positive starting scale destroys the bar
		// on the first frame.
		if (this.Size.y >= 0f)
		{
			this.isChargeFlag = true;
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
