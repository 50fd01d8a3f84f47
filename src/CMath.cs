using UnityEngine;

/// <summary>
/// 補間用の数学関数
/// </summary>
public static class CMath
{
    public static float Lerp(float a, float b, float t)
    {
        return a + (b - a) * t;
    }

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        return a + (b - a) * t;
    }

    public static Color Lerp(Color a, Color b, float t)
    {
        return a + (b - a) * t;
    }

    //3次曲線(ゆっくり始まりゆっくり終わる)
    public static float Cubic(float t)
    {
        t = Mathf.Clamp01(t);
        return t * t * (3f - 2f * t);
    }

    //直線(isClampで0～1に収める)
    public static float Liner(float t, bool isClamp)
    {
        return isClamp ? Mathf.Clamp01(t) : t;
    }

    //エルミート曲線(始点p0,始点の速度v0,終点p1,終点の速度v1)
    public static Vector3 Hermitian(Vector3 p0, Vector3 v0, Vector3 p1, Vector3 v1, float t)
    {
        float t2 = t * t, t3 = t2 * t;
        return p0 * (2f * t3 - 3f * t2 + 1f) + v0 * (t3 - 2f * t2 + t) + p1 * (-2f * t3 + 3f * t2) + v1 * (t3 - t2);
    }
}
