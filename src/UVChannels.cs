/// <summary>
/// The UV sets a UVMap provides, as UVMap.Channels reports them.
/// </summary>
public enum UVChannels
{
	None,
	First,
	FirstAndSecond,
	FirstAndLightmap,
	All
}
