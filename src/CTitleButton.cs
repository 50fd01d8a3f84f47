using UnityEngine;

public class CTitleButton : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        // Plays the title music when the scene starts.
        SoundManager.Instance.PlayBGM(AUDIO_LIST.BGM_TITLE);
    }

    // Update is called once per frame
    void Update()
    {
        //決定ボタンが押されたら
        if (CPadManeger.GetTrigger(PadButton.Start))
        {
            //音を鳴らす
            SoundManager.Instance.PlaySE(AUDIO_LIST.SE_RETURN, SE_PLAY_MODE.CHANNEL_NONE);

            //頭から遊べように
            CStageManager.SetStage(0, 0);
            //シーン切替
            CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_STAGESELECT, 1.0f);
        }
    }
}
