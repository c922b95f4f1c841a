using UnityEngine;

/// <summary>
/// Debug drawing of curves, circles and arrows, as line segments through Debug.DrawLine.
/// </summary>
public static class DebugUtility
{
	/// <summary>
	/// The curve as 'segments' straight pieces from t = 0 to t = 1.
	/// </summary>
	public static void DrawCurve(CubicBezier curve, Color color, int segments, bool depthTest = false)
	{
		Vector3 previous = curve.Position(0);

		for(int i = 1; i <= segments; i++)
		{
			Vector3 next = curve.Position(((float)i).PercentageOf(segments));
			Debug.DrawLine(previous, next, color, 0f, depthTest);
			previous = next;
		}
	}

	/// <summary>
	/// A circle in the rotation's x-y plane (around its forward axis), as 'segments' chords; white
	/// when no colour is given.
	/// </summary>
	public static void DrawCircle(Vector3 center, Quaternion rotation, float radius, Color? color, int segments, bool depthTest = false)
	{
		Color lineColor = color ?? Color.white;
		Vector3 previous = center + rotation * (Vector3.up * radius);

		for(int i = 1; i <= segments; i++)
		{
			float angle = ((float)i).PercentageOf(segments) * 2f * Mathf.PI;
			Vector3 next = center + rotation * (new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0f) * radius);
			Debug.DrawLine(previous, next, lineColor, 0f, depthTest);
			previous = next;
		}
	}

	/// <summary>
	/// A shaft 'length' long along the rotation's forward axis, with two barbs 'headLength' long
	/// swept back from the tip by 'headAngle' degrees.
	/// </summary>
	public static void DrawArrow(Vector3 position, Quaternion rotation, float length, float headLength, float headAngle, Color color)
	{
		Vector3 forward = rotation * Vector3.forward;
		Vector3 tip = position + forward * length;

		Debug.DrawLine(position, tip, color);
		Debug.DrawLine(tip, tip + rotation * (Quaternion.Euler(0f, 180f + headAngle, 0f) * Vector3.forward) * headLength, color);
		Debug.DrawLine(tip, tip + rotation * (Quaternion.Euler(0f, 180f - headAngle, 0f) * Vector3.forward) * headLength, color);
	}
}
