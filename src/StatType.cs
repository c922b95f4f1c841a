/// <summary>
/// The upgradable vehicle stats. Profile keys hold the member names, so renaming one orphans its
/// saved upgrades.
/// </summary>
public enum StatType
{
	Acceleration,
	Speed,
	Handling,
	Special
}
