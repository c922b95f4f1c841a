/// <summary>
/// What is left of a triangle clipped by GeoClipper's plane.
/// </summary>
public enum TriangleClipResult
{
	Culled,
	Triangle,
	ConvexQuad,
	Error
}
