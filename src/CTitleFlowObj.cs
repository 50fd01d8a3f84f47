/*
 * Spins this object at 550 degrees per second once Move is set, by adding to the Euler Y angle
 * when vertical and by turning about its own X axis when horizontal. RotateTate and RotateYoko
 * reset the rotation to identity and choose the axis.
 */
using UnityEngine;

public class CTitleFlowObj : MonoBehaviour {
    public bool Move;
    private bool isTate;
	void Start () {
	}
	void Update () {
	    if(Move)
        {
            if(isTate)
            {
                transform.eulerAngles += new Vector3(0, 550.0f * TimeExt.SafeDeltaTime(Time.deltaTime), 0);
            }
            else
            {
                transform.Rotate(new Vector3(1,0,0), 550.0f * TimeExt.SafeDeltaTime(Time.deltaTime));
            }
        }
	}

    public void RotateYoko()
    {
        transform.rotation = Quaternion.Euler(0,0,0);
        isTate = false;
    }

    public void RotateTate()
    {
        transform.rotation = Quaternion.Euler(0, 0, 0);
        isTate = true;
    }
}
