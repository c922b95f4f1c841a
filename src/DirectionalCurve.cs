/*
 * Turns a list of local-space control transforms into a smooth chain of cubic Bezier segments, one
 * per neighboring pair. It then samples those segments into the inherited point list.
 * GetBezierCurves places the handles and converts them to world space through parentTransform.
 * UpdatePoints subdivides each segment adaptively, blends rotation and scale by each sample's
 * parameter, and appends the final control point. It then hands the result to SetPoints, which
 * rebuilds the cumulative lengths.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DirectionalCurve : DirectionalLine
{
	[SerializeField]
	public float tension = 0.5f;				// this value is suitable for catmull-rom spline

	[SerializeField]
	public float subdivisionAngle = 5.0f;		// this subdivide the curve so the angle between two segement is less then the specified value.


	[SerializeField]
	public List<SimpleTransform> controlPoints = new List<SimpleTransform>();
	
	public DirectionalCurve ()
	{
		Init ();
	}
	
	public static float scaleHandleSize = 0.5f;
	public void Init()
	{
		controlPoints = new List<SimpleTransform>();
		// Control Points - Start / End
		controlPoints.Add(new SimpleTransform(Vector3.zero, Quaternion.identity, Vector3.one));
		// The defaults are a start at the local origin and an end two units forward.
		controlPoints.Add(new SimpleTransform(Vector3.forward * 2, Quaternion.identity, Vector3.one));
	}
	
	public int PointCount
	{
		get
		{
			// Counts sampled points, not control points.
			return points.Count;
		}
	}
	
	// parentTransform defines our coordinate system for this curve.
	public List<CubicBezier> GetBezierCurves(Transform parentTransform)
	{
		// A single control point yields no segments.
		if (controlPoints.Count < 1)
			Init();

		float spline_tension = tension;

		List<CubicBezier> curves = new List<CubicBezier>();

		for (int i = 0; i < controlPoints.Count - 1; i++)
		{
			Vector3 bezierPoint1 = controlPoints[i].position;
			Vector3 bezierPoint2 = controlPoints[i + 1].position;
			Vector3 bezierHandle1;
			Vector3 bezierHandle2 = Vector3.zero;

			// Interior handles follow the neighbors. Example: tension 0.5 with points at x = 0, 1,
			// 3 puts segment 1's first handle at 1 + 3 * 0.25 = 1.75.
			if (i > 0)
				bezierHandle1 = bezierPoint1 + (bezierPoint2 - controlPoints[i - 1].position) * 0.5f * spline_tension;
			else if (controlPoints.Count > 2)
			{
				Vector3 handleDir = controlPoints[i + 2].position - bezierPoint1;
				// The first segment has no previous point, so the direction toward the point two
				// ahead is reflected across the segment direction.
				bezierHandle1 = bezierPoint1 - Vector3.Reflect(handleDir * 0.33f * spline_tension, (bezierPoint2 - bezierPoint1).normalized);
			}
			else
				bezierHandle1 = bezierPoint1 + (bezierPoint2 - bezierPoint1) * spline_tension;
				
			if (i < controlPoints.Count - 2)
				bezierHandle2 = bezierPoint2 - (controlPoints[i + 2].position - bezierPoint1) * 0.5f * spline_tension;
			else if (controlPoints.Count > 2)
			{
				Vector3 handleDir = controlPoints[i - 1].position - bezierPoint2;
				bezierHandle2 = bezierPoint2 - Vector3.Reflect(handleDir * 0.33f * spline_tension, (bezierPoint2 - bezierPoint1).normalized);
			}
			else
				bezierHandle2 = bezierPoint2 - (bezierPoint2 - bezierPoint1) * spline_tension;
			
			CubicBezier c = new CubicBezier(
				parentTransform.TransformPoint(bezierPoint1),
				parentTransform.TransformPoint(bezierHandle1),
				parentTransform.TransformPoint(bezierHandle2),
				parentTransform.TransformPoint(bezierPoint2)
				);
			
			curves.Add(c);
		}
		return curves;
	}
	
	public void UpdatePoints(Transform parentTransform)
	{
		List<CubicBezier> curves = GetBezierCurves(parentTransform);

		Quaternion parentRot = parentTransform.rotation;

		List<SimpleTransform> newPoints = new List<SimpleTransform>();

		for (int i = 0; i < controlPoints.Count - 1; i++)
		{
			// This call overwrites the subdivision limits held in static fields shared by every
			// CubicBezier. Each list starts with the segment's start point but never includes its
			// end, so joins are not duplicated.
			List<Vector4> adaptivePoints = curves[i].GetAdaptivePointList(0.01f, 100f, subdivisionAngle);
			foreach (Vector4 p in adaptivePoints)
				newPoints.Add(new SimpleTransform(p, parentRot * Quaternion.Lerp(controlPoints[i].rotation, controlPoints[i+1].rotation, p.w), Vector3.Lerp(controlPoints[i].scale, controlPoints[i+1].scale, p.w)));
		}
		// The final end point is added here because no sampled list contains it.
		SimpleTransform point = controlPoints.GetLast();
		newPoints.Add(new SimpleTransform(parentTransform.TransformPoint(point.position), parentRot * point.rotation, point.scale));

		SetPoints(newPoints);
	}
}
