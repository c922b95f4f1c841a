/*
 * Stores a 2D cubic Bezier as four points and evaluates its position and unit tangent at a
 * parameter t. The clamping methods and Reversed return new curves and leave this one unchanged.
 */
using UnityEngine;

public struct CubicBezier2D
{
	public Vector2 a, b, c, d;
	
	public CubicBezier2D(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
	{
		this.a = a;
		this.b = b;
		this.c = c;
		this.d = d;
	}
	
	// position at time t - normal equation.
	public Vector2 Position(float t)
	{
		// t = 0 yields a, t = 1 yields d; t = 0.5 weights the points 1/8, 3/8, 3/8, 1/8.
		float oneMinusT = 1.0f - t;
		float tSq = t * t;
		float oneMinusTSq = oneMinusT * oneMinusT;
		float oneMinusTCb = oneMinusTSq * oneMinusT;
		float tCb = tSq * t;

		Vector2 P = oneMinusTCb * a;	  			// 4th.3rd
		P += (3.0f * oneMinusTSq * t) * b;	// 3rd.2nd.1st
		P += (3.0f * oneMinusT * tSq) * c;	// 2nd.1st

		P += tCb * d;

		return P;
	}

	// return a normalized tangent direction for point at position t
	public Vector2 Direction(float t)
	{
		float tSq = t * t;
		
		//outgoing control .. starting point
		Vector2 pP = a * 3;
		Vector2 pG = b * 3;
		Vector2 qG = c * 3;

		// 1st derivative: B`(t)=3(1−t)^2(G0−P0)+6(1−t)t(G1−G0)+3t^2(P1−G1)
		 return ((3.0f * (d - qG + pG - a) * tSq)
				+ (2f * (qG - (pG * 2.0f) + pP) * t)
				+ (pG - pP)).normalized;
	}
	
	/// <summary>
	/// The local is named c, so the field must be reached through this.c.
	/// </summary>
	public CubicBezier2D Clamp01()
	{
		CubicBezier2D c;
		c.a = a.Clamp01();
		c.b = b.Clamp01();
		c.c = this.c.Clamp01();
		c.d = this.d.Clamp01();
		return c;
	}
	
	public CubicBezier2D Clamp(Vector2 min, Vector2 max)
	{
		CubicBezier2D c;
		c.a = a.Clamp(min, max);
		c.b = b.Clamp(min, max);
		c.c = this.c.Clamp(min, max);
		c.d = this.d.Clamp(min, max);
		return c;
	}

	/// <summary>
	/// Swapping the point order makes Position(t) equal the original's Position(1 - t).
	/// </summary>
	public CubicBezier2D Reversed
	{
		get
		{
			return new CubicBezier2D(d, c, b, a);
		}
	}
}
