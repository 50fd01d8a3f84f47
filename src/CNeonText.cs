/***************************************
CNeonText.cs
1つの文字をネオン調に光らせます
***************************************/

using UnityEngine;

//セグメントディスプレイクラス
public class CNeonText : MonoBehaviour {

    /// <summary>
    /// Each mNN_On flag lights the segment stored at NeonScript[NN-1]. That index is set by the
    /// order of this object's children, so the header labels only hold if the children are ordered
    /// to match.
    /// </summary>
    [Header("一番上の横棒")]
    public bool m01_On;
    [Header("上段左の縦棒")]
    public bool m02_On;
    [Header("上段右の縦棒")]
    public bool m03_On;
    [Header("中央の横棒")]
    public bool m04_On;
    [Header("下段左の縦棒")]
    public bool m05_On;
    [Header("下段右の縦棒")]
    public bool m06_On;
    [Header("一番下の横棒")]
    public bool m07_On;
    [Header("上段右肩下がりの棒")]
    public bool m08_On;
    [Header("上段右肩上がりの横棒")]
    public bool m09_On;
    [Header("下段右肩下がりの棒")]
    public bool m10_On;
    [Header("下段右肩上がりの横棒")]
    public bool m11_On;
    [Header("上段中央の縦棒")]
    public bool m12_On;
    [Header("下段中央の縦棒")]
    public bool m13_On;
    [Header("光らせる色")]
    public Color mcol;
    /// <summary>
    /// Multiplies every channel of mcol, alpha included, before it is passed to OnNeon; for
    /// example, mcol (1, 0.5, 0, 1) with memi 3 sends (3, 1.5, 0, 3).
    /// </summary>
    [Header("光らせる強さ")]
    public float memi;

    //ネオンスクリプト用の配列
    [SerializeField]
    private CNeon[] NeonScript = new CNeon[13];

    /// <summary>
    /// Fills NeonScript in child order, so the object needs at most 13 children or the index
    /// overflows. A child without a CNeon leaves a null that NeonUpdate will dereference.
    /// NeonUpdate runs once here so the segments show their state before the first Update.
    /// </summary>
    void Start () {

        //自分の配下にあるオブジェクトのスクリプトを取得
        int count = 0;
        foreach (Transform child in this.transform)
        {
            NeonScript[count] = child.GetComponent<CNeon>();
            count++;
        }

        //発光処理
        NeonUpdate();
    }
    /// <summary>
    /// Reapplies all flags every frame, so changes made by Setchar or in the inspector appear on
    /// the next frame without any extra call.
    /// </summary>
    void Update () {
        //発光処理
        NeonUpdate();
    }

    //全部消す
    void AllOff()
    {
        m01_On = false;
        m02_On = false;
        m03_On = false;
        m04_On = false;
        m05_On = false;
        m06_On = false;
        m07_On = false;
        m08_On = false;
        m09_On = false;
        m10_On = false;
        m11_On = false;
        m12_On = false;
        m13_On = false;
    }

    //文字を制定する
    public void Setchar(char moji)
    {
        // Clearing first means a character only has to switch its own segments on; a character
        // with no matching case leaves all 13 off.
        AllOff();

        switch (moji)
        {
            case '0':

                break;

            case '1':

                break;

            case '2':


                break;

            case '3':


                break;

            case '4':


                break;

            case '5':


                break;

            case '6':


                break;

            case '7':


                break;

            case '8':


                break;
            case '9':


                break;
        }
    }

    //発光処理
    void NeonUpdate()
    {
        //01
        if (m01_On)
        {
            // Each of the 13 blocks follows the same pattern: a set flag calls OnNeon with the
            // scaled colour and a cleared flag calls OffNeon. Both run every frame, whether or not
            // the flag changed.
            NeonScript[0].OnNeon(mcol * memi);           
        }
        else
        {
            NeonScript[0].OffNeon();
        }
        //02
        if (m02_On)
        {
            NeonScript[1].OnNeon(mcol * memi);
        }
        else
        {
            NeonScript[1].OffNeon();
        }
        //03
        if (m03_On)
        {
            NeonScript[2].OnNeon(mcol * memi);
        }
        else
        {
            NeonScript[2].OffNeon();
        }
        //04
        if (m04_On)
        {
            NeonScript[3].OnNeon(mcol * memi);
        }
        else
        {
            NeonScript[3].OffNeon();
        }
        //05
        if (m05_On)
        {
            NeonScript[4].OnNeon(mcol * memi);
        }
        else
        {
            NeonScript[4].OffNeon();
        }
        //06
        if (m06_On)
        {
            NeonScript[5].OnNeon(mcol * memi);
        }
        else
        {
            NeonScript[5].OffNeon();
        }
        //07
        if (m07_On)
        {
            NeonScript[6].OnNeon(mcol * memi);
        }
        else
        {
            NeonScript[6].OffNeon();
        }
        //08
        if (m08_On)
        {
            NeonScript[7].OnNeon(mcol * memi);
        }
        else
        {
            NeonScript[7].OffNeon();
        }
        //09
        if (m09_On)
        {
            NeonScript[8].OnNeon(mcol * memi);
        }
        else
        {
            NeonScript[8].OffNeon();
        }
        //10
        if (m10_On)
        {
            NeonScript[9].OnNeon(mcol * memi);
        }
        else
        {
            NeonScript[9].OffNeon();
        }
        //11
        if (m11_On)
        {
            NeonScript[10].OnNeon(mcol * memi);
        }
        else
        {
            NeonScript[10].OffNeon();
        }
        //12
        if (m12_On)
        {
            NeonScript[11].OnNeon(mcol * memi);
        }
        else
        {
            NeonScript[11].OffNeon();
        }
        //13
        if (m13_On)
        {
            NeonScript[12].OnNeon(mcol * memi);
        }
        else
        {
            NeonScript[12].OffNeon();
        }
    }
}
