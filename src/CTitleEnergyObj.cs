/*
 * Holds the energy particles and a flow visual on the title screen and decides when the particles
 * are launched toward the gauge. Start collects the children, hides them, turns the box collider
 * off and reads the object named Push. A Start-button press while isPushENT is false, or a trigger
 * with a Finish-tagged collider, places every particle here, activates it, calls its OnActive and
 * destroys this object. While isPushENT is set and isWaitGoal is not, the particles instead curve
 * from Push to here over createtime, and then the collider is enabled. After that, a
 * TitleFlow-tagged trigger makes this object ride the Titleflow object.
 */
using UnityEngine;

public class CTitleEnergyObj : MonoBehaviour {

    [SerializeField]
    private int energy_max = 3;
    [SerializeField]
    private float createtime = 1.0f;
    [SerializeField]
    private float createrange = 1.0f;
    private bool isPushENT;
    private bool isWaitGoal;
    private bool isMove;
    private float timecount;
    private GameObject[] energy;
    private GameObject flowObj;
    private Vector3 pushbutton;
    private Renderer pushren;
    private Color pushcol;
    private GameObject Tflow;
    private EDirect dir;
    /// <summary>
    /// Both arrays are sized 3, while the loops below run to energy_max, so the curve needs
    /// energy_max of at most 3.
    /// </summary>
    private Vector3[] startpow = new Vector3[3];
    private Vector3[] endpow = new Vector3[3];
	/// <summary>
	/// Children named "Energy" fill the energy array, so there must be no more than energy_max of
	/// them. Any other child becomes flowObj, and the last such child wins.
	/// </summary>
	void Start () {
        //子供を取る
        energy = new GameObject[energy_max];
        int cnt =0;
        foreach(Transform child in transform)
        {
            if(child.name == "Energy")
            {
                energy[cnt] = child.gameObject;
                child.gameObject.SetActive(false);
                cnt++;
            }
            else
            {
                flowObj = child.gameObject;
                child.gameObject.SetActive(false);
            }
        }
        Tflow = GameObject.Find("Titleflow");
        transform.GetComponent<BoxCollider>().enabled = false;
        pushbutton = GameObject.Find("Push").transform.position;
        pushren = GameObject.Find("Push").GetComponent<Renderer>();
        pushcol = pushren.material.color;

        for(int i=0;i<3;i++)
        {
            startpow[i] = new Vector3(Random.Range(-5.0f, 5.0f), Random.Range(0.0f, 2.0f), Random.Range(-20.0f, 20.0f));
            endpow[i] = new Vector3(Random.Range(-5.0f, 5.0f), Random.Range(0.0f, 5.0f), Random.Range(0.0f, 20.0f));
        }
	}
	
	void Update () {
        Vector3 position;
        float t = timecount / createtime;
        float ft = 1.0f - t;
        //エンター押されたら
        if (!isPushENT && CPadManeger.GetTrigger(PadButton.Start))
        {
            // OnActive reads this position as each particle's start and detaches the particle
            // before Destroy removes this object at the end of the frame; without that, the
            // particle would be destroyed with its parent. energy needs a filled entry for every
            // index below energy_max.
            for (int i = 0; i < energy_max; i++)
            {
                //位置を元に戻す
                energy[i].transform.position = transform.position;
                energy[i].SetActive(true);
                energy[i].GetComponent<CTitleEnergy>().OnActive();
            }
            Destroy(gameObject);
        }

        if (isPushENT && !isWaitGoal)
        {
            
            for (int i = 0; i < energy_max; i++)
            {
                energy[i].SetActive(true);
                // Same Hermite weights as CTitleEnergy, here running from the Push position at t 0
                // to this object's position at t 1; t was taken before timecount advances.
                position.x = (ft * ft * (2 * t + 1)) * pushbutton.x + (t * t * (3 - 2 * t)) * transform.position.x + (ft * ft * t) * startpow[i].x + (ft * t * t) * endpow[i].x;
                position.y = (ft * ft * (2 * t + 1)) * pushbutton.y + (t * t * (3 - 2 * t)) * transform.position.y + (ft * ft * t) * startpow[i].y + (ft * t * t) * endpow[i].y;
                position.z = (ft * ft * (2 * t + 1)) * pushbutton.z + (t * t * (3 - 2 * t)) * transform.position.z + (ft * ft * t) * startpow[i].z + (ft * t * t) * endpow[i].z;
                energy[i].transform.position = position;

            }
            // Alpha starts at 0.5 and reaches 0 at half of createtime. With createtime 1,
            // timecount 0.25 gives (0.25 + 0.5) / 1 = 0.75 and alpha 0.25, and Lerp clamps beyond
            // that.
            pushren.material.SetColor("_Color", new Color(pushcol.r, pushcol.g, pushcol.b, Mathf.Lerp(1, 0, (timecount + (createtime / 2.0f)) / createtime)));
            transform.eulerAngles += new Vector3(0, 0, 600 * TimeExt.SafeDeltaTime(Time.deltaTime));
            timecount += TimeExt.SafeDeltaTime(Time.deltaTime);
            // When the flight ends, the particles go back under this object and hide, and flowObj is
            // shown until the flow or goal is touched.
            if (timecount >= createtime)
            {
                for (int i = 0; i < energy_max; i++)
                {
                    energy[i].transform.localPosition = Vector3.zero;
                    energy[i].SetActive(false);
                }
                flowObj.SetActive(true);
                isWaitGoal = true;
                transform.GetComponent<BoxCollider>().enabled = true;
            }
        }

        //ビジュアルをセット
        if (isMove)
        {
            //向きを変える
            if (dir != Tflow.GetComponent<CTitleFlow>().m_dir)
            {
                // Rotation is reset only when the flow direction changes: Top and Bottom pick the
                // vertical spin, Left and Right the horizontal one.
                dir = Tflow.GetComponent<CTitleFlow>().m_dir;

                if (dir == EDirect.Top || dir == EDirect.Bottom)
                {
                    flowObj.GetComponent<CTitleFlowObj>().RotateTate();
                }
                else
                {
                    flowObj.GetComponent<CTitleFlowObj>().RotateYoko();
                }
            }
            transform.position = Tflow.transform.position;
        }
	}

    void OnTriggerEnter(Collider other)
    {
        // Triggers are ignored until the flight above has finished and set isWaitGoal.
        if (!isWaitGoal) return;
        //流れるのと接触したら
        if (other.tag == "TitleFlow")
        {
            isMove = true;
            transform.eulerAngles = new Vector3(0, 0, 0);
            // dir is set to Left so that, if the flow is heading another way, the check in Update
            // picks a spin axis on the next frame.
            dir = EDirect.Left;
            flowObj.GetComponent<CTitleFlowObj>().Move = true;
            //あたり判定だけ出して、ビジュアル処理は行う様にする
            flowObj.GetComponent<MeshRenderer>().enabled = false;
        }

        //ゴールに着いたら
        if (other.tag =="Finish")
        {
            for (int i = 0; i < energy_max; i++)
            {
                //位置を元に戻す
                energy[i].transform.position = transform.position;
                energy[i].SetActive(true);
                energy[i].GetComponent<CTitleEnergy>().OnActive();
            }
            Destroy(gameObject);
        }
    }
}
