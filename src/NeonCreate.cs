/*
 * Builds a 32 × 18 grid of neon edge objects and lights it from the stage each frame. NeonTate
 * holds the vertical edges (18 rows × 33) and NeonYoko the horizontal ones (19 × 32), all parented
 * here. AllMassChk asks CStage whether each cell is active, lights all four edges of an active
 * cell, and switches an edge off only when the cells on both sides are inactive or the grid ends.
 */
using UnityEngine;

public class NeonCreate : MonoBehaviour
{
    private const int WIDTH = 32;
    private const int HEIGHT = 18;

    [SerializeField]
    private GameObject NeonPrefab;

    private int[,] stage = new int[HEIGHT, WIDTH];
    private GameObject[,] NeonTate = new GameObject[HEIGHT, WIDTH + 1];
    private GameObject[,] NeonYoko = new GameObject[HEIGHT + 1, WIDTH];
    private CStage m_stage;

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < WIDTH; i++)
        {
            for (int j = 0; j < HEIGHT; j++)
            {
                if (j == 5)
                {
                    stage[j, i] = 1;
                }
                else
                {
                    stage[j, i] = 0;
                }
            }
        }

        // The loops run one past each size so the extra column of vertical edges and the extra row
        // of horizontal edges are created.
        for (int x = 0; x < WIDTH + 1; x++)
        {
            for (int y = 0; y < HEIGHT + 1; y++)
            {
                if (y != 0)
                {
                    // Vertical edges sit at x on the cell boundary and are centred on a row in z.
                    // For example, y 1 gives z −17.5 with HEIGHT 18.
                    NeonTate[y - 1, x] = (GameObject)Instantiate(NeonPrefab, new Vector3(x, 0, y - 0.5f - HEIGHT), Quaternion.Euler(new Vector3(0, 90, 90)));
                    NeonTate[y - 1, x].transform.parent = transform;
                }

                if (x != 0)
                {
                    // Horizontal edges are centred on a column at x − 0.5, with z running from −18
                    // up to 0.
                    NeonYoko[y, x - 1] = (GameObject)Instantiate(NeonPrefab, new Vector3(x - 0.5f, 0, y - HEIGHT), Quaternion.Euler(new Vector3(0, 0, 90)));
                    NeonYoko[y, x - 1].transform.parent = transform;
                }
            }
        }

        // An object named "Stage" with a CStage component must exist when Start runs.
        m_stage = GameObject.Find("Stage").GetComponent<CStage>();
    }

    // Update is called once per frame
    void Update()
    {
        AllMassChk();
    }

    private void AllMassChk()
    {
        //存在するか チェック
        for (int i = 0; i < WIDTH; i++)
        {
            for (int j = 0; j < HEIGHT; j++)
            {
                // Grid row j maps to stage row HEIGHT − 1 − j, so j 0 reads row 17.
                if (m_stage.GetMassActive(new CMass(HEIGHT-1-j, i)) == false)
                {
                    // An edge shared with an active cell is left alone, because that cell lights
                    // it in its own branch. This keeps the result independent of loop order.
                    if (j == 0 || m_stage.GetMassActive(new CMass(HEIGHT - 1 - (j - 1), i)) == false)
                    {
                        NeonYoko[j, i].GetComponent<CNeon>().OffNeon();
                    }

                    if (j == HEIGHT-1 || m_stage.GetMassActive(new CMass(HEIGHT - 1 - (j + 1), i)) == false)
                    {
                        NeonYoko[j + 1, i].GetComponent<CNeon>().OffNeon();
                    }

                    if (i == 0 || m_stage.GetMassActive(new CMass(HEIGHT - 1 - j, i - 1)) == false)
                    {
                        NeonTate[j, i].GetComponent<CNeon>().OffNeon();
                    }

                    if (i == WIDTH-1 || m_stage.GetMassActive(new CMass(HEIGHT-1 - j, i + 1)) == false)
                    {
                        NeonTate[j, i + 1].GetComponent<CNeon>().OffNeon();
                    }
                }
                else
                {
                    // All four edges of an active cell get the same glow color.
                    NeonYoko[j, i].GetComponent<CNeon>().OnNeon(new Color(2, 0, 4));
                    NeonYoko[j + 1, i].GetComponent<CNeon>().OnNeon(new Color(2, 0, 4));
                    NeonTate[j, i].GetComponent<CNeon>().OnNeon(new Color(2, 0, 4));
                    NeonTate[j, i + 1].GetComponent<CNeon>().OnNeon(new Color(2, 0, 4));
                }
            }
        }
    }
}
