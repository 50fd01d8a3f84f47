using UnityEngine;

public enum AUDIO_LIST
{
    BGM_TITLE = 0,
    BGM_GAME = 1,
    BGM_RESULT = 2,
    SE_CHANGESEEN = 3,           //シーン切り替え
    SE_RETURN = 4,               //だいたいの遷移
    SE_CANCEL = 5,               //だいたいの戻る
    SE_SLIDE = 6,                //ウィンドウ・メニュー表示
    SE_OPENMENU = 7,             //ポーズメニュー開く
    SE_SELECT = 8,               //項目選択
    SE_GAMEWINDOW = 9,           //ゲーム内ウィンドウ表示
    SE_READY = 10,               //READY
    SE_GOOO = 11,                //GOOO!!
    SE_ISMOVE = 12,              //移動可能に切り替わるとき
    SE_ISCHANGE = 13,            //向き変更指示
    SE_GOAL_ENERGY = 14,         //ゴールブロック乗った時
    SE_CHARGE_ENERGY = 15,       //チャージブロック上にいる時
    SE_MOVE_ENERGY = 16,         //流せる物が流れ始めた時
    SE_DRAIN_FLOWS = 17,         //流れに接続した時
    SE_BUNRETSU = 18,            //流れが分離したとき
    SE_CLEAR = 19,               //クリア
    SE_CREATE = 20,              //流れ生成
    SE_DELETE = 21,              //流れを引き戻す
    SE_SHOUMETSU = 22,           //主人公消失
    SE_PIRORIRO = 23,            //ワープ時？
    SE_WARP = 24,                //ワープしたとき
    SE_SWITCH = 25,              //スイッチ
    SE_GAME_OVER = 26,           //ゲームオーバー
    SE_CREATECANCEL = 27,        //流れキャンセル
    SE_PAUSE = 28,               //ポーズ
    SE_BUBU_ = 29,               //ブブー
    SE_RESULT = 30,              //リザルトのぱかぱー効果音

    /// <summary>
    /// Equals the entry count because the values run 0 to 30 without gaps; a new sound takes the
    /// next value, and AUDIO_END must be raised by one.
    /// </summary>
    AUDIO_END = 31
}
