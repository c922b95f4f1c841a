/// <summary>
/// Order in which the mesh builders store each triangle's corners.
/// </summary>
public enum TriangleWinding
{
	Clockwise,
	CounterClockwise
}
