/*
 * Holds one racer's setup: vehicle, skin index, AI group, the four upgrade flags and an optional
 * powerup ability. GenerateAIConfig builds an AI racer's setup by taking the next vehicle from a
 * shared queue, picking a random skin, assigning a group from the racer's index, and switching on
 * a random count of the upgrades the event allows. LoadPlayerConfig instead reads the upgrade
 * flags and the current skin from the player profile.
 */
using UnityEngine;
using System;

[Serializable]
public class RacerConfig
{
    public Vehicle vehicle;
    public float energy = 10;
    /// <summary>
    /// The powerup is null when there is none, and HasPowerup tests only for that.
    /// </summary>
    Ability powerupAbility;
    public int skinId;
    public AIGroup group;

    public bool hasSpeedUpgrade;
    public bool hasHandlingUpgrade;
    public bool hasAccelerationUpgrade;
    public bool hasBoostlUpgrade;

    public RacerConfig(Vehicle vehicle)
    {
        this.vehicle = vehicle;
    }

    public bool HasPowerup
    {
        get
        {
            return powerupAbility != null;
        }
    }

    public Ability GetPowerupAbility()
    {
        return powerupAbility;
    }

    /// <summary>
    /// Each call builds a new Ability from the config, replacing any powerup held before.
    /// </summary>
    public void SetPowerupAbility(AbilityConfig abilityConfig)
    {
        powerupAbility = new Ability(abilityConfig);
    }

    public void ClearPowerupAbility()
    {
        powerupAbility = null;
    }

    public static AIGroup GetGroupByIndex(int index, int count)
    {
        // The value returned by PercentageOf is split into quarters: below 0.25 is Front, below
        // 0.5 is Middle, below 0.75 is Back, and the rest is Close.
        float percent = ((float)index).PercentageOf(count - 1);

        if(percent < 0.25f)
        {
            return AIGroup.Front;
        }
        else if(percent < 0.5f)
        {
            return AIGroup.Middle;
        }
        else if(percent < 0.75f)
        {
            return AIGroup.Back;
        }
        else
        {
            return AIGroup.Close;
        }
    }

    public static RacerConfig GenerateAIConfig(int index, AbstractEvent e, System.Collections.Generic.Queue<Vehicle> vehicles)
    {
        // Each call takes one vehicle out of the caller's queue, so the queue must hold at least
        // one vehicle per AI racer.
        Vehicle vehicle = vehicles.Dequeue();
        RacerConfig config = new RacerConfig(vehicle);
        // The int overload of Random.Range excludes the upper bound, so any skin may be chosen.
        config.skinId = UnityEngine.Random.Range(0, vehicle.skins.Count);
        config.group = GetGroupByIndex(index, e.aiCount);
        // Random.value can be 0 or 1, so both the minimum and the maximum are reachable. For
        // example, min 1, max 3 and value 0.3 give Lerp 1.6, which rounds to 2.
        int upgradeCount = Mathf.RoundToInt(Mathf.Lerp(e.aiUpgradesMin, e.aiUpgradesMax, UnityEngine.Random.value));
        System.Collections.Generic.List<StatType> upgradeOptions = new System.Collections.Generic.List<StatType>();

        if (e.canHaveAccelerationUpgrades)
        {
            upgradeOptions.Add(StatType.Acceleration);
        }
        if (e.canHaveHandlingUpgrades)
        {
            upgradeOptions.Add(StatType.Handling);
        }
        if (e.canHaveSpecialUpgrades)
        {
            upgradeOptions.Add(StatType.Special);
        }
        if (e.canHaveSpeedUpgrades)
        {
            upgradeOptions.Add(StatType.Speed);
        }

        // Shuffling and then taking the first upgradeCount entries enables distinct random
        // upgrades, capped at however many the event allows.
        upgradeOptions.Shuffle();

        if (upgradeOptions.Count > 0)
        {
            for (int i = 0; i < upgradeCount && i < upgradeOptions.Count; i++)
            {
                switch (upgradeOptions[i])
                {
                    case StatType.Acceleration:
                        config.hasAccelerationUpgrade = true;
                        break;
                    case StatType.Handling:
                        config.hasHandlingUpgrade = true;
                        break;
                    case StatType.Special:
                        // The Special stat type sets the hasBoostlUpgrade flag.
                        config.hasBoostlUpgrade = true;
                        break;
                    case StatType.Speed:
                        config.hasSpeedUpgrade = true;
                        break;
                }
            }
        }

        return config;
    }

    public static RacerConfig LoadPlayerConfig(Vehicle currentVehicle)
    {
        RacerConfig config = new RacerConfig(currentVehicle);
        config.hasAccelerationUpgrade = ProfileManager.isUpgradeUnlocked(currentVehicle, StatType.Acceleration);
        config.hasHandlingUpgrade = ProfileManager.isUpgradeUnlocked(currentVehicle, StatType.Handling);
        config.hasBoostlUpgrade = ProfileManager.isUpgradeUnlocked(currentVehicle, StatType.Special);
        config.hasSpeedUpgrade = ProfileManager.isUpgradeUnlocked(currentVehicle, StatType.Speed);
        // The skin index is the position of the profile's current skin in the vehicle's skin list.
        config.skinId = currentVehicle.skins.IndexOf(ProfileManager.GetCurrentSkin(currentVehicle));

        return config;
    }
}
