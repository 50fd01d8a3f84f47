/*
 * Grows a back energy bar along its z axis over DownFr frames, then, once the CRightMan on "black"
 * reports isMabatakiEndflag, glows with fading emission and starts the CClearMark under "UI/Clear"
 * before destroying itself.
 */
using System;
using UnityEngine;

public class CBackEnergy : MonoBehaviour
{
	[SerializeField]
	private Vector3 MaxSize;

	private Vector3 Size_Up;

	[SerializeField]
	private Vector3 Size;

	public bool isChargeFlag;

	[Header("何フレームかけてエネルギー減らすか"), SerializeField]
	public int DownFr;

	[SerializeField, Header("溜まった後何秒光るか")]
	public float Lighting;

	private Color m_col;

	private float Down;

	private float timecount;

	/// <summary>
	/// Static, so every instance shares it, and each Start overwrites it.
	/// </summary>
	private static CClearMark mark;

	private CRightMan man;

	private Renderer m_renderer;

	private bool isLightflag;

	private void Start()
	{
		this.m_renderer = base.GetComponent<Renderer>();
		this.m_renderer.material.EnableKeyword("_EMISSION");
		this.m_col = this.m_renderer.material.color;
		// DownFr frames at 60 frames a second, in seconds.
		this.Down = this.DownFr / 60f;
		this.Size = (this.MaxSize = base.transform.localScale);
		// This is a per-second rate, negated, so Size.z runs from 0 down to -MaxSize.z over Down
		// seconds; e.g. DownFr 120 gives Down 2 and, with MaxSize.z 1, a rate of -0.5 a second.
		this.Size_Up = this.MaxSize / this.Down * -1f;
		base.transform.localScale = new Vector3(this.MaxSize.x, this.MaxSize.y, 0f);
		// Pulls the object back by four times its depth. Update moves it forward by the same total
		// as the scale grows.
		base.transform.AddZ(-this.MaxSize.z * 4f);
		this.Size.z = 0f;
		CBackEnergy.mark = GameObject.Find("UI").transform.FindChild("Clear").GetComponent<CClearMark>();
		this.man = GameObject.Find("black").GetComponent<CRightMan>();
	}

	private void Update()
	{
		if (!this.isChargeFlag)
		{
			this.Size.z += this.Size_Up.z * Time.deltaTime.SafeDeltaTime();
			base.transform.localScale = this.Size;
			base.transform.AddZ(this.Size_Up.z * -4f * Time.deltaTime.SafeDeltaTime());
		}
		if (this.Size.z <= -this.MaxSize.z)
		{
			this.isChargeFlag = true;
		}
		if (this.man.isMabatakiEndflag && !this.isLightflag)
		{
			this.isLightflag = true;
		}
		// Runs whether or not charging has finished. Emission fades linearly with the time left,
		// and the object ends once a colour at twice m_col sums to 1.2 or less; for white m_col
		// that happens with 0.2 seconds left.
		if (this.isLightflag && this.timecount <= this.Lighting)
		{
			this.m_renderer.material.SetColor("_EmissionColor", this.m_col * 100f * (this.Lighting - this.timecount));
			this.timecount += Time.deltaTime.SafeDeltaTime();
			Color col = this.m_col * 2f * (this.Lighting - this.timecount);
			base.transform.SetY(0f);
			if (col.r + col.g + col.b <= 1.2)
			{
				CBackEnergy.mark.MoveStart();
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}
}
