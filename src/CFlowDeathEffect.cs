using UnityEngine;

public class CFlowDeathEffect : MonoBehaviour
{
    ParticleSystem ps;
    // Particles show only once the system has run and any start delay is over, so a count of 0
    // ends the effect only after some have shown.
    bool m_isEmitted = false;
    // Use this for initialization
    void Start()
    {
        ps = transform.GetComponent<ParticleSystem>();
    }


    // Update is called once per frame
    void Update()
    {
        if (ps != null && ps.particleCount > 0)
        {
            m_isEmitted = true;
        }
        if (ps != null && m_isEmitted && ps.particleCount == 0)
        {
            Destroy(gameObject);
        }
    }
}
