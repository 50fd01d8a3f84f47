/*
 * Serializable stage description: the count needed to clear, the player position, and lists of
 * flow pieces and flow objects, each labelled in the inspector by its Header.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public struct StageData
{
    [Header("クリアに必要な数")]
    public int ClearNum;

    [Header("プレイヤーの座標")]
    public PositionData Player;

    [Header("流れのデータ")]
    public List<FlowTipData> Flows;

    [Header("流す物のデータ")]
    public List<FlowObjectData> FlowObject;
}
