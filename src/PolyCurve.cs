/*
 * Turns control points into a dense polyline. UpdatePoints gets cubic Bézier segments from
 * MathUtility using the tension and parent, and samples each segment adaptively by
 * subdivisionAngle. It then appends the last control point, transformed by the parent, and passes
 * the result to SetPoints, which rebuilds the inherited length table.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PolyCurve : PolyLine
{
	[SerializeField] public float tension = 0.5f;
	[SerializeField] public float subdivisionAngle = 5f;
	[SerializeField] public List<Vector3> controlPoints = new List<Vector3>();

	public PolyCurve()
	{
		Init();
	}

	public int PointCount
	{
		get{
			return points.Count;
		}
	}

	public void Init()
	{
		controlPoints = new List<Vector3>();
		controlPoints.Add(Vector3.zero);
		controlPoints.Add(Vector3.forward*2f);
	}

	public void UpdatePoints(Transform parent)
	{
		if(controlPoints.Count < 1)
			Init();

		List<Vector3> ppoints = new List<Vector3>();

		List<CubicBezier> curves = MathUtility.MakePolylineCurves(controlPoints, tension, parent);

		//Take all of the spline curves and flatten them into one polyline
		foreach(CubicBezier curve in curves)
		{
			List<Vector4> subpoints = curve.GetAdaptivePointList(0.01f, 100, subdivisionAngle);

			// Each sample is a Vector4, and only its x, y and z go into the Vector3 list.
			foreach(Vector4 pt in subpoints)
				ppoints.Add(pt);
		}
			
		//Add the end point
		ppoints.Add(parent.TransformPoint(controlPoints.GetLast()));

		SetPoints(ppoints);
	}
}
