/*
 * Keeps a value for Clockwise winding and otherwise mirrors it to 1 - value.
 */
using UnityEngine;

public static class TriangleWindingExtension {
	
	public static float ApplyForUV(this TriangleWinding winding, float value) {
		return (winding == TriangleWinding.Clockwise ? value : 1 - value);
	}
}
