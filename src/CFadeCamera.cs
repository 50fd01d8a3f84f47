/*
 * Moves the darkness level m_alpha from one end of 0–1 to the other over a given time in a
 * coroutine, then calls the supplied action.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 画面を暗転させるフェード用カメラ。CSceneChangerがシーン切り替えに使う。
/// </summary>
public class CFadeCamera : ISingletonMonoBehaviour<CFadeCamera>
{
    //フェード1回にかける秒数
    public float m_fadeTimeSecond = 0.5f;

    //暗転の濃さ(0で透明、1で真っ暗)
    float m_alpha = 0f;

    new void Awake()
    {
        // シーンをまたいでフェードインを続けるため残す
        if (CheckInstance() && m_isDontDestory)
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    //time秒かけて暗くしてからactionを呼ぶ
    public void FadeOut(float time, Action action)
    {
        // Stopping first means an unfinished fade is dropped without ever calling its action.
        StopAllCoroutines();
        StartCoroutine(Fade(0f, 1f, time, action));
    }

    //time秒かけて明るくしてからactionを呼ぶ
    public void FadeIn(float time, Action action)
    {
        StopAllCoroutines();
        StartCoroutine(Fade(1f, 0f, time, action));
    }

    IEnumerator Fade(float from, float to, float time, Action action)
    {
        // ポーズ中(timeScale 0)でも進める
        for (float t = 0f; t < time; t += Time.unscaledDeltaTime)
        {
            // For example, FadeOut(0.5) at t = 0.25 gives an alpha of 0.5.
            m_alpha = Mathf.Lerp(from, to, t / time);
            yield return null;
        }
        // The loop ends before t reaches time, so the end value is set here; a time of 0 or less
        // skips the loop and calls the action at once.
        m_alpha = to;
        if (action != null)
        {
            action();
        }
    }
}
