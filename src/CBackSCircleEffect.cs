/*
 * Spawns m_num copies of m_circle at random offsets inside the m_min to m_max box around this
 * object, parenting each to it, in a loop that waits sec seconds between rounds.
 */
using UnityEngine;
using System.Collections;

public class CBackSCircleEffect : MonoBehaviour
{
    [SerializeField]
    [Header("サークル")]
    private GameObject m_circle;
    [SerializeField]
    [Header("生成位置範囲")]
    private Vector3 m_min;
    [SerializeField]
    [Header("生成位置範囲")]
    private Vector3 m_max;
    [SerializeField]
    [Header("msで何個生成されるか")]
    private int m_num = 1;
    // Use this for initialization
    void Start()
    {
        // With a 0 second wait the loop still yields, so it spawns one round per frame.
        StartCoroutine("CreateParticle", 0f);
    }

    private IEnumerator CreateParticle(float sec)
    {
        while (true)
        {
            yield return new WaitForSeconds(sec);
            for (int i = 0; i < m_num; i++)
            {
                Vector3 pos = transform.position + new Vector3(Random.Range(m_min.x, m_max.x), Random.Range(m_min.y, m_max.y), Random.Range(m_min.z, m_max.z));
                var circle = (GameObject)GameObject.Instantiate(m_circle);
                circle.transform.position = pos;
                circle.name = "particle";
                circle.transform.parent = transform;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
