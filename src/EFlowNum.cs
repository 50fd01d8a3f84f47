using UnityEngine;

/// <summary>
/// Direction bits a flow tip reads and returns; the single directions are EDirect's bits.
/// </summary>
public enum EFlowNum
{
    TOP = EDirect.Top,
    RIGHT = EDirect.Right,
    LEFT = EDirect.Left,
    BOTTOM = EDirect.Bottom,
    TOPBOTTOM_BRANCH = TOP | BOTTOM,
    LEFTRIGHT_BRANCH = LEFT | RIGHT,
    //どの方向にも当たらない(消滅)
    REFLECT = 0x20
};
