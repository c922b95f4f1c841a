/// <summary>
/// States of RaceController; each runs the coroutine named after it plus "State". Every member is
/// its own bit, so masks of states can be tested with HasFlag.
/// </summary>
[System.Flags]
public enum RaceControllerState
{
	Loading = 1,
	PreStart = 2,
	Countdown = 4,
	Racing = 8,
	Finished = 16,
	PostRace = 32
}
