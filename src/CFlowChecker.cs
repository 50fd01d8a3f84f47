using UnityEngine;

public class CFlowChecker : MonoBehaviour
{

    GameObject m_flow;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // The lookup repeats every frame until the flow marker exists; Stage, Flows and FlowTip
        // must keep these names.
        if (m_flow == null)
        {
            m_flow = GameObject.Find("Stage/Flows/FlowTip");
        }
        else
        {
            // Follows the marker 1 unit up and 0.5 forward.
            transform.position = new Vector3(m_flow.transform.position.x, m_flow.transform.position.y+1f,m_flow.transform.position.z+0.5f);
        }
	}
}
