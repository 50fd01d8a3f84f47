using UnityEngine;

/// <summary>
/// Moves in from movey lower and moveangle rotated to its placed pose over movetime seconds of real
/// time.
/// </summary>
public class CClearMark : MonoBehaviour
{
	private Vector3 Endpos;

	private Vector3 Endangle;

	private Vector3 Startpos;

	private Vector3 Startangle;

	[SerializeField]
	private float movey;

	[SerializeField]
	private float moveangle;

	[SerializeField]
	private float movetime;

	[SerializeField]
	private bool startflag;

	private float starttime;

	private void Start()
	{
		this.Endpos = base.transform.position;
		this.Endangle = base.transform.rotation.eulerAngles;
		base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y - this.movey, base.transform.position.z);
		base.transform.rotation = Quaternion.Euler(base.transform.rotation.eulerAngles.x, base.transform.rotation.eulerAngles.y, base.transform.rotation.eulerAngles.z - this.moveangle);
		this.Startpos = base.transform.position;
		// Taken from Endangle, not read back (that gives 0..360), so the lerp turns the short moveangle.
		this.Startangle = new Vector3(this.Endangle.x, this.Endangle.y, this.Endangle.z - this.moveangle);
		// Real time is used, so the motion is unaffected by time scale. MoveStart restarts the clock.
		this.starttime = Time.realtimeSinceStartup;
		SoundManager.Instance.PlayBGM(AUDIO_LIST.BGM_RESULT);
	}

	private void Update()
	{
		if (this.startflag)
		{
			// Lerp clamps, so the mark holds at the end pose after movetime.
			base.transform.position = Vector3.Lerp(this.Startpos, this.Endpos, (Time.realtimeSinceStartup - this.starttime) / this.movetime);
			base.transform.rotation = Quaternion.Euler(Vector3.Lerp(this.Startangle, this.Endangle, (Time.realtimeSinceStartup - this.starttime) / this.movetime));
		}
	}

	public void MoveStart()
	{
		this.startflag = true;
		this.starttime = Time.realtimeSinceStartup;
	}
}
