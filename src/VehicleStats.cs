/*
 * Asset holding one set of vehicle physics values and three boost levels.
 */
using UnityEngine;

public class VehicleStats : ScriptableObject 
{
	public float linearDrag;
	public float lateralDrag;
	public float gravityStrength;
	public float enginePower;
	public float accelerationPower;
	public float decelerationPower;
	public float hoverStrength;
	public float turnSpeed;

	public BoostLevel boostLevel1;
	public BoostLevel boostLevel2;
	public BoostLevel boostLevel3;
 
	[System.Serializable]
	public struct BoostLevel
	{
		public float speed;
		public float duration;
		public float hoverForceFactor;

		public Color fxColor;

		/// <summary>
		/// Adds the upgrade's speed, duration and hover factor to this level's values and keeps
		/// this level's colour; e.g. a speed of 10 plus 5 gives 15. Returns a new struct and leaves
		/// this one unchanged.
		/// </summary>
		public BoostLevel Upgrade(BoostLevel upgradeBoost)
		{
			BoostLevel boostLevel = new BoostLevel();

			boostLevel.speed            = speed + upgradeBoost.speed;
			boostLevel.duration         = duration + upgradeBoost.duration;
			boostLevel.hoverForceFactor = hoverForceFactor + upgradeBoost.hoverForceFactor;
			boostLevel.fxColor          = fxColor;

			return boostLevel;
		}
	}
}
