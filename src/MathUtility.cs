using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Math helpers shared by the track surfaces, pads, curves and GUI drawing.
/// </summary>
public static class MathUtility
{
	/// <summary>
	/// Eases from 'from' to 'to' as t goes 0..1 (t is clamped).
	/// </summary>
	public static float Interpolate(float from, float to, float t, InterpolationMode mode)
	{
		switch(mode)
		{
			case InterpolationMode.Smooth:
				return Mathf.SmoothStep(from, to, t);
			default:
				return Mathf.Lerp(from, to, t);
		}
	}

	/// <summary>
	/// Fractional part: 2.25 gives 0.25, -0.25 gives 0.75.
	/// </summary>
	public static float FractPart(float x)
	{
		return x - Mathf.Floor(x);
	}

	/// <summary>
	/// One minus the fractional part.
	/// </summary>
	public static float RFractPart(float x)
	{
		return 1f - FractPart(x);
	}

	/// <summary>
	/// Where p projects onto the line a-b, as a fraction of a-b: 0 at a, 1 at b, below 0 before a.
	/// A segment of no length gives 0.
	/// </summary>
	public static float PointAlongSegment(Vector3 p, Vector3 a, Vector3 b)
	{
		Vector3 ab = b - a;
		float lengthSqr = ab.sqrMagnitude;

		if(lengthSqr <= 0f)
			return 0f;

		return Vector3.Dot(p - a, ab) / lengthSqr;
	}

	/// <summary>
	/// One cubic Bezier per neighbouring pair of control points (local to parent), in world space.
	/// Inner points get Catmull-Rom handles, half the chord between their neighbours scaled by
	/// tension; the two end points get handles along their one chord.
	/// </summary>
	public static List<CubicBezier> MakePolylineCurves(List<Vector3> controlPoints, float tension, Transform parent)
	{
		List<CubicBezier> curves = new List<CubicBezier>();
		int last = controlPoints.Count - 1;

		for(int i = 0; i < last; i++)
		{
			Vector3 start = controlPoints[i];
			Vector3 end = controlPoints[i + 1];

			Vector3 startTangent = (i > 0 ? end - controlPoints[i - 1] : end - start) * 0.5f * tension;
			Vector3 endTangent = (i + 1 < last ? controlPoints[i + 2] - start : end - start) * 0.5f * tension;

			curves.Add(new CubicBezier(
				parent.TransformPoint(start),
				parent.TransformPoint(start + startTangent),
				parent.TransformPoint(end - endTangent),
				parent.TransformPoint(end)));
		}

		return curves;
	}
}
