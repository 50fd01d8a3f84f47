using UnityEngine;

public class CFlowDeathEffect : MonoBehaviour
{
    ParticleSystem ps;
    // Use this for initialization
    void Start()
    {
        ps = transform.GetComponent<ParticleSystem>();
    }


    // Update is called once per frame
    void Update()
    {
        // Not particleCount == 0: that holds too before the first emission and during a start delay.
        if (ps != null && !ps.IsAlive())
        {
            Destroy(gameObject);
        }
    }
}
