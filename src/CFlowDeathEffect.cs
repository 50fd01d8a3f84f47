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
        if (ps != null && ps.particleCount == 0)
        {
            Destroy(gameObject);
        }
    }
}
