/*
 * Keeps the player's soft and hard currency in ProfileManager and charges it for boosts, vehicles,
 * skins and stat upgrades. Each Add or Set call writes through to ProfileManager and then raises
 * the matching change event, so listeners can refresh. All purchase overloads share one private
 * Purchase(PricingTier), which takes only soft currency. Around that call they report start,
 * complete or fail to AnalyticsController, and vehicles, skins and upgrades are unlocked in
 * ProfileManager only after payment succeeds. Rewards and store products credit soft currency only
 * when their amount is positive.
 */
using UnityEngine;

public static class ShopService  {

	// Define a single delegate
	public delegate void OnCurrenyChangeHandler();
	
	// This is our event instance. When people want to register with our event they
	// will do it through this instance
	public static event OnCurrenyChangeHandler OnSoftCurrencyChange;
	public static event OnCurrenyChangeHandler OnHardCurrencyChange;

	public delegate void OnNotEnoughCreditsHandler();
	public static event OnNotEnoughCreditsHandler OnNotEnoughSoftCurrency;
	public static event OnNotEnoughCreditsHandler OnNotEnoughHardCurrency;


	// Currency Wallet Operations

	public static void AddHardCurrency(int value){
		Debug.Log("Adding hard currency " + value);
		ProfileManager.AddHardCurrency(value);
		// An event with no subscribers is null, and invoking it would throw a
		// NullReferenceException, so each raise is guarded.
		if (OnHardCurrencyChange!=null)
			OnHardCurrencyChange();
	}
	public static void SetHardCurrency(int value){
		Debug.Log("Settings hard currency " + value);
		ProfileManager.SetHardCurrency(value);
		if (OnHardCurrencyChange!=null)
			OnHardCurrencyChange();
	}
	public static int GetHardCurrency(){
		return ProfileManager.GetHardCurrency();
	}

	/// <summary>
	/// Negative values spend currency; the private Purchase charges by passing the negated price
	/// here, so the change event fires for spending too.
	/// </summary>
	public static void AddSoftCurrency(int value){
		Debug.Log("Adding soft currency " + value);
		ProfileManager.AddSoftCurrency(value);
		if (OnSoftCurrencyChange!=null)
			OnSoftCurrencyChange();
	}
	public static void SetSoftCurrency(int value){
		Debug.Log("Settings soft currency " + value);
		ProfileManager.SetSoftCurrency(value);
		if (OnSoftCurrencyChange!=null)
			OnSoftCurrencyChange();
	}
	public static int GetSoftCurrency(){
		return ProfileManager.GetSoftCurrency();
	}


	/// <summary>
	/// Free tiers succeed without touching the wallet or raising any event. Otherwise the balance
	/// must cover the price: with 100 coins and a price of 100 the balance drops to 0 and the call
	/// returns true, while with 99 it fails and raises OnNotEnoughSoftCurrency. Hard currency is
	/// never consulted here.
	/// </summary>
	private static bool Purchase(PricingTier tier){
		if (tier.isFree)
			return true;
		
		if (GetSoftCurrency() >= tier.value){
			AddSoftCurrency(-tier.value);
			return true;
		}

		if (OnNotEnoughSoftCurrency!=null)
			OnNotEnoughSoftCurrency();
		return false;
	}


	/// <summary>
	/// There is no ownership check for boosts, so every call charges again. Analytics identify the
	/// item by boost.name.
	/// </summary>
	public static bool Purchase(RaceBoost boost){

		AnalyticsController.Instance.StartShopPurchase(boost.price,"boost",boost.name);
		if (Purchase(boost.price)){
			AnalyticsController.Instance.CompleteShopPurchase(boost.price,"boost",boost.name);
			return true;
		}
		
		AnalyticsController.Instance.FailShopPurchase(boost.price,"boost",boost.name);
		return false;
	}

	public static bool Purchase(Vehicle vehicle){
		// A vehicle that is already unlocked returns true at once, with no charge and no
		// analytics.
		if (ProfileManager.isVehicleUnlocked(vehicle))
			return true;

		AnalyticsController.Instance.StartShopPurchase(vehicle.price,"vehicle",vehicle.id);
		if (Purchase(vehicle.price)){
			AnalyticsController.Instance.CompleteShopPurchase(vehicle.price,"vehicle",vehicle.id);
			// The unlock comes after the completion analytics and only on a successful charge, so
			// a failed payment leaves the vehicle locked.
			ProfileManager.UnlockVehicle(vehicle);
			return true;
		}
		AnalyticsController.Instance.FailShopPurchase(vehicle.price,"vehicle",vehicle.id);
		return false;
	}

	public static bool Purchase(Vehicle vehicle, Vehicle.Skin skin){
		if (ProfileManager.isSkinUnlocked(vehicle, skin))
			return true;

		// The analytics id joins the vehicle id and the skin id with an underscore, because skin
		// ids alone are scoped to their vehicle.
		AnalyticsController.Instance.StartShopPurchase(skin.price,"skin",vehicle.id + "_" + skin.id);
		if (Purchase(skin.price)){
			AnalyticsController.Instance.CompleteShopPurchase(skin.price,"skin",vehicle.id + "_" + skin.id);
			ProfileManager.UnlockSkin(vehicle, skin);
			return true;
		}
		AnalyticsController.Instance.FailShopPurchase(skin.price,"skin",vehicle.id + "_" + skin.id);
		return false;
	}

	/// <summary>
	/// Unlike vehicles and skins there is no already-owned check. The price tier is looked up per
	/// stat from the vehicle on every call.
	/// </summary>
	public static bool PurchaseStatUpgrade(Vehicle vehicle, StatType stat){
		PricingTier tier = vehicle.getUpgradePriceTier(stat);
		AnalyticsController.Instance.StartShopPurchase(tier,"upgrade", vehicle.id + "_" + stat.ToString());
		if (Purchase(tier)){
			AnalyticsController.Instance.CompleteShopPurchase(tier,"upgrade", vehicle.id + "_" + stat.ToString());
			ProfileManager.UnlockUpgrade(vehicle, stat, true);
			return true;
		}
		AnalyticsController.Instance.FailShopPurchase(tier,"upgrade", vehicle.id + "_" + stat.ToString());
		return false;
	}
	// Rewards
	public static void Apply(Reward reward){
		Debug.Log("Shop Service Applying Reward " + reward.rewardId);
		// Zero or negative amounts are ignored. Only soft currency from the reward is applied
		// here.
		if (reward.softCurrency>0){
			AddSoftCurrency(reward.softCurrency);
		}
	}

	public static void Apply(StoreProduct p){

		Debug.Log("Shop Service Applying Purchase " + p.productId);
		// The same positive-only rule as for rewards applies to store products.
		if (p.softCurrency>0){
			AddSoftCurrency(p.softCurrency);
		}

	}

}
