/*
 * Polls the gamepad once per frame through a single persistent component and answers held,
 * just-pressed and auto-repeat queries for each PadButton. Update copies Now into Prev, reads each
 * logical button through ConvTable and GetRawButton, then replaces the four directions with left
 * stick or D-pad readings past 0.5. It then logs each new press in PadHistory and runs a
 * per-button repeat timer. The static queries read the shared PadData of Instance and return false
 * while CSceneChange.Instance.isFadeFlag is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class CPadManeger : MonoBehaviour {

    /// <summary>
    /// The timer uses Time.unscaledDeltaTime, so both delays are unscaled seconds and keep running
    /// when Time.timeScale is zero.
    /// </summary>
    const float REPEAT_WAIT = 0.5f; // リピート初動までの時間
    const float REPEAT_INTERVAL = 0.1f; // リピート入力感覚

    private PadData padData = new PadData();

    /// <summary>
    /// Static, so the table setup in Create runs once per run of the game, whichever instance calls
    /// it.
    /// </summary>
    private static bool isCreate = false;

    public class PadData {
        public string JoyStickName;
        public bool isXboxOne;
        public string RightAxisX;
        public string RightAxisY;
        public string PovX;
        public string PovY;
        public Vector2 LAxisOffset;
        /// <summary>
        /// Maps a logical PadButton index to the number N of the "ButtonN" input; Create makes it
        /// the identity, and before that every entry is 0.
        /// </summary>
        public int[] ConvTable = new int[(int)PadButton.MAX];   //変換テーブル
        public bool[] Prev = new bool[(int)PadButton.MAX];
        public bool[] Now = new bool[(int)PadButton.MAX];
        public float[] RepeatWait = new float[(int)PadButton.MAX];
        public bool[] Repeat = new bool[(int)PadButton.MAX];
        /// <summary>
        /// Holds newly pressed buttons, oldest first, trimmed to the latest 32 in Update.
        /// </summary>
        public Queue<PadButton> PadHistory = new Queue<PadButton>();
    }

    public enum Axis {
        LeftStick,
        POV,

        MAX
    }

    private CPadManeger() { }

    private static CPadManeger m_instance = null;

    /// <summary>
    /// Builds a new GameObject with this component on first access and keeps it across scene loads.
    /// </summary>
    public static CPadManeger Instance {
        get {
            //インスタンスがなければ作成
            if (m_instance == null) {
                // GameObjectを作成してInstanceを割り当てる
                GameObject managerObject = new GameObject("CPadManeger");
                m_instance = managerObject.AddComponent<CPadManeger>();
                // シーン遷移で破棄されないように設定
                DontDestroyOnLoad(m_instance);
            }
            return m_instance;
        }
    }

    public void Create() {
        if (isCreate == false) {
            PadData P = padData;

            //変換テーブルを初期化する
            for (int i = 0; i < (int)PadButton.MAX; i++) {
                P.ConvTable[i] = i;
            }

            SetPadName();
            isCreate = true;
        }
    }

    private void SetPadName() {
        string[] joystickNames = Input.GetJoystickNames();
        padData.isXboxOne = false;
        for (int i = 0; i < joystickNames.Length; i++) {
            // isXboxOne is reset before the loop, so unplugging the pad clears it; if several
            // names match, the last one is kept.
            if (joystickNames[i].IndexOf("Xbox One") >= 0) {
                padData.JoyStickName = joystickNames[i];
                padData.isXboxOne = true;
            }
        }
    }

    private void Start () {
        Create();
    }

    public static PadData GetPadData() {
        // Reads m_instance directly, so unlike the other accessors this does not create the
        // manager.
        return m_instance.padData;
    }

    public void Update() {
        PadData P = padData;

        // Checked every frame so a pad plugged in mid-game switches GetAxisRaw to the other D-pad
        // axis names.
        SetPadName();   // ゲームパッドの名前を確認して設定

        for (int i = 0; i < (int)PadButton.MAX; i++) {
            // Must come before Now is refreshed, since GetTrigger and the history and repeat
            // checks compare this frame against Prev.
            P.Prev[i] = P.Now[i];   //１f前のボタン情報を保存

            //指定のボタンを確認
            int check_no = P.ConvTable[i];

            if (GetRawButton(check_no) == true) {
                P.Now[i] = true;
            } else {
                P.Now[i] = false;
            }

            /* 方向キーはスティックとの合算 */
            PadButton pad_button = (PadButton)i;
            // For the four directions, the button value just read is overwritten, so only the axes
            // decide them.
            switch (pad_button) {
                case PadButton.UP:
                    // Negative y means up here, because GetAxisRaw flips POV y; the stick is
                    // tested after scaling, so raw y -0.45 becomes -0.54 and counts as UP.
                    if (GetAxisRaw(Axis.LeftStick).y <= -0.5f || GetAxisRaw(Axis.POV).y <= -0.5f) {
                        P.Now[(int)PadButton.UP] = true;
                    } else {
                        P.Now[(int)PadButton.UP] = false;
                    }
                    break;
                case PadButton.DOWN:
                    if (GetAxisRaw(Axis.LeftStick).y >= 0.5f || GetAxisRaw(Axis.POV).y >= 0.5f) {
                        P.Now[(int)PadButton.DOWN] = true;
                    } else {
                        P.Now[(int)PadButton.DOWN] = false;
                    }
                    break;
                case PadButton.LEFT:
                    if (GetAxisRaw(Axis.LeftStick).x <= -0.5f || GetAxisRaw(Axis.POV).x <= -0.5f) {
                        P.Now[(int)PadButton.LEFT] = true;
                    } else {
                        P.Now[(int)PadButton.LEFT] = false;
                    }
                    break;
                case PadButton.RIGHT:
                    if (GetAxisRaw(Axis.LeftStick).x >= 0.5f || GetAxisRaw(Axis.POV).x >= 0.5f) {
                        P.Now[(int)PadButton.RIGHT] = true;
                    } else {
                        P.Now[(int)PadButton.RIGHT] = false;
                    }
                    break;
            }



            // コマンド操作記録セット                        
            if (P.Now[i] && !P.Prev[i]) {
                PadButton padButton = (PadButton)i;
                P.PadHistory.Enqueue(padButton);
                if (P.PadHistory.Count > 32) {
                    P.PadHistory.Dequeue();
                }
            }

            // リピート検知
            P.Repeat[i] = false;
            // Repeat fires on the press frame, again once 0.5 s of holding has passed, then every
            // 0.1 s; on the release frame it stays false from the reset above.
            if (!P.Prev[i] && P.Now[i]) {
                P.RepeatWait[i] = REPEAT_WAIT;
                P.Repeat[i] = true;
            } else if (P.Prev[i] && P.Now[i]) {
                P.RepeatWait[i] -= Time.unscaledDeltaTime;
                if (P.RepeatWait[i] < 0) {
                    P.RepeatWait[i] = REPEAT_INTERVAL;
                    P.Repeat[i] = true;
                }
            } else if (!P.Prev[i] && !P.Now[i]) {
                P.RepeatWait[i] = 0;
                P.Repeat[i] = false;
            }
        }
    }
    /// <summary>
    /// POV picks the Xbox One axis names when that pad was found and flips y; the stick gets its y
    /// scaled by 1.2, a radial dead zone of 0.15 and a clamp to length 1.
    /// </summary>
    public static Vector2 GetAxisRaw(Axis axis) {


        bool isFade = false;

        PadData P = CPadManeger.Instance.padData;
        string axisX = string.Empty;
        string axisY = string.Empty;
        switch (axis) {
            case Axis.POV:
                axisX = "DPadX";
                axisY = "DPadY";
                if (P.isXboxOne) {
                    axisX = "DPadX_One";
                    axisY = "DPadY_One";
                }
                break;
            case Axis.LeftStick:
                axisX = "LSX";
                axisY = "LSY";
                break;
        }

        Vector2 move = Vector3.zero;
        // Unity throws if an axis name is not set up in the Input settings; the empty catch then
        // returns whatever was read, zero at first.
        try {
            if (isFade == false) {
                move.x = Input.GetAxisRaw(axisX);
                if (axis == Axis.POV) {
                    move.y = -Input.GetAxisRaw(axisY);
                } else {
                    move.y = Input.GetAxisRaw(axisY);
                }

                // 調整
                if (axis == Axis.LeftStick) {
                    move.y *= 1.2f;
                    // 極座標読み取り
                    float theta = Mathf.Atan2(move.y, move.x);
                    // Example: (0.1, 0.1) gives r ≈ 0.14, below 0.15, so the result is zero; (0.8,
                    // 0.8) becomes (0.8, 0.96), r ≈ 1.25, then is scaled back to length 1.
                    float r = Mathf.Sqrt(Mathf.Pow(move.x, 2) + Mathf.Pow(move.y, 2));
                    if( r < 0.15f ) {
                        r = 0;
                    }
                    // 再度デカルト座標へ変換
                    move = new Vector2(r * Mathf.Cos(theta), r * Mathf.Sin(theta));
                    // ノーマライズ
                    if (r > 1) {
                        move = move / move.magnitude;
                    }
                }
            } else {
                move.x = Input.GetAxisRaw(axisX);
                if (axis == Axis.POV) {
                    move.y = -Input.GetAxisRaw(axisY);
                } else {
                    move.y = Input.GetAxisRaw(axisY);
                }
            }

        } catch (System.Exception) {
        }

        return move;
    }
    /// <summary>
    /// The number becomes the Unity input name "Button" + number; the first call creates the
    /// manager and runs Create.
    /// </summary>
    public static bool GetRawButtonTrigger(int button) {
        if (m_instance == null) {
            CPadManeger.Instance.Create();
        }
        if (CSceneChange.Instance.isFadeFlag) {
            return false;
        }
        return Input.GetButtonDown("Button" + button);
    }
    public static bool GetRawButton(int button) {
        if (m_instance == null) {
            CPadManeger.Instance.Create();
        }
        if (CSceneChange.Instance.isFadeFlag) {
            return false;
        }
        return Input.GetButton("Button" + button);
    }
    /// <summary>
    /// Like GetPress and GetTrigger, this returns the state computed in the latest Update, not a
    /// fresh reading.
    /// </summary>
    public static bool GetRepeat(PadButton button) {
        PadData P = CPadManeger.Instance.padData;

        if (CSceneChange.Instance.isFadeFlag) {
            return false;
        }

        return P.Repeat[(int)button];
    }
    public static bool GetPress(PadButton button) {
        PadData P = CPadManeger.Instance.padData;

        if (CSceneChange.Instance.isFadeFlag) {
            return false;
        }

        return P.Now[(int)button];
    }

    public static bool GetTrigger(PadButton button) {
        PadData P = CPadManeger.Instance.padData;

        if (CSceneChange.Instance.isFadeFlag) {
            return false;
        }

        // True only in the first frame of a press, while Prev is still false.
        return ((!P.Prev[(int)button])
                && P.Now[(int)button]);
    }
}
