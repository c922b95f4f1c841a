/*
 * Asset describing a vehicle: identity, prices, auto-upgrade flags, physics values for the base
 * and upgraded states, boost stat sets, ratings and skins. The nested Skin class holds one paint
 * option, and Rating holds 0 to 6 stats that GetValue maps to 0..1. Lookups by StatType pick the
 * matching field through switches. The skin getters fall back to the first or default skin when a
 * lookup misses.
 */
using System.Collections.Generic;
using UnityEngine;

public class Vehicle : ScriptableObject
{
	/// <summary>
	/// One paint option: standard and special materials, a price, a colour, a contrail, and flags
	/// for default and hidden.
	/// </summary>
	[System.Serializable]
	public class Skin
	{
		public string name;
		public string id;

		public Material materialStandard;
		public Material materialSpecial;

		public PricingTier price;

		public Color colour;

		public bool isDefault;

		public bool hidden;

		public Contrail contrail;
	}

	[System.Serializable]
	public class Rating
	{
		[Range(0, 6)] public int baseAccelerationStats = 0;
		[Range(0, 6)] public int baseSpeedStats        = 0;
		[Range(0, 6)] public int baseHandlingStats     = 0;
		[Range(0, 6)] public int baseBoostStats        = 0;

		[Range(0, 6)] public int upgradedAccelerationStats = 0;
		[Range(0, 6)] public int upgradedSpeedStats        = 0;
		[Range(0, 6)] public int upgradedHandlingStats     = 0;
		[Range(0, 6)] public int upgradedBoostStats        = 0;

		/// <summary>
		/// Picks the base or upgraded stat for the type and divides it by 6; e.g. an upgraded speed
		/// of 3 gives 0.5. StatType.Special reads the boost fields, and any other type gives 0.
		/// </summary>
		public float GetValue(StatType stat, bool isUgpraded)
		{
			int value;

			switch ( stat )
			{
				case StatType.Acceleration:
					value = isUgpraded ? upgradedAccelerationStats : baseAccelerationStats;
					break;

				case StatType.Speed:
					value = isUgpraded ? upgradedSpeedStats : baseSpeedStats;
					break;

				case StatType.Handling:
					value = isUgpraded ? upgradedHandlingStats : baseHandlingStats;
					break;

				case StatType.Special:
					value = isUgpraded ? upgradedBoostStats : baseBoostStats;
					break;

				default:
					value = 0;
					break;
			}

			// Casting to float first keeps the fraction; integer division would turn 3 / 6 into 0.
			return (float)value / 6;
		}
	}
    
    //Core Info
    public string id;
    public VehicleBrand brand;
    
    public VehicleModelController prefab;
    public string vehicleName;
    
    public PricingTier price;
    
	//Upgrades
	public PricingTier speedUpgradePrice;
	public PricingTier handlingUpgradePrice;
	public PricingTier accelerationUpgradePrice;
	public PricingTier specialUpgradePrice;

	/// <summary>
	/// Per-stat auto-upgrade flags, read through getAutoUgprade.
	/// </summary>
	public bool autoUpgradeSpeed;
	public bool autoUpgradeSpecial;
	public bool autoUpgradeAccel;
	public bool autoUpgradeHandling;

	//Ability
	public AbilityConfig abilityConfig;
	
	//Audio
	public AudioClip idleSound;
	public AudioClip engineSound;
	public AudioClip turnSound;
	
	//Stats
 	public float gravityStrength = 30;
	public float hoverStrength = 1;
	public float enginePower = 25;
    public float linearDrag = 0.02f;
	public float turnSpeed = 150;
	public float lateralDrag = 0.5f;
	public float accelerationPower = 20;
    public float decelerationPower = 10;
    
	//Upgrades
	public float upgradeHoverStrength = 1;
	public float upgradeLinearDrag = 0.02f;
	public float upgradeEnginePower = 45;
	public float upgradeTurnSpeed = 150;
	public float upgradeLateralDrag = 0.06f;
	public float upgradeAccelerationPower = 30;
    public float upgradeDecelerationPower = 10;

	//Boosts
	public VehicleStats defaultStats;
	public VehicleStats upgradeAccelerationStats;
	public VehicleStats upgradeSpeedStats;
	public VehicleStats upgradeHandlingStats;
	public VehicleStats upgradeBoostStats;

	//Ratings
	public Rating rating;

	//Customisation
	public List<Skin> skins;

	/// <summary>
	/// Returns the first skin flagged as default, or null when no skin is flagged or the list is
	/// empty.
	/// </summary>
	public Skin defaultSkin
	{
		get
		{
			foreach ( Skin skin in skins )
			{
				if ( skin.isDefault )
				{
					return skin;
				}
			}

			return null;
		}
	}

	/// <summary>
	/// An unknown id falls back to defaultSkin, which can itself be null.
	/// </summary>
	public Skin GetSkin(string id)
	{
		foreach ( Skin skin in skins )
		{
			if ( skin.id == id )
			{
				return skin;
			}
		}

		return defaultSkin;
	}

	public Skin GetSkin(int index)
	{
		// An out-of-range index, e.g. -1 or Count, falls back to the first skin and logs it; only
		// an empty list reaches defaultSkin, with a warning.
		if ( index >= 0 && index < skins.Count )
		{
			return skins[index];
		}

		if ( skins.Count > 0 )
		{
			Debug.Log("Loading Skin " + index + " for " + name);
			return skins[0];
		}

		Debug.LogWarning("Skin " + index + " for " + name + " not found, loading default skin");
		return defaultSkin;
	}

	public Skin GetSkinRandom()
	{
		if ( skins.Count > 0 )
		{
			// With int arguments Random.Range excludes the upper bound, so any index from 0 to
			// Count - 1 can be picked.
			return skins[Random.Range(0, skins.Count)];
		}
		else
		{
			return defaultSkin;
		}
	}
	
	/// <summary>
	/// Stat types not listed in the switch return false.
	/// </summary>
	public bool getAutoUgprade(StatType stat)
	{
		switch ( stat )
		{
			case StatType.Acceleration:
				return autoUpgradeAccel;

			case StatType.Speed:
				return autoUpgradeSpeed;

			case StatType.Handling:
				return autoUpgradeHandling;

			case StatType.Special:
				return autoUpgradeSpecial;

			default:
				return false;
		}
	}

	public int getUpgradePrice(StatType stat)
	{
		// Reads the value of the tier given by getUpgradePriceTier; stat types that method doesn't
		// list give a null tier.
		return getUpgradePriceTier(stat).value;
	}

	/// <summary>
	/// Each StatType maps to its own upgrade price field, with Special using specialUpgradePrice;
	/// unlisted types give null.
	/// </summary>
	public PricingTier getUpgradePriceTier(StatType stat)
	{
		switch ( stat )
		{
			case StatType.Acceleration:
				return accelerationUpgradePrice;

			case StatType.Speed:
				return speedUpgradePrice;

			case StatType.Handling:
				return handlingUpgradePrice;

			case StatType.Special:
				return specialUpgradePrice;

			default:
				return null;
		}
	}
}
