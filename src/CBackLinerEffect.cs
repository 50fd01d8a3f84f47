/*
 * Moves this object endlessly along a chain of curved segments between random points on the faces
 * of a box around its spawn position. Create starts each segment at the previous target with fresh
 * random vectors and signs, and Update evaluates CMath.Hermitian at the eased fraction of the
 * segment, starting a new segment when its time runs out.
 */
using UnityEngine;

public class CBackLinerEffect : MonoBehaviour
{
    private float m_timer = 0f;
    public float lim = 1.0f;
    public Vector3 m_min = new Vector3(180, -70, 0);
    public Vector3 m_max = new Vector3(420, 70, 50);
    private Vector3 m_firstPos = new Vector3();
    private Vector3 m_target = new Vector3();
    private Vector3 m_fistVec = new Vector3();
    private Vector3 m_endVec = new Vector3();
    [Header("最初のパワー")]
    [SerializeField]
    private float m_firstPower = 300f;
    [SerializeField]
    [Header("最後のパワー")]
    private float m_endPower = 300f;
    [Header("到達時間")]
    [SerializeField]

    private float m_limit = 1f;
    // Use this for initialization
    void Start()
    {
        // The bounds are offsets from the spawn position, shifted once here since Start runs once.
        m_min += transform.position;
        m_max += transform.position;
        m_target = CreatePos(m_min, m_max);
        Create(lim);
    }

    private Vector3 CreatePos(Vector3 min, Vector3 max)
    {
        float rnd = Random.Range(0f, 1f);
        // Each band of rnd pins one axis to a face: above 0.75 x is min.x, above 0.5 x is max.x,
        // above 0.25 y is min.y, otherwise y is max.y; z is always random.
        if (rnd > 0.75f)
        {
            return new Vector3(min.x, Random.Range(min.y, max.y), Random.Range(min.z, max.z));
        }
        else if (rnd > 0.5f)
        {
            return new Vector3(max.x, Random.Range(min.y, max.y), Random.Range(min.z, max.z));
        }
        else if (rnd > 0.25f)
        {
            return new Vector3(Random.Range(min.x, max.x), min.y, Random.Range(min.z, max.z));
        }
        else
        {
            return new Vector3(Random.Range(min.x, max.x), max.y, Random.Range(min.z, max.z));
        }
    }


    private void Create(float limit)
    {
        // The new segment begins where the last one ended, so the path has no jumps.
        m_firstPos = m_target;
        m_target = CreatePos(m_min, m_max);
        // lim, not the serialized m_limit, sets every segment's duration; it must be above zero
        // for m_timer / m_limit to be defined.
        m_limit = limit;
        m_timer = 0;
        m_fistVec.x = Random.Range(0f, 1f);
        m_fistVec.y = Random.Range(0f, 1f);
        m_fistVec.z = Random.Range(0f, 1f);
        m_endVec.x = Random.Range(0f, 1f);
        m_endVec.y = Random.Range(0f, 1f);
        m_endVec.z = Random.Range(0f, 1f);
        if (Random.Range(0f, 1f) < 0.5f)
        {
            m_firstPower = -Mathf.Abs(m_firstPower);
        }
        else
        {
            m_firstPower = Mathf.Abs(m_firstPower);
        }

        if (Random.Range(0f, 1f) < 0.5f)
        {
            m_endPower = -Mathf.Abs(m_endPower);
        }
        else
        {
            m_endPower = Mathf.Abs(m_endPower);
        }
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = CMath.Hermitian(m_firstPos, m_firstPower * m_fistVec, m_target, m_endPower * m_endVec, CMath.Cubic(m_timer / m_limit));
        // The timer is never pushed to the limit; on the frame it would get there, Create resets
        // it to 0, so the fraction stays below 1.
        if (m_timer + Time.deltaTime < m_limit)
        {
            m_timer += Time.deltaTime;
        }
        else
        {
            Create(lim);
        }
    }
}
