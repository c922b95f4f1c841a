/*
 * Keeps the player's progress in PlayerPrefs: currencies, unlock flags, event states and results,
 * gates, rewards, and the selected league, vehicle and skin. Most keys come from format templates
 * filled with ids. Boolean flags all pass through UnlockKey, isUnlocked and SetUnlocked, which
 * store 1 or 0 under a PROFILE_UNLOCK_ prefix. InitDataIfRequired wipes the data when the stored
 * data version differs from the settings, and it seeds the default league and vehicle class
 * unlocks that the unlock checks read. Writes stay in memory until Commit saves them.
 */
using UnityEngine;

public class ProfileManager : MonoBehaviour
{
	public static readonly string UNLOCK_DOUBLER = "doubler";
    public static readonly string UNLOCK_AD_FREE = "adfree";

	static readonly string KEY_DATA_VERSION = "DATA_VERSION";
	/// <summary>
	/// Templates are filled by string.Format with ids, so for league l1 and event e2 the event
	/// state key becomes STATE_LEAGUE_l1_EVENT_e2.
	/// </summary>
	static readonly string KEY_LEAGUE_LAST_SELECTION = "LEAGUE_SELECTION_{0}";
	static readonly string KEY_UNLOCK = "PROFILE_UNLOCK_{0}";
	static readonly string KEY_HARD_CURRENCY = "PROFILE_HARD_CURRENCY";
	static readonly string KEY_SOFT_CURRENCY = "PROFILE_SOFT_CURRENCY";
    static readonly string KEY_LEAGUE_UNLOCK = "LEAGUE_{0}";
    static readonly string KEY_VEHICLE_CLASS_UNLOCK = "VEHICLE_CLASS_{0}";
    static readonly string KEY_VEHICLE_UNLOCK = "VEHICLE_{0}";
	static readonly string KEY_VEHICLE_STAT_PROGRESSION = "VEHICLE_PROGRESSION_{0}_{1}";
	static readonly string KEY_LEAGUE_EVENT_STATE = "STATE_LEAGUE_{0}_EVENT_{1}";
	static readonly string KEY_LEAGUE_EVENT_RESULT = "STATE_LEAGUE_{0}_RESULT_{1}";
    static readonly string KEY_LEAGUE_GATE_OPEN = "OPEN_LEAGUE_{0}_GATE_{1}";
    static readonly string KEY_LEAGUE_GATE_UNLOCK = "UNLOCK_LEAGUE_{0}_GATE_{1}";
    static readonly string KEY_LEAGUE_REWARD_CLAIMED = "CLAIMED_LEAGUE_{0}_REWARD_{1}";
    static readonly string KEY_LEAGUE_REWARD_UNLOCK = "UNLOCK_LEAGUE_{0}_REWARD_{1}";
    static readonly string KEY_HAS_IAP_NOTIFICATION = "HAS_IAP_NOTIFICATION";


	static readonly string KEY_HAS_PLAYED_RACE = "HAS_PLAYED_RACE";
    static readonly string KEY_SKIN_UNLOCKED = "SKIN_UNLOCK_{0}_{1}";
    static readonly string KEY_STAT_UNLOCKED = "STAT_UNLOCK_{0}_{1}";
    static readonly string KEY_ACTIVE_VEHICLE = "ACTIVE_VEHICLE_{0}";
    static readonly string KEY_ACTIVE_LEAGUE = "ACTIVE_LEAGUE";
    static readonly string KEY_ACTIVE_SKIN = "ACTIVE_SKIN_{0}";
    static readonly string KEY_CONTRAIL_UNLOCKED = "CONTRAIL_UNLOCK_{0}_{1}";
	static readonly string KEY_ACTIVE_CONTRAIL = "ACTIVE_CONTRAIL_{0}";

	void Awake()
	{
	}
	
	/// <summary>
	/// Unlock flags get a second prefix: UnlockVehicle on id v1 formats VEHICLE_v1, which is then
	/// stored as PROFILE_UNLOCK_VEHICLE_v1.
	/// </summary>
	static string UnlockKey(string key) {
		return string.Format(KEY_UNLOCK, key);
	}
	
	static bool isUnlocked (string key) {
		string unlockKey = UnlockKey(key);
		// Only a stored 1 counts, so a missing key and a 0 written by SetUnlocked(false) both read
		// as locked.
		return PlayerPrefs.HasKey(unlockKey) && PlayerPrefs.GetInt(unlockKey) == 1 ? true : false;
	}
	
	static void SetUnlocked (string key, bool isUnlocked = true) {
		PlayerPrefs.SetInt(UnlockKey (key), isUnlocked ? 1 : 0);
	}


	public static int GetHardCurrency() {
		if (!PlayerPrefs.HasKey(KEY_HARD_CURRENCY)) {
			return 0;
		}
		
		return PlayerPrefs.GetInt (KEY_HARD_CURRENCY);
	}
	
	/// <summary>
	/// Adds to the stored total, treating a missing key as 0; a negative value subtracts.
	/// </summary>
	public static void AddHardCurrency (int value) {
		Debug.Log("PlayerProfile: Added " + value + " hard currency");
		PlayerPrefs.SetInt(KEY_HARD_CURRENCY, GetHardCurrency () + value);
	}
	
	public static void SetHardCurrency (int value) {
		PlayerPrefs.SetInt(KEY_HARD_CURRENCY, value);
	}
	
	public static int GetSoftCurrency() {
		if (!PlayerPrefs.HasKey(KEY_SOFT_CURRENCY)) {
			return 0;
		}
		
		return PlayerPrefs.GetInt (KEY_SOFT_CURRENCY);
	}
	
	public static void AddSoftCurrency (int value) {
		PlayerPrefs.SetInt(KEY_SOFT_CURRENCY, GetSoftCurrency () + value);
	}
	
	public static void SetSoftCurrency (int value) {
		PlayerPrefs.SetInt (KEY_SOFT_CURRENCY, value);
	}

	/// <summary>
	/// The setters here only change PlayerPrefs in memory. Save writes these changes to disk, along
	/// with those of any other class that uses PlayerPrefs.
	/// </summary>
	public static void Commit() {
		Debug.Log("Saving player profile");
		PlayerPrefs.Save();
	}

	/// <summary>
	/// DeleteAll clears every PlayerPrefs key, including the options and settings of other classes,
	/// the data version and the DATA_INIT marker, before the default unlocks are seeded again.
	/// </summary>
	public static void Reset() {
		Debug.LogWarning ("Resetting all data");
		PlayerPrefs.DeleteAll();
		SetDefaultData();
	}
	
	/// <summary>
	/// A reward or product with no unlock key changes nothing here.
	/// </summary>
	public static void Apply(Reward reward) {
		Debug.Log("Profile Manager Applying Reward " + reward.rewardId);
		if (!string.IsNullOrEmpty(reward.unlockKey)) {
			SetUnlocked(reward.unlockKey);
		}
	}
    
    public static bool isRewardUnlocked(Reward reward) {
        if(!string.IsNullOrEmpty(reward.unlockKey)) {
            return isUnlocked(reward.unlockKey);
        }

        return false;
    }
	
	public static void Apply(StoreProduct product) {
		Debug.Log("Profile Manager Applying Purchase " + product.productId);
		if (!string.IsNullOrEmpty(product.unlockKey)) {
			SetUnlocked (product.unlockKey);
		}
	}
	
	/// <summary>
	/// A quit event changes nothing. Otherwise a result other than None completes the event, and
	/// the tier's coins are added, twice when the doubler is unlocked, so a 100-coin tier then
	/// gives 200.
	/// </summary>
	public static void Apply(EventResult eventResult, EventResultType prevResult) {
        if (!eventResult.wasQuit) {
            if (eventResult.result != EventResultType.None) {
                CompleteEvent(eventResult.league, eventResult.leagueEvent, eventResult.result);
            }

            AddSoftCurrency(eventResult.tier.coins);

            // apply doubler bonus
            if (doubleUnlocked) {
                AddSoftCurrency(eventResult.tier.coins);
            }
        }
	}

    /// <summary>
    /// Adds the tier's coins once more, the same extra amount that Apply adds when the doubler is
    /// already unlocked.
    /// </summary>
    public static void ApplyDoublerPurchaseAtSummary(EventResult eventResult) {
        // apply doubler bonus
        AddSoftCurrency(eventResult.tier.coins);
    }
	
	public static int GetVehicleProgression(StatType stat, Vehicle vehicle) {
		string key = string.Format(KEY_VEHICLE_STAT_PROGRESSION, vehicle.id, stat);
		
		if (!PlayerPrefs.HasKey(key))
		{
			return 0;
		}
		
		return PlayerPrefs.GetInt(key);
	}
    
	public static void SetVehicleProgression(StatType stat, Vehicle vehicle, int value) {
		string key = string.Format(KEY_VEHICLE_STAT_PROGRESSION, vehicle.id, stat);
		
		PlayerPrefs.SetInt(key, value);
	}
    
    /// <summary>
    /// A vehicle with a free price counts as unlocked with no stored key.
    /// </summary>
    public static bool isVehicleUnlocked (Vehicle vehicle) {
        return vehicle.price.isFree || isUnlocked(string.Format(KEY_VEHICLE_UNLOCK, vehicle.id));
	}

    /// <summary>
    /// A league or vehicle class marked coming soon reads as locked even when its unlock key is
    /// stored.
    /// </summary>
    public static bool isVehicleClassUnlocked (VehicleClass vehicleClass) {
        return !vehicleClass.isComingSoon && isUnlocked(string.Format(KEY_VEHICLE_CLASS_UNLOCK, vehicleClass.id));
	}
    
    public static bool isLeagueUnlocked (League league) {
        return !league.isComingSoon && isUnlocked(string.Format(KEY_LEAGUE_UNLOCK, league.id));
    }

    public static bool hasPlayedRace {
        get {return true;}
        set {SetUnlocked (KEY_HAS_PLAYED_RACE, value);}
    }

    public static bool hasIAPNotification {
        get { return isUnlocked(KEY_HAS_IAP_NOTIFICATION);}
        set { SetUnlocked(KEY_HAS_IAP_NOTIFICATION, value);}
    }

    public static bool isEventUnlocked (League league, AbstractEvent leagueEvent) {
        EventState eventState = GetEventState(league, leagueEvent);
        return eventState == EventState.Unlocked || eventState == EventState.Complete;
	}

    public static bool isEventComplete (League league, AbstractEvent leagueEvent) {
        EventState eventState = GetEventState(league, leagueEvent);
        return eventState == EventState.Complete;
	}

	/// <summary>
	/// Reading has a side effect: the first call for an event stores its initial state from
	/// leagueEvent.unlocked. After that, changes to that flag in the event data no longer affect
	/// the saved state until ResetEvent or a full reset.
	/// </summary>
	public static EventState GetEventState(League league, AbstractEvent leagueEvent) {
		string key = string.Format(KEY_LEAGUE_EVENT_STATE, league.id, leagueEvent.id);
		
		if (PlayerPrefs.HasKey(key))
		{
            return (EventState)PlayerPrefs.GetInt(key);
		}

        if (leagueEvent.unlocked) {
            PlayerPrefs.SetInt(key, (int)EventState.Unlocked);
            return EventState.Unlocked;
        } else {
            PlayerPrefs.SetInt(key, (int)EventState.Locked);
            return EventState.Locked;
        }
	}
    
	/// <summary>
	/// A missing result key means no recorded result, which isEventPlayed and the star totals treat
	/// as not played and zero stars.
	/// </summary>
	public static EventResultType? GetEventResult(League league, AbstractEvent leagueEvent) {
        if(!league || !leagueEvent) {
            return null;
        }

		string key = string.Format(KEY_LEAGUE_EVENT_RESULT, league.id, leagueEvent.id);

		if (PlayerPrefs.HasKey(key))
		{
            return (EventResultType)PlayerPrefs.GetInt(key);
		}
		
		return null;
	}

	/// <summary>
	/// A value of -1 marks a profile with no version, so InitDataIfRequired resets it unless the
	/// configured version is also -1.
	/// </summary>
	public static int GetDataVersion()
	{
		if (!PlayerPrefs.HasKey(KEY_DATA_VERSION))
		{
			return -1;
		}

		return PlayerPrefs.GetInt(KEY_DATA_VERSION);
	}

	public static void SetDataVersion(int version)
	{
		PlayerPrefs.SetInt(KEY_DATA_VERSION, version);
	}

    /// <summary>
    /// Only Locked moves to Unlocked, and an Unlocked or Complete event is left with a warning, so
    /// a completed event is not downgraded. The first read also stores an initial state if none
    /// existed.
    /// </summary>
    public static void UnlockEvent(League league, AbstractEvent leagueEvent) {
		EventState state = GetEventState(league, leagueEvent);
		if (state != EventState.Locked) {
			Debug.LogWarning("Unlocking event but in " + state);
			return;
		}

		string key = string.Format(KEY_LEAGUE_EVENT_STATE, league.id, leagueEvent.id);
        PlayerPrefs.SetInt(key, (int)EventState.Unlocked);
    }

    public static void SetDefaultMapSelection(League league, NodeController node) {
        PlayerPrefs.SetString(string.Format(KEY_LEAGUE_LAST_SELECTION, league.id), node.id);
    }

    /// <summary>
    /// Returns null for a null league or when no node was ever stored for it; otherwise returns the
    /// stored node id.
    /// </summary>
    public static string GetDefaultMapSelection(League league) {
        if(league == null) {
            return null;
        }

        string key = string.Format(KEY_LEAGUE_LAST_SELECTION, league.id);
        if(!PlayerPrefs.HasKey(key)) {
            return null;
        }

        return PlayerPrefs.GetString(key);
    }
    
    /// <summary>
    /// The event is always marked Complete, but the result is kept only when it beats the stored
    /// one by enum order. A stored 3 survives a new 2, and with nothing stored, any result above
    /// None is written.
    /// </summary>
    public static void CompleteEvent(League league, AbstractEvent leagueEvent, EventResultType result) {
		string stateKey = string.Format(KEY_LEAGUE_EVENT_STATE, league.id, leagueEvent.id);
        string resultKey = string.Format(KEY_LEAGUE_EVENT_RESULT, league.id, leagueEvent.id);

		EventResultType? prevResult = GetEventResult(league, leagueEvent);
        
		// set as complete
        PlayerPrefs.SetInt(stateKey, (int)EventState.Complete);

        // check for result
        if (result > (prevResult.HasValue ? (EventResultType)prevResult : EventResultType.None))
        {
	        PlayerPrefs.SetInt(resultKey, (int)result);
        }
    }

    /// <summary>
    /// Restores the event's starting state and deletes its result, so isEventPlayed turns false and
    /// its stars drop out of the totals.
    /// </summary>
    public static void ResetEvent(League league, AbstractEvent leagueEvent) {
        string stateKey = string.Format(KEY_LEAGUE_EVENT_STATE, league.id, leagueEvent.id);
        string resultKey = string.Format(KEY_LEAGUE_EVENT_RESULT, league.id, leagueEvent.id);

        PlayerPrefs.SetInt(stateKey, leagueEvent.unlocked ? (int)EventState.Unlocked : (int)EventState.Locked);
        PlayerPrefs.DeleteKey(resultKey);
    }

    /// <summary>
    /// Unlocking a league also unlocks its vehicle class, while LockLeague clears only the league
    /// flag.
    /// </summary>
    public static void UnlockLeague(League league) {
        SetUnlocked(string.Format(KEY_LEAGUE_UNLOCK, league.id));

        UnlockVehicleClass(league.vehicleClass);
    }

    public static void UnlockVehicleClass(VehicleClass vehicleClass) {
        SetUnlocked(string.Format(KEY_VEHICLE_CLASS_UNLOCK, vehicleClass.id));
    }

    public static void UnlockVehicle(Vehicle vehicle) {
        SetUnlocked(string.Format(KEY_VEHICLE_UNLOCK, vehicle.id));
    }
	
	public static void LockLeague (League league) {
		SetUnlocked(string.Format(KEY_LEAGUE_UNLOCK, league.id), false);
	}
    
    /// <summary>
    /// Gates have two independent flags, unlocked and open, each with its own key, and no method
    /// here sets both.
    /// </summary>
    public static bool isGateUnlocked(League league, string gateId) {
        return isUnlocked(string.Format(KEY_LEAGUE_GATE_UNLOCK, league.id, gateId));
    }

    public static void UnlockGate(League league, string gateId) {
        SetUnlocked(string.Format(KEY_LEAGUE_GATE_UNLOCK, league.id, gateId));
    }

    public static bool isGateOpen(League league, string gateId) {
        return isUnlocked(string.Format(KEY_LEAGUE_GATE_OPEN, league.id, gateId));
    }

    public static void OpenGate(League league, string gateId) {
        SetUnlocked(string.Format(KEY_LEAGUE_GATE_OPEN, league.id, gateId));
    }

    public static bool isLeagueRewardUnlocked(League league, Reward reward) {
        return isUnlocked(string.Format(KEY_LEAGUE_REWARD_UNLOCK, league.id, reward.rewardId));
    }

    public static void UnlockLeagueReward(League league, Reward reward) {
        SetUnlocked(string.Format(KEY_LEAGUE_REWARD_UNLOCK, league.id, reward.rewardId));
    }

    public static bool isLeagueRewardClaimed(League league, Reward reward) {
        return isUnlocked(string.Format(KEY_LEAGUE_REWARD_CLAIMED, league.id, reward.rewardId));
    }

    /// <summary>
    /// The claimed flag is logged and written only on the first claim; repeat calls do nothing.
    /// </summary>
    public static void ClaimLeagueReward(League league, Reward reward) {
            if(!isLeagueRewardClaimed(league, reward)) {
                Debug.Log("Claiming reward " + reward.rewardId);
                SetUnlocked(string.Format(KEY_LEAGUE_REWARD_CLAIMED, league.id, reward.rewardId));
            }
    }
    
    public static void LockVehicleClass (VehicleClass vehicleClass) {
        SetUnlocked(string.Format(KEY_VEHICLE_CLASS_UNLOCK, vehicleClass.id), false);
    }

    public static bool doubleUnlocked {
        get {return isUnlocked(UNLOCK_DOUBLER);}
        set {
            SetUnlocked(UNLOCK_DOUBLER, value);
        }
    }

    public static bool adFreeUnlocked {
        get {return isUnlocked(UNLOCK_AD_FREE);}
        set {
            SetUnlocked(UNLOCK_AD_FREE, value);
        }
    }

    /// <summary>
    /// Free skins and the default skin count as unlocked with no stored key.
    /// </summary>
    public static bool isSkinUnlocked (Vehicle vehicle, Vehicle.Skin skin) {
        return skin.price.isFree || skin.isDefault || isUnlocked(string.Format(KEY_SKIN_UNLOCKED, vehicle.id, skin.id));
	}

    /// <summary>
    /// A null current skin gives false; otherwise skins match by id, not by reference.
    /// </summary>
    public static bool isCurrentSkin (Vehicle vehicle, Vehicle.Skin skin) {
        Vehicle.Skin currentSkin = GetCurrentSkin(vehicle);
        if(currentSkin == null) {
            return false;
        }

        return currentSkin.id == skin.id;
    }
    
    public static void UnlockSkin(Vehicle vehicle, Vehicle.Skin skin) {
        SetUnlocked(string.Format(KEY_SKIN_UNLOCKED, vehicle.id, skin.id));
    }

    /// <summary>
    /// With no stored choice the vehicle's default skin is used; otherwise the stored id is
    /// resolved through vehicle.GetSkin.
    /// </summary>
    public static Vehicle.Skin GetCurrentSkin(Vehicle vehicle) {
        string key = string.Format(KEY_ACTIVE_SKIN, vehicle.id);
        if(!PlayerPrefs.HasKey(key)) {
            return vehicle.defaultSkin;
        }

        string skinId = PlayerPrefs.GetString(key);
        return vehicle.GetSkin(skinId);
    }

    public static void SetCurrentSkin(Vehicle vehicle, Vehicle.Skin skin) {
        string key = string.Format(KEY_ACTIVE_SKIN, vehicle.id);
        PlayerPrefs.SetString(key, skin.id);
    }

	/// <summary>
	/// Finds the stored id by a linear search of the settings' leagues. A missing key, or an id
	/// that matches none of them, falls back to the default league.
	/// </summary>
	public static League GetCurrentLeague() {
		string key = KEY_ACTIVE_LEAGUE;
		if(PlayerPrefs.HasKey(key)) {
			string leagueId = PlayerPrefs.GetString(key);
			foreach(League league in ServiceManager.Instance.settings.leagues) {
				if(league.id == leagueId) {
					return league;
				}
			}
		}

		return ServiceManager.Instance.settings.defaultLeague;
	}

	public static void SetCurrentLeague(League league) {
		string key = string.Format(KEY_ACTIVE_LEAGUE);
		PlayerPrefs.SetString(key, league.id);
	}

	/// <summary>
	/// A null league gives null. With no stored choice the first vehicle of the league's class is
	/// used, which needs a non-empty vehicle list.
	/// </summary>
	public static Vehicle GetCurrentVehicle(League league) {
        if(league == null) {
            return null;
        }

		string key = string.Format(KEY_ACTIVE_VEHICLE, league.id);
		if(!PlayerPrefs.HasKey(key)) {
			return league.vehicleClass.vehicles[0];
		}
		
		string vehicleId = PlayerPrefs.GetString(key);
		return league.vehicleClass.GetVehicle(vehicleId);
	}
	
	public static void SetCurrentVehicle(League league, Vehicle vehicle) {
		string key = string.Format(KEY_ACTIVE_VEHICLE, league.id);
		PlayerPrefs.SetString(key, vehicle.id);
    }

    /// <summary>
    /// A stored version that differs from the settings wipes all data and then stores the current
    /// version. The DATA_INIT marker runs SetDefaultData on a first run. After a wipe the marker is
    /// gone too, so the defaults are written once more with the same values.
    /// </summary>
    public static void InitDataIfRequired() {
        if (GetDataVersion() != ServiceManager.Instance.settings.dataVersion)
        {
            Reset();
            SetDataVersion(ServiceManager.Instance.settings.dataVersion);
        }
        
        if (!PlayerPrefs.HasKey("DATA_INIT"))
        {
            PlayerPrefs.SetInt("DATA_INIT", 1);
            SetDefaultData ();
        }
    }

    /// <summary>
    /// The doubler is set locked explicitly. Leagues and vehicle classes flagged unlocked in the
    /// settings get their flags, and each unlocked league also unlocks its class.
    /// </summary>
    static void SetDefaultData() {
        SetUnlocked(UNLOCK_DOUBLER, false);

        foreach(League league in ServiceManager.Settings.leagues) {
            if(league.unlocked) {
                UnlockLeague(league);
            }
        }

        foreach(VehicleClass vehicleClass in ServiceManager.Settings.vehicleClasses){
            if(vehicleClass.unlocked) {
                UnlockVehicleClass(vehicleClass);        
            }
        }
    }

    public static void UnlockUpgrade(Vehicle vehicle, StatType stat, bool unlocked = true) {
        SetUnlocked(string.Format(KEY_STAT_UNLOCKED, vehicle.id, stat), unlocked);
    }

    public static bool isUpgradeUnlocked(Vehicle vehicle, StatType stat) {
        // Stats for which vehicle.getAutoUgprade returns true count as unlocked with no stored
        // key.
        return vehicle.getAutoUgprade(stat) || isUnlocked(string.Format(KEY_STAT_UNLOCKED, vehicle.id, stat));
    }

    /// <summary>
    /// Each event is worth at most 3 stars, so a league of 4 events has a maximum of 12.
    /// </summary>
    public static int GetStarMax(League league) {
        return league.events.Count * 3;
    }

    public static int GetStarMax() {
        int total = 0;
        foreach(League league in ServiceManager.Settings.leagues) {
            total += GetStarMax(league);
        }

        return total;
    }

    public static int GetStarTotal() {
        int total = 0;
        foreach(League league in ServiceManager.Settings.leagues) {
            total += GetStarTotal(league);
        }

        return total;
    }

    /// <summary>
    /// Sums the integer value of each recorded result, and events with no result add 0. Results 3
    /// and 1 in a four-event league give 4 of a possible 12.
    /// </summary>
    public static int GetStarTotal(League league) {
        int total = 0;
        if(league.events == null) {
            return 0;
        }

        foreach(AbstractEvent ev in league.events) {
            EventResultType? result = GetEventResult(league, ev);
            if(result.HasValue) {
                total += (int)result;
            }
        }

        return total;
    }

    public static bool isEventPlayed(League league, AbstractEvent leagueEvent) {
        return GetEventResult(league, leagueEvent).HasValue;
    }
}
