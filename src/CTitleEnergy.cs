/*
 * Flies one energy particle from where it was activated to the object named TitleEnergy and counts
 * it on that object's CTitleGauge. Start picks random tangent vectors and a flight time between
 * the two serialized limits. Nothing moves until OnActive stores the start position and detaches
 * the particle from its parent. Once now reaches maxtime, the gauge is counted up and the particle
 * is destroyed.
 */
using UnityEngine;

public class CTitleEnergy : MonoBehaviour {

    private Vector3 targetpos;
    private Vector3 startpos;
    private Vector3 startpow;
    private Vector3 endpow;
    [SerializeField]
    private float maxtime_max;
    [SerializeField]
    private float maxtime_min;
    private float maxtime;
    private float now;
    private bool isAcitive;

    /// <summary>
    /// Static, so every particle shares one reference, reassigned by each particle's Start.
    /// </summary>
    private static CTitleGauge gauge;
    
	void Start () {
        targetpos = GameObject.Find("TitleEnergy").transform.position;
        gauge = GameObject.Find("TitleEnergy").GetComponent<CTitleGauge>();
        startpow = new Vector3(Random.Range(-5.0f, 5.0f), Random.Range(0.0f, 2.0f), Random.Range(-2.0f, 2.0f));
        endpow = new Vector3(Random.Range(-5.0f, 5.0f), Random.Range(0.0f, 2.0f), Random.Range(0.0f, 2.0f));
        maxtime = Random.Range(maxtime_max,maxtime_min);
    }
	
	void Update () {
        if (isAcitive)
        {
            Vector3 position;
            float t = now / maxtime;
            float ft = 1.0f - t;
        
            if (now < maxtime)
            {
                // The four weights are the cubic Hermite basis, giving startpos at t 0 and
                // targetpos at t 1. At t 0.5 they are 0.5, 0.5, 0.125 and 0.125, so the tangents
                // bend the path mid-flight.
                position.x = (ft * ft * (2 * t + 1)) * startpos.x + (t * t * (3 - 2 * t)) * targetpos.x +
                  (ft * ft * t) * startpow.x + (ft * t * t) * endpow.x;
                position.y = (ft * ft * (2 * t + 1)) * startpos.y + (t * t * (3 - 2 * t)) * targetpos.y +
                         (ft * ft * t) * startpow.y + (ft * t * t) * endpow.y;
                position.z = (ft * ft * (2 * t + 1)) * startpos.z + (t * t * (3 - 2 * t)) * targetpos.z +
                         (ft * ft * t) * startpow.z + (ft * t * t) * endpow.z;
                transform.position = position;
            }
            else
            {
                gauge.Countup();
                Destroy(gameObject);
            }
            now += TimeExt.SafeDeltaTime(Time.deltaTime);
        }
	}

    public void OnActive()
    {
        isAcitive = true;
        startpos = transform.position;
        transform.parent = null;
    }
}
