/// <summary>
/// Result of a league event. The value of None to ThreeStar is its star count; Quit lies below
/// None, so no star test counts it.
/// </summary>
public enum EventResultType
{
	Quit = -1,
	None = 0,
	OneStar = 1,
	TwoStar = 2,
	ThreeStar = 3
}
