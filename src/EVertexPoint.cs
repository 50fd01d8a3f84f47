using UnityEngine;

//アタッチ用
//コード記載時のマジックナンバーを避ける為
public enum EVertexPoint //頂点
{
    /// <summary>
    /// Implicit values 0 to 3 in this order; they do not match the EDirect bits.
    /// </summary>
    TopRight, //右上
    TopLeft, //左上
    BottomRight, //右下
    BottomLeft //左下
}
