/// <summary>
/// Progress of a league event, stored by value in the profile.
/// </summary>
public enum EventState
{
	Locked,
	Unlocked,
	Complete
}
