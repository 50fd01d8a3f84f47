using UnityEngine;

/// <summary>
/// ブロックの識別用
/// </summary>
public enum EBlockIdentity
{
    /// <summary>
    /// Values are implicit from 0; Unity stores enum fields as numbers, so inserting an entry
    /// shifts the meaning of saved values after it.
    /// </summary>
    PassiveWall, //動かない壁
    ActiveWall,  //動く壁
    Goal,  //ゴール
    InvincibleWall,  //主人公は引っかからない

	WaveOnlyBlock, // 流れに対して有効なやつ

	WarpPortal1,   // ワープ1
	WarpPortal2,
	WarpPortal3,
	WarpPortal4,
	WarpPortal5,

	Switch, // スイッチ
	PassiveSwitchBlock, // スイッチを乗せると出てくるブロック
	ActiveSwitchBlock, // スイッチを乗せると出てくる動いているブロック
}
