using UnityEngine;

/// <summary>
/// Transformの座標を1軸だけ書き換える拡張メソッド
/// </summary>
public static class CTransformExt
{
    public static void SetX(this Transform transform, float x)
    {
        Vector3 pos = transform.position;
        pos.x = x;
        transform.position = pos;
    }

    public static void SetY(this Transform transform, float y)
    {
        Vector3 pos = transform.position;
        pos.y = y;
        transform.position = pos;
    }

    public static void AddX(this Transform transform, float x)
    {
        transform.position += new Vector3(x, 0, 0);
    }

    public static void AddY(this Transform transform, float y)
    {
        transform.position += new Vector3(0, y, 0);
    }

    public static void AddZ(this Transform transform, float z)
    {
        transform.position += new Vector3(0, 0, z);
    }
}
