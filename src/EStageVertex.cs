using UnityEngine;

//アタッチ用
//コード記載時のマジックナンバーを避ける為
public enum EStageVertex
{
    /// <summary> クリアエリアの記述 基本的に塗るだけ </summary>
    InArea, 
    /// <summary> 通れる場所の記述 基本的に塗るだけ </summary>
    RoadArea, 
    /// <summary> クリアエリアの外、ゴールにしそう(範囲外)場所の記述 基本的に塗るだけ </summary>
	OutArea,
    /// <summary> クリアエリアの境界線の記述 基本的に線を引くだけ </summary>
    IkenaiBorderLine, 
    /// <summary> 行ける所の境界線の記述 基本的に線を引くだけ </summary>
	IkenaiBorderRoadLine,
    /// <summary> 行けない場所の記述 基本的に塗るだけ </summary>
    KeepOutArea,
    /// <summary> クリアエリアの記述 基本的に塗るだけ </summary>
    WallArea, 
    /// <summary> 空白 </summary>
    EmptyArea 
};
