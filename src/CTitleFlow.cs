/*
 * Moves this object round a rectangle anchored at its start position, and doubles the speed m_sp
 * once on the first Start-button press. It travels left until x drops below m_defpos.x - m_Xrange,
 * up until y passes m_defpos.y + m_Yrange, right until x passes m_defpos.x and down until y drops
 * below m_defpos.y, then repeats. m_dir is public and read by CTitleEnergyObj to follow the turns.
 */
using UnityEngine;

public class CTitleFlow : MonoBehaviour {
    private Vector3 m_defpos;
    [SerializeField]
    private float m_Xrange = 1.0f;
    [SerializeField]
    private float m_Yrange = 1.0f;
    [SerializeField]
    private float m_sp;
    public EDirect m_dir = EDirect.Left;
    private bool isksk;

	// Use this for initialization
	void Start () {
        m_defpos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {

        if (!isksk &&CPadManeger.GetTrigger(PadButton.Start))
        {
            m_sp *= 2;
            isksk = true;
        }
        //flow
        switch (m_dir)
        {
            case EDirect.Left:
                transform.position = new Vector3(transform.position.x - (m_sp * TimeExt.SafeDeltaTime(Time.deltaTime)), transform.position.y, transform.position.z);
                // Each turn compares against the fixed start position, so an overshoot of up to
                // one frame's step is kept but never adds up across laps. With m_Xrange 1 and a
                // start x of 0, the turn happens once x is below -1.
                if(m_defpos.x - m_Xrange > transform.position.x)
                {
                    m_dir = EDirect.Top;
                    transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
                }
                break;
            case EDirect.Right:
                transform.position = new Vector3(transform.position.x + (m_sp * TimeExt.SafeDeltaTime(Time.deltaTime)), transform.position.y, transform.position.z);
                if (m_defpos.x < transform.position.x)
                {
                    m_dir = EDirect.Bottom;
                    transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
                }
                break;
            case EDirect.Top:
                transform.position = new Vector3(transform.position.x, transform.position.y + (m_sp * TimeExt.SafeDeltaTime(Time.deltaTime)), transform.position.z);
                if (m_defpos.y + m_Yrange < transform.position.y)
                {
                    m_dir = EDirect.Right;
                    transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                }
                break;
            case EDirect.Bottom:
                transform.position = new Vector3(transform.position.x, transform.position.y - (m_sp * TimeExt.SafeDeltaTime(Time.deltaTime)), transform.position.z);
                if (m_defpos.y > transform.position.y)
                {
                    m_dir = EDirect.Left;
                    transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                }
                break;
        }
        // The spin of 200 degrees per second about Z is added after the turn check, so a turn
        // resets the Z angle to 90 or 0 and the spin carries on from there.
        transform.eulerAngles += new Vector3(0, 0, 200 * TimeExt.SafeDeltaTime(Time.deltaTime));
    }
}
