/*
 * Chains a fade-out, a scene load and a fade-in through the CFadeCamera singleton, with a static
 * flag reporting whether that chain is still running; fixed scene name strings sit alongside.
 */
using UnityEngine;


public sealed class CSceneChanger
{
    private enum eSTATUS
    {
        FADE_IN,        // フェードアウト開始
        FADE_DEFAULT,   // デフォルト状態

    };

    private static eSTATUS m_fadeStats = eSTATUS.FADE_DEFAULT;


    public static void ChangeSceneSoon(CBaseScene scene)
    {
        // One duration drives both fades.
        float time = ISingletonMonoBehaviour<CFadeCamera>.Instance.m_fadeTimeSecond;

        // Raised before the fade starts and lowered only in the fade-in callback, so isFade stays
        // true across the scene load.
        m_fadeStats = eSTATUS.FADE_IN;
        ISingletonMonoBehaviour<CFadeCamera>.Instance.FadeOut(time, () =>
        {
            //移動先シーン名
            Application.LoadLevel(scene.GetNextScene());

            ISingletonMonoBehaviour<CFadeCamera>.Instance.FadeIn(time, () =>
            {
                m_fadeStats = CSceneChanger.eSTATUS.FADE_DEFAULT;
            });
        });
    }

    /// <summary>
    /// フェードイン中かどうかを取得する
    /// </summary>
    public static bool isFade
    {
        get
        {
            return m_fadeStats != eSTATUS.FADE_DEFAULT;
        }
    }
}

public class CSceneStrings
{
    //CSceneChanger用のシーン名
    public static string m_title { get { return "title"; } }

    public static string m_gamemain { get { return "InGame"; } }

    public static string m_result { get { return "Result"; } }

    public static string m_tutorial { get { return "tutorial_01"; } }
}
