/*
 * Evaluates a cubic Bezier segment from four control points: one method returns the point at
 * parameter t and the other the unit tangent there. Both methods keep no state and expect t in the
 * range 0 to 1.
 */
using UnityEngine;

/// <summary>
/// Useful geometry calculations.
/// </summary>
public static class Geometry
{	
	#region SPLINE
	public static Vector3 CubicBezierPosition(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        float oneMinusT = 1f - t;

        float tSq = t * t;
        float oneMinusTSq = oneMinusT * oneMinusT;
        float oneMinusTCb = oneMinusTSq * oneMinusT; //(1-t)^3
        float tCb = tSq * t;

        Vector3 position = oneMinusTCb * p0;

        position += 3f * oneMinusTSq * t * p1;
        position += 3f * oneMinusT * tSq * p2;
        position += tCb * p3;

        return position;
    }

    public static Vector3 CubicBezierDirection(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        float tSq = t * t;

        var v1 = p0 * 3f;
        var v2 = p1 * 3f;
        var v3 = p2 * 3f;

        // Expanded form of the derivative 3(1-t)²(p1-p0) + 6(1-t)t(p2-p1) + 3t²(p3-p2); at t=0 it
        // reduces to 3(p1-p0) before normalizing.
        return (3f * (p3 - v3 + v2 - p0) * tSq + 2 * (v3 - v2 * 2 + v1) * t + v2 - v1).normalized;
    }
    #endregion
}
