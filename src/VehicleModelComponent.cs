using UnityEngine;

/// <summary>
/// Marks a part of a vehicle model: a standard part, or the visual of one stat upgrade that swaps
/// with the standard part of that stat.
/// </summary>
public class VehicleModelComponent : MonoBehaviour
{
	public bool isUpgrade;
	public StatType stat;
	// A locked upgrade part shows the settings' highlight material in the hangar.
	public bool highlight;
	// Stays visible whether or not its stat is upgraded.
	public bool alwaysVisible;
}
