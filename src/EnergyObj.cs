/*
 * Flies an object from its on-screen spot, moved into the UI camera's space, to the position of
 * the "Energy" object along a curve over a random duration, then plays a sound, adds to CGauge and
 * destroys itself.
 */
using UnityEngine;

public class EnergyObj : MonoBehaviour
{
    Vector3 targetpos;
    private Vector3 startpos;
    private Vector3 startpow;
    private Vector3 endpow;

    [SerializeField]
    private float maxtime_min;
    [SerializeField]
    private float maxtime_max = 1.0f;
    private float maxtime;

    private float now;

    /// <summary>
    /// Shared by all instances and looked up once, by the first instance to start.
    /// </summary>
    static Camera gamecamera;
    static Camera uicamera = null;

    void Start()
    {
        targetpos = GameObject.Find("Energy").transform.position;
        startpow = new Vector3(Random.Range(-5f, 5f), Random.Range(0, 2f), Random.Range(-20f, 20f));
        endpow = new Vector3(Random.Range(-5f, 5f), Random.Range(0, 5f), Random.Range(0, 20f));
        maxtime = Random.Range(maxtime_max, maxtime_min);

        if (uicamera == null)
        {
            uicamera = GameObject.Find("GameManager").transform.FindChild("UICamera").GetComponent<Camera>();
        }
        if (gamecamera == null)
        {
            gamecamera = GameObject.Find("MainCamera").transform.GetComponent<Camera>();
        }

        Vector3 screenPos = gamecamera.WorldToScreenPoint(transform.position);
        // The point keeps its screen position, and its depth from the game camera is reused as the
        // distance in front of the UI camera.
        startpos = transform.position = uicamera.ScreenToWorldPoint(screenPos);
    }

    void Update()
    {
        Vector3 pos;
        float t = now / maxtime;
        float invt = 1f - t;

        if (now < maxtime)
        {
            // Hermite blend: the weights (1-t)²(1+2t) and t²(3-2t) carry startpos to targetpos,
            // while the startpow and endpow terms are zero at both ends; at t = 0.5 the four
            // weights are 0.5, 0.5, 0.125 and 0.125.
            pos.x =
                invt * invt * (2.0f * t + 1.0f) * startpos.x +
                t * t * (3.0f - 2.0f * t) * targetpos.x +
                invt * invt * t * startpow.x +
                invt * t * t * endpow.x;
            pos.y =
                invt * invt * (2.0f * t + 1.0f) * startpos.y +
                t * t * (3.0f - 2.0f * t) * targetpos.y +
                invt * invt * t * startpow.y +
                invt * t * t * endpow.y;
            pos.z =
                invt * invt * (2.0f * t + 1.0f) * startpos.z +
                t * t * (3.0f - 2.0f * t) * targetpos.z +
                invt * invt * t * startpow.z +
                invt * t * t * endpow.z;
            transform.position = pos;
        }
        else
        {
            SoundManager.Instance.PlaySE(AUDIO_LIST.SE_MOVE_ENERGY, SE_PLAY_MODE.CHANNEL_NONE);
            CGauge.AddCnt();
            Destroy(gameObject);
        }
        // Time is added after the move, so the first frame sits exactly at startpos.
        now += TimeExt.SafeDeltaTime(Time.deltaTime);
    }
}
