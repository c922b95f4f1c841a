// The game's data objects, made in code as the engine's editor assets held them: the GameSettings
// asset and everything it refers to (leagues, events, victory conditions, the vehicle classes and their
// vehicles, prices, rewards, store products, race boosts and their ability configs).
// Art and prefabs are left null here; the host's scene builders set them (see the notes below).
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static class GameData
	{
		/// <summary>The GameSettings made by the last Create().</summary>
		public static GameSettings Settings { get; private set; }

		/// <summary>The boosts the boost shop sells (BoostButton.boost), made by the last Create().</summary>
		public static List<RaceBoost> Boosts { get; private set; }

		/// <summary>The doubler product (ShopUIController/CoinDoublerButton.doublerProduct), also in Settings.storeItems.</summary>
		public static StoreProduct DoublerProduct { get; private set; }

		// The ability configs, for the track's pads (BoostPad.abilityConfig, PowerupPad.abilityList).
		// Turbo needs no prefab; the others show an FX prefab (a GameObject with an FXController, and
		// for Stun a ProjectileStun as its projectile): prefab is null, set by the host's scene builders.
		public static AbilityTurbo Turbo { get; private set; }
		public static AbilityStun Stun { get; private set; }
		public static AbilityMagnet Magnet { get; private set; }
		public static AbilityEnergy Energy { get; private set; }
		public static AbilityShock Shock { get; private set; }

		public static GameSettings Create()
		{
			// Abilities and boosts
			Turbo = Make<AbilityTurbo>("AbilityTurbo");
			Turbo.id = FXHardpoint.ID.AbilityTurbo;
			Turbo.spriteName = "UI_Ability_Turbo";
			Turbo.turboPower = 20f;
			Turbo.duration = 2f;
			Turbo.particleSystemAlphaCurve = AnimationCurve.Linear(0, 1, 1, 0);
			Turbo.lineRendererWidthCurve = AnimationCurve.Linear(0, 1, 1, 0);
			Turbo.lineRendererTimeCurve = AnimationCurve.Linear(0, 0, 1, 1);
			Turbo.scaleCurve = AnimationCurve.Linear(0, 1, 1, 1);

			Stun = Make<AbilityStun>("AbilityStun");
			Stun.id = FXHardpoint.ID.AbilityStun;
			Stun.spriteName = "UI_Ability_Stun";
			Stun.radiusCurve = AnimationCurve.Linear(0, 0, 1, 1);
			Stun.alphaCurve = AnimationCurve.Linear(0, 1, 1, 0);
			Stun.prefab = null; // set by the host's scene builders

			Magnet = Make<AbilityMagnet>("AbilityMagnet");
			Magnet.id = FXHardpoint.ID.AbilityMagnet;
			Magnet.spriteName = "UI_Ability_Magnet";
			Magnet.radius = 10f;
			Magnet.duration = 10f;
			Magnet.prefab = null; // set by the host's scene builders

			Energy = Make<AbilityEnergy>("AbilityEnergy");
			Energy.id = FXHardpoint.ID.AbilitySpecial;
			Energy.spriteName = "UI_Ability_Energy";
			Energy.prefab = null; // set by the host's scene builders

			Shock = Make<AbilityShock>("AbilityShock");
			Shock.id = FXHardpoint.ID.AbilityShock;
			Shock.spriteName = "UI_Ability_Shock";
			Shock.radiusCurve = AnimationCurve.Linear(0, 0, 1, 1);
			Shock.layerMask.value = -1; // every layer: OverlapSphere finds the racers around
			// The share of a shocked racer's thrust taken away (Engine: 1 takes it all; the class's default of
			// 20 would drive the racer backwards at nineteen times its thrust).
			Shock.shockPower = 0.5f;
			Shock.prefab = null; // set by the host's scene builders

			RaceBoost videoBoost = Boost("BoostVideo", "Video Turbo", 0, Turbo);
			videoBoost.earnWithVideo = true;
			Boosts = new List<RaceBoost> {
				Boost("BoostTurbo", "Turbo Start", 100, Turbo),
				Boost("BoostMagnet", "Coin Magnet", 200, Magnet),
			};

			// The vehicle classes and their vehicles
			VehicleBrand brand = Make<VehicleBrand>("BrandSkyline");
			brand.brandName = "Skyline";

			Vehicle swift = MakeVehicle("swift", "Swift", brand, 0, 100, 25f, 20f, 140f, 3, 2, 3, 2);
			Vehicle kestrel = MakeVehicle("kestrel", "Kestrel", brand, 250, 150, 30f, 22f, 150f, 4, 4, 3, 3);
			Vehicle falcon = MakeVehicle("falcon", "Falcon", brand, 1000, 200, 36f, 25f, 160f, 5, 5, 4, 4);

			VehicleClass planes = Make<VehicleClass>("ClassStarter");
			planes.id = "starter";
			planes.title = "Starter Planes";
			planes.unlocked = true;
			planes.isComingSoon = false;
			planes.vehicles = new List<Vehicle> { swift, kestrel, falcon };
			planes.defaultVehicle = swift;

			// A second class, locked: nothing in the game unlocks a class, so the class select refuses it.
			Vehicle raptor = MakeVehicle("raptor", "Raptor", brand, 2000, 300, 42f, 28f, 170f, 5, 6, 5, 5);
			VehicleClass jets = Make<VehicleClass>("ClassJets");
			jets.id = "jets";
			jets.title = "Jet Racers";
			jets.unlocked = false;
			jets.isComingSoon = false;
			jets.vehicles = new List<Vehicle> { raptor };
			jets.defaultVehicle = raptor;

			// Leagues and their events
			League league1 = MakeLeague("league1", "Rookie League", "LeagueMap1", planes, true, 500);
			League league2 = MakeLeague("league2", "Pro League", "LeagueMap2", planes, false, 1000);

			ClassicRaceEvent classic1 = Make<ClassicRaceEvent>("L1_Classic");
			Fill(classic1, "l1_classic", "Harbour Dash", true, league1, 3, 3, 1001, 0.9f, 25, 100, 200, 300);
			classic1.laps = 2;

			TimeTrialEvent trial1 = Make<TimeTrialEvent>("L1_TimeTrial");
			Fill(trial1, "l1_time_trial", "Against the Clock", false, league1, 0, 0, 1002, 0.9f, 25, 100, 200, 300);
			trial1.laps = 3;
			// Lap-time thresholds for a loop of about 1 km flown at 30-40 m/s; three stars is the fastest.
			trial1.timeThreeStar = 30f;
			trial1.timeTwoStar = 36f;
			trial1.timeOneStar = 45f;

			TimeExtensionEvent extension1 = Make<TimeExtensionEvent>("L1_TimeExtension");
			Fill(extension1, "l1_time_extension", "Gate Runner", false, league1, 0, 0, 1003, 0.9f, 25, 100, 200, 300);
			extension1.timeGatePrefab = null; // set with the race prefabs (RacePrefabs.EnsureAssets: TimeEvents.TimeGatePrefab)
			// A gate about every 4-5 s adds 4 s, so the clock runs down: no gates reach ~1 km, a run of
			// gates goes further.
			extension1.startTime = 30f;
			extension1.timePerGate = 4f;
			extension1.gateSpacing = 150f;
			extension1.gateSpacingIncriment = 15f;
			extension1.distanceOneStar = 1200f;
			extension1.distanceTwoStar = 2000f;
			extension1.distanceThreeStar = 2600f;

			league1.events = new List<AbstractEvent> { classic1, trial1, extension1 };

			ClassicRaceEvent classic2 = Make<ClassicRaceEvent>("L2_Classic");
			Fill(classic2, "l2_classic", "Canyon Cup", true, league2, 5, 5, 2001, 1.1f, 50, 200, 350, 500);
			classic2.laps = 3;
			classic2.aiUpgradesMax = 2;
			classic2.canHaveHandlingUpgrades = true;
			classic2.canHaveSpecialUpgrades = true;

			TimeTrialEvent trial2 = Make<TimeTrialEvent>("L2_TimeTrial");
			Fill(trial2, "l2_time_trial", "Canyon Sprint", false, league2, 0, 0, 2002, 1.1f, 50, 200, 350, 500);
			trial2.laps = 3;
			trial2.timeThreeStar = 27f;
			trial2.timeTwoStar = 32f;
			trial2.timeOneStar = 40f;

			league2.events = new List<AbstractEvent> { classic2, trial2 };

			// Store products: a coin pack, the coin doubler and ad-free.
			StoreProduct coins = Product("ProductCoinPack", "coins_small", true, 0, 1000, null);
			DoublerProduct = Product("ProductDoubler", "coin_doubler", false, 1, 0, ProfileManager.UNLOCK_DOUBLER);
			StoreProduct adFree = Product("ProductAdFree", "ad_free", false, 2, 0, ProfileManager.UNLOCK_AD_FREE);

			// The settings asset
			GameSettings settings = Make<GameSettings>("GameSettings");
			settings.dataVersion = 1;
			settings.leagues = new List<League> { league1, league2 };
			settings.vehicleClasses = new List<VehicleClass> { planes, jets };
			settings.defaultLeague = league1;
			settings.defaultEvent = classic1;
			settings.defaultVehicle = swift;
			settings.videoBoost = videoBoost;
			settings.upgradeHighlight = null; // a Material: set by the host's scene builders if wanted
			settings.facebookLikeUrl = "http://www.example.com/racer/facebook-like";
			settings.twitterFollowUrl = "http://www.example.com/racer/twitter-follow";
			// An unlock key makes each social reward a one-time grant (ProfileManager.isRewardUnlocked).
			settings.facebookLikeReward = MakeReward("RewardFacebookLike", "facebook_like", 250, "facebook_like");
			settings.twitterFollowReward = MakeReward("RewardTwitterFollow", "twitter_follow", 250, "twitter_follow");
			settings.storeItems = new List<StoreProduct> { coins, DoublerProduct, adFree };
			// Scores, currency format and starting currencies keep the class defaults.

			Settings = settings;
			return settings;
		}

		static T Make<T>(string name) where T : ScriptableObject
		{
			T asset = ScriptableObject.CreateInstance<T>();
			asset.name = name;
			return asset;
		}

		static PricingTier Price(int value)
		{
			PricingTier tier = Make<PricingTier>(value == 0 ? "PriceFree" : "Price" + value);
			tier.value = value;
			return tier;
		}

		static RaceBoost Boost(string name, string title, int price, AbilityConfig ability)
		{
			RaceBoost boost = Make<RaceBoost>(name);
			boost.title = title;
			boost.price = Price(price);
			boost.earnWithVideo = false;
			boost.abilityConfig = ability;
			// Bought in the boost shop the race's intro ends in (after PreStart's ClearBoosts); fires once racing starts.
			boost.executionState = RaceControllerState.Racing;
			return boost;
		}

		static Reward MakeReward(string name, string rewardId, int softCurrency, string unlockKey)
		{
			Reward reward = Make<Reward>(name);
			reward.rewardId = rewardId;
			reward.softCurrency = softCurrency;
			reward.boost = false;
			reward.unlockKey = unlockKey;
			return reward;
		}

		static StoreProduct Product(string name, string productId, bool consumable, int order, int softCurrency, string unlockKey)
		{
			StoreProduct product = Make<StoreProduct>(name);
			product.productId = productId;
			product.androidProductId = productId;
			product.iosProductId = productId;
			product.isConsumable = consumable;
			product.isDiscount = false;
			product.order = order;
			product.defaultSoftCurrency = softCurrency;
			product.unlockKey = unlockKey;
			return product;
		}

		static League MakeLeague(string id, string title, string scene, VehicleClass vehicleClass, bool first, int rewardCoins)
		{
			League league = Make<League>(id == "league1" ? "League1" : "League2");
			league.id = id;
			league.title = title;
			league.scene = scene;
			league.vehicleClass = vehicleClass;
			league.isComingSoon = false;
			league.unlocked = first;
			league.isDefault = first;
			league.reward = MakeReward("Reward_" + id, id + "_reward", rewardCoins, null);
			return league;
		}

		/// <summary>
		/// The fields every event kind shares. In a classic race the AI take spawn points 0..aiCount-1
		/// and the player the point after them. Time trials and time extensions are flown alone (aiCount 0,
		/// the player on the first spawn point): their lap clock, best-lap ghost and gates are the
		/// player's, and every racer's lap or gate pass would count as the player's.
		/// </summary>
		static void Fill(AbstractEvent e, string id, string title, bool unlocked, League league, int aiCount,
			int playerSpawnIndex, int seed, float aiDifficulty, int coinsNone, int coinsOne, int coinsTwo, int coinsThree)
		{
			e.id = id;
			e.title = title;
			e.unlocked = unlocked;
			e.scene = "Track1"; // the one track scene the host builds
			e.aiCount = aiCount;
			e.aiLeauge = league;
			e.aiUpgradesMin = 0;
			e.aiUpgradesMax = 1;
			e.canHaveSpeedUpgrades = true;
			e.canHaveAccelerationUpgrades = true;
			e.canHaveHandlingUpgrades = false;
			e.canHaveSpecialUpgrades = false;
			e.progressResult = new List<AbstractEvent.ProgressData>();
			e.seed = seed;
			e.aiDifficulty = aiDifficulty;
			e.playerSpawnIndex = playerSpawnIndex;

			// Ascending tiers. The values are the normals the events give (time trial and extension:
			// 0, .33, .66, 1; classic: the tier value of its place), and the None tier at 0 makes
			// every normal find a tier (EventResult.tier/result would throw otherwise).
			VictoryCondition victory = Make<VictoryCondition>("Victory_" + id);
			victory.resultTiers = new List<VictoryCondition.ResultTier> {
				Tier(0f, EventResultType.None, coinsNone, "Try again"),
				Tier(0.33f, EventResultType.OneStar, coinsOne, "Bronze"),
				Tier(0.66f, EventResultType.TwoStar, coinsTwo, "Silver"),
				Tier(1f, EventResultType.ThreeStar, coinsThree, "Gold"),
			};
			e.victory = victory;
		}

		static VictoryCondition.ResultTier Tier(float value, EventResultType result, int coins, string thumbText)
		{
			VictoryCondition.ResultTier tier = new VictoryCondition.ResultTier();
			tier.value = value;
			tier.result = result;
			tier.coins = coins;
			tier.thumbText = thumbText;
			return tier;
		}

		/// <summary>
		/// A vehicle with its stats. Engine speeds: thrust reaches enginePower (m/s²) at
		/// accelerationPower - decelerationPower per second, and top speed is sqrt(enginePower /
		/// linearDrag): 25 gives about 35 m/s, reached in a few seconds. Upgrade stats are deltas
		/// added to the defaults (Engine.ApplyUpgrade).
		/// </summary>
		static Vehicle MakeVehicle(string id, string vehicleName, VehicleBrand brand, int price, int upgradePrice,
			float enginePower, float accelerationPower, float turnSpeed, int accel, int speed, int handling, int boost)
		{
			Vehicle vehicle = Make<Vehicle>("Vehicle_" + id);
			vehicle.id = id;
			vehicle.vehicleName = vehicleName;
			vehicle.brand = brand;
			vehicle.prefab = null; // a VehicleModelController prefab: set by the host's scene builders
			vehicle.price = Price(price);

			vehicle.speedUpgradePrice = Price(upgradePrice);
			vehicle.handlingUpgradePrice = Price(upgradePrice);
			vehicle.accelerationUpgradePrice = Price(upgradePrice);
			vehicle.specialUpgradePrice = Price(upgradePrice + 50);

			VehicleStats stats = Make<VehicleStats>("Stats_" + id);
			stats.linearDrag = 0.02f;
			stats.lateralDrag = 0.5f;
			stats.gravityStrength = 30f;
			stats.enginePower = enginePower;
			stats.accelerationPower = accelerationPower;
			stats.decelerationPower = 10f;
			stats.hoverStrength = 1f;
			stats.turnSpeed = turnSpeed;
			// Boost stages 1-3: extra forward force (m/s²) for a duration; hoverForceFactor 1 is neutral.
			stats.boostLevel1 = BoostLevel(15f, 1.5f, 1f, Color.cyan);
			stats.boostLevel2 = BoostLevel(20f, 2f, 1f, Color.yellow);
			stats.boostLevel3 = BoostLevel(25f, 2.5f, 1f, Color.red);
			vehicle.defaultStats = stats;

			VehicleStats upAccel = Make<VehicleStats>("UpgradeAcceleration_" + id);
			upAccel.accelerationPower = 8f;
			vehicle.upgradeAccelerationStats = upAccel;

			VehicleStats upSpeed = Make<VehicleStats>("UpgradeSpeed_" + id);
			upSpeed.enginePower = 8f;
			vehicle.upgradeSpeedStats = upSpeed;

			VehicleStats upHandling = Make<VehicleStats>("UpgradeHandling_" + id);
			upHandling.turnSpeed = 30f;
			upHandling.lateralDrag = 0.1f;
			vehicle.upgradeHandlingStats = upHandling;

			VehicleStats upBoost = Make<VehicleStats>("UpgradeBoost_" + id);
			upBoost.boostLevel1 = BoostLevel(5f, 0.5f, 0f, Color.white);
			upBoost.boostLevel2 = BoostLevel(5f, 0.5f, 0f, Color.white);
			upBoost.boostLevel3 = BoostLevel(5f, 0.5f, 0f, Color.white);
			vehicle.upgradeBoostStats = upBoost;

			Vehicle.Rating rating = new Vehicle.Rating();
			rating.baseAccelerationStats = accel;
			rating.baseSpeedStats = speed;
			rating.baseHandlingStats = handling;
			rating.baseBoostStats = boost;
			rating.upgradedAccelerationStats = accel + 1;
			rating.upgradedSpeedStats = speed + 1;
			rating.upgradedHandlingStats = handling + 1;
			rating.upgradedBoostStats = boost + 1;
			vehicle.rating = rating;

			// Skin materials and contrails are art: left null (no contrail is a valid choice).
			vehicle.skins = new List<Vehicle.Skin> {
				Skin("standard", "Standard", 0, Color.white, true),
				Skin("crimson", "Crimson", 150, Color.red, false),
			};
			return vehicle;
		}

		static VehicleStats.BoostLevel BoostLevel(float speed, float duration, float hoverForceFactor, Color color)
		{
			VehicleStats.BoostLevel level = new VehicleStats.BoostLevel();
			level.speed = speed;
			level.duration = duration;
			level.hoverForceFactor = hoverForceFactor;
			level.fxColor = color;
			return level;
		}

		static Vehicle.Skin Skin(string id, string name, int price, Color colour, bool isDefault)
		{
			Vehicle.Skin skin = new Vehicle.Skin();
			skin.id = id;
			skin.name = name;
			skin.price = Price(price);
			skin.colour = colour;
			skin.isDefault = isDefault;
			skin.hidden = false;
			return skin;
		}
	}
}
