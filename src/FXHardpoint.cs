/*
 * Marks a transform as the attach point for one kind of effect, chosen by id.
 */
using UnityEngine;

public class FXHardpoint : MonoBehaviour
{
	/// <summary>
	/// The values are explicit and skip 1 and 2; serialized fields store the number, so changing a
	/// value changes saved data.
	/// </summary>
	public enum ID
	{
		Contrail = 0,
		AbilityTurbo = 3,
		AbilityShock = 4,
		AbilityStun = 5,
		EffectDebuff = 6,
		AbilitySpecial = 7,
		AbilityMagnet = 8,
		AbilityFastStart = 9
	}

	public ID id;
}
