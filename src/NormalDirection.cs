/// <summary>
/// Whether generated surfaces keep their normals or flip them. The generators pass Normal and
/// NormalDirectionExtension.Apply tests Outward, so the two names are one value.
/// </summary>
public enum NormalDirection
{
	Normal = 0,
	Outward = Normal,
	Flipped
}
