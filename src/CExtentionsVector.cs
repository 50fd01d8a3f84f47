using UnityEngine;

/// <summary>
/// Vecor2とVecor3の拡張
/// </summary>
public static class CExtentionsVector {

	/// <summary>
	/// Vector3からXZだけ取り出してXYのVector2にして渡す
	/// </summary>
	/// <param name="v">Vector3のベクトル</param>
	public static Vector2 XZ(this Vector3 v) { return new Vector2(v.x, v.z); }
}
