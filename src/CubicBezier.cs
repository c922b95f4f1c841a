using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Cubic Bezier with end points a and d and handles b and c.
/// </summary>
[System.Serializable]
public class CubicBezier
{
	public Vector3 a, b, c, d;
	
	public CubicBezier(Vector3 a, Vector3 b, Vector3 c, Vector3 d)
	{
		this.a = a;
		this.b = b;
		this.c = c;
		this.d = d;
	}

	/// <summary>
	/// These are static, so each GetAdaptivePointList call overwrites them for every curve.
	/// </summary>
	static float minSegmentLenSqr = .5f;
	static float maxSegmentLenSqr = 20.0f;
	static float maxSegmentArc = 5.0f; // in degrees

	// position at time t - normal equation.
	public Vector3 Position(float t)
	{
		// t is not clamped; t = 0 gives a, t = 1 gives d.
		float oneMinusT = 1.0f - t;
		float tSq = t * t;
		float oneMinusTSq = oneMinusT * oneMinusT;
		float oneMinusTCb = oneMinusTSq * oneMinusT;
		float tCb = tSq * t;

		Vector3 P = oneMinusTCb * a;	  			// 4th.3rd
		P += (3.0f * oneMinusTSq * t) * b;	// 3rd.2nd.1st
		P += (3.0f * oneMinusT * tSq) * c;	// 2nd.1st

		P += tCb * d;

		return P;
	}

	/// <summary>
	/// Direction at time 't' - normalized
	/// </summary>
	public Vector3 Direction(float t)
	{
		// At t = 0 the derivative is 3(b - a), so a handle on its end point gives a zero vector
		// after normalizing.
		float tSq = t * t;
		
		//outgoing control .. starting point
		Vector3 pP = a * 3;
		Vector3 pG = b * 3;
		Vector3 qG = c * 3;

		// 1st derivative: B`(t)=3(1−t)^2(G0−P0)+6(1−t)t(G1−G0)+3t^2(P1−G1)
		 return ((3.0f * (d - qG + pG - a) * tSq)
				+ (2.0f * (qG - (pG * 2.0f) + pP) * t)
				+ (pG - pP)).normalized;
	}

	public CubicBezier Reversed
	{
		get { return new CubicBezier(d, c, b, a); }
	}
	
	/// <summary>
	/// Points carry the curve parameter in w. The list starts with a at 0 and leaves out d, so
	/// callers add the end point.
	/// </summary>
	public List<Vector4> GetAdaptivePointList(float minSegmentLength, float maxSegmentLength, float maxSegmentAngle)
	{
		minSegmentLenSqr = minSegmentLength * minSegmentLength;
		maxSegmentLenSqr = maxSegmentLength * maxSegmentLength;
		maxSegmentArc = maxSegmentAngle;

		List<Vector4> pointList = new List<Vector4>();
		pointList.Add(new Vector4(a.x, a.y, a.z, 0));
		SubdivideCubicSpline(pointList, a, b, c, d, 0f, 1f);

		return pointList;
	}

	void SubdivideCubicSpline(List<Vector4> points, Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, float tStart, float tEnd)
	{
		// v1 + v2 + v3 equals p4 - p1, the chord, and serves as the segment length.
		Vector3 v1 = p2 - p1;
		Vector3 v2 = p3 - p2;
		Vector3 v3 = p4 - p3;
		
		float d_sqr = (v1 + v2 + v3).sqrMagnitude;
		// Too short to split further, however sharp the bend.
		if (d_sqr < minSegmentLenSqr) // minimum length
			return;
		// Short enough and nearly straight: the two bend angles add up to less than maxSegmentArc
		// degrees.
		if (d_sqr < maxSegmentLenSqr && Vector3.Angle(v1, v2) + Vector3.Angle(v2, v3) < maxSegmentArc) // maximum Length
			return;
		
		// De Casteljau split at the middle: p1, l_2, l_3, p and p, r_3, r_2, p4 trace the same
		// curve as the whole.
		Vector3 l_2 = (p1 + p2) * 0.5f;		// midpoint 1-2
		Vector3 h = (p2 + p3) * 0.5f;		// midpoint 2-3
		Vector3 r_2 = (p3 + p4) * 0.5f;		// midpoint 3-4
		Vector3 l_3 = (l_2 + h) * 0.5f;		// midpoint 12-23
		Vector3 r_3 = (h + r_2) * 0.5f;		// midpoint 23-34
		Vector3 p = (l_3 + r_3) * 0.5f;		// midpoint 123-234
		
		float tMid = Mathf.Lerp(tStart, tEnd, 0.5f);
		
		// Left half, then the midpoint, then the right half keeps the list ordered by t.
		SubdivideCubicSpline(points, p1, l_2, l_3, p, tStart, tMid);
		points.Add(new Vector4(p.x, p.y, p.z, tMid));
		SubdivideCubicSpline(points, p, r_3, r_2, p4, tMid, tEnd);
	}
	
	// return a cuvre which is the old curve transformed with a new matrix
	public CubicBezier TransformCurve(Transform transform)
	{
		return new CubicBezier(transform.TransformPoint(a), transform.TransformPoint(b), transform.TransformPoint(c), transform.TransformPoint(d));
	}
	
	public CubicBezier OffsetCurve(Vector3 offset)
	{
		return new CubicBezier(a + offset, b + offset, c + offset, d + offset);
	}
	
	public override string ToString ()
	{
		return base.ToString ()+ string.Format (" [{0},{1},{2},{3}]",a,b,c,d);
	}
}
