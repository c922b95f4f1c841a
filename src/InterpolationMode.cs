/// <summary>
/// Easing used by MathUtility.Interpolate.
/// </summary>
public enum InterpolationMode
{
	Linear,
	Smooth
}
