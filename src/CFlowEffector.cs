using UnityEngine;
using System.Collections;

public class CFlowEffector : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void Create(float limit)
    {
        StartCoroutine("Delete", limit);

    }

    private IEnumerator Delete(float sec)
    {
        while (true)
        {
            yield return new WaitForSeconds(sec);
            Destroy(this.gameObject);
        }

    }
}
