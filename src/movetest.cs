using UnityEngine;

public class movetest : MonoBehaviour
{
    [Header("一秒間に回転する速度")]
    [SerializeField] private float spinAngle = 1.0f;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Turns about z by spinAngle degrees per second of game time.
        transform.eulerAngles += new Vector3(0, 0, spinAngle * TimeExt.SafeDeltaTime(Time.deltaTime));

    }
}
