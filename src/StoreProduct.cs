/*
 * Asset for a store product with platform-specific ids; its soft-currency amount is looked up
 * through RemoteConfigController.
 */
using UnityEngine;

public class StoreProduct : ScriptableObject
{
	public string productId;
	public bool   isConsumable;
	public bool   isDiscount;
	public int    order;
	public string androidProductId;
	public string iosProductId;
	public int    defaultSoftCurrency;
	public string unlockKey;

	public int softCurrency
	{
		get { return RemoteConfigController.GetSoftCurrency(this); }
	}

	public string deviceProductId
	{
		// Returns productId itself, not either platform-specific id.
		get { return productId; }
	}
}
