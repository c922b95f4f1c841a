/// <summary>
/// Kind of league event; every member is its own bit, so masks of kinds can be tested with HasFlag.
/// </summary>
[System.Flags]
public enum RaceEventType
{
	ClassicRace = 1,
	TimeExtension = 2,
	TimeTrial = 4
}
