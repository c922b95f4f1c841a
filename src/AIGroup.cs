/// <summary>
/// Pack position an AI racer chases: the front, middle or back target point, or the close one.
/// </summary>
public enum AIGroup
{
	Front,
	Middle,
	Back,
	Close
}
