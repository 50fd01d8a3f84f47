/*
 * Runs the Ready/Go intro once any scene fade has ended. It spawns the listed child objects, then
 * blends the neon colour from m_start to m_end and its power from m_startPower to m_endPower over
 * m_maxTime frames. At m_fadeEndTime it spawns two Ready labels with a sound, at m_readyTime a Go
 * label, and after m_maxTime it destroys itself; all timing counts Update calls.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ReadyGo背景クラス
/// </summary>
public class CReadyGoBack : MonoBehaviour
{
    [SerializeField]
    [Header("スタート色")]
    private Color m_start = new Color(0.0f, 0.0f, 0.0f);
    
    [SerializeField]
    [Header("スタート色パワー")]
    private float m_startPower = 1.0f;

    [Header("エンド色")]
    [SerializeField]
    private Color m_end = new Color(0.0f, 0.0f, 0.0f);

    [Header("エンド色パワー")]
    [SerializeField]
    private float m_endPower = 1.0f;

    private Color m_nowColor = new Color(0.0f, 0.0f, 0.0f);
    private float m_nowPower = 1.0f;

    [Header("Ready1")]
    [SerializeField]
    private CReadyStr[] m_ready = new CReadyStr[2];

    [SerializeField]
    [Header("Go")]
    private CGoStr m_go = new CGoStr();

    [SerializeField]
    [Header("上")]
    private CNeon m_ue = new CNeon();

    [SerializeField]
    [Header("下")]
    private CNeon m_shita = new CNeon();

    [SerializeField]
    [Header("何秒で消えるか")]
    private int m_maxTime = 90;

    [SerializeField]
    [Header("何秒でReady消えるか")]
    private int m_readyTime = 60;

    [SerializeField]
    [Header("何秒で始まるか")]
    private int m_fadeEndTime = 10;

    [SerializeField]
    [Header("スタート色")]
    private List<GameObject> m_instancelist;

    private int m_timer = 0;

    private bool isInstance = false;

    private void Start()
    {
        m_ue.OnNeon(m_start * m_startPower);
        m_shita.OnNeon(m_start * m_startPower);
    }

	// Update is called once per frame
	void Update ()
    {
        // Returning here freezes m_timer and holds back the spawning while the scene fades, so the
        // sequence begins only after the fade.
        if (CSceneChange.Instance.isFadeFlag)
        {
            return;
        }

        // isInstance limits the spawning to the first frame after the fade.
        if (!isInstance)
        {
            isInstance = true;

            for (int i = 0; i < m_instancelist.Count; i++)
            {
                GameObject instance = Instantiate(m_instancelist[i]);
                instance.transform.parent = transform;
            }
        }

        float colorRate = CMath.Cubic(m_timer / (float)m_maxTime);
        float powerRate = CMath.Liner(m_timer / (float)m_maxTime, true);
        m_nowColor.r = CMath.Lerp(m_start.r, m_end.r, colorRate);
        m_nowColor.g = CMath.Lerp(m_start.g, m_end.g, colorRate);
        m_nowColor.b = CMath.Lerp(m_start.b, m_end.b, colorRate);

        m_nowPower = CMath.Lerp(m_startPower, m_endPower, powerRate);

        m_ue.OnNeon(m_nowColor * m_nowPower);
        m_shita.OnNeon(m_nowColor * m_nowPower);

        if (m_timer == m_readyTime)
        {
            //SE
            SoundManager.Instance.PlaySE(AUDIO_LIST.SE_GOOO, SE_PLAY_MODE.CHANNEL_NONE);
            // The prefab field is replaced by its instance. The Go label gets the frames left,
            // m_maxTime - m_timer; with 90 and 60 that is 30, which CGoStr turns into a 20-frame
            // grow.
            m_go = Instantiate(m_go);
            m_go.name = "Go!!";
            m_go.transform.parent = transform;
            m_go.Create(m_maxTime - m_timer);
        }

        // Ready is created at m_fadeEndTime and given m_readyTime minus m_fadeEndTime frames; with
        // 10 and 60 that is 50 frames.
        if(m_fadeEndTime == m_timer)
        {
            CreateReady();
        }

        // m_timer stops at m_maxTime, and the frame that finds it equal destroys the object, so
        // the sequence spans m_maxTime + 1 Update calls after the fade.
        if(m_maxTime > m_timer)
        {
            m_timer += 1;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Ready生成する
    /// </summary>
    private void CreateReady()
    {

        SoundManager.Instance.PlaySE(AUDIO_LIST.SE_READY, SE_PLAY_MODE.CHANNEL_NONE);

        Vector3 endPos = transform.position;
        endPos.z = -1.0f;

        for (int i = 0; i < 2; i++)
        {
            // Each prefab slot is overwritten with its instance, which moves toward this object's
            // position with z pulled to -1.
            m_ready[i] = Instantiate(m_ready[i]);
            m_ready[i].name = "Ready";
            m_ready[i].transform.parent = transform;
            m_ready[i].SetEndPos(endPos, m_readyTime - m_fadeEndTime);
        }

    }

}
