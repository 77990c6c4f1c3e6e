using UnityEngine;

/// <summary>
/// 三次贝塞尔曲线：p0 起点，p1、p2 控制点，p3 终点，都在同一个坐标空间。
/// GetPointAtTime(0) is p0 and GetPointAtTime(1) is p3.
/// </summary>
public class Bezier
{
    private Vector3 p0;
    private Vector3 p1;
    private Vector3 p2;
    private Vector3 p3;

    public Bezier(Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3)
    {
        p0 = v0;
        p1 = v1;
        p2 = v2;
        p3 = v3;
    }

    /// <summary>
    /// Point at t in [0, 1]: (1-t)^3 p0 + 3(1-t)^2 t p1 + 3(1-t) t^2 p2 + t^3 p3.
    /// </summary>
    public Vector3 GetPointAtTime(float t)
    {
        float u = 1f - t;
        float uu = u * u;
        float tt = t * t;
        return p0 * (uu * u) + p1 * (3f * uu * t) + p2 * (3f * u * tt) + p3 * (tt * t);
    }
}
