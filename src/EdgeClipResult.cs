/// <summary>
/// What is left of an edge clipped by GeoClipper's plane.
/// </summary>
public enum EdgeClipResult
{
	Culled,
	Retained,
	Clipped
}
