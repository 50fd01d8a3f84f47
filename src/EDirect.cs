using UnityEngine;

//アタッチ用
//コード記載時のマジックナンバーを避ける為
public enum EDirect
{
    Top = 0x01, //上
    Right = 0x02, //右
    Left = 0x04, //左
    Bottom = 0x08, //下
    /// <summary>
    /// Every value, None included, is a separate bit, so directions can be OR-ed: Top | Left is
    /// 0x05.
    /// </summary>
    None = 0x10
};
