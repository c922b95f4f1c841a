using System;
using System.Collections.Generic;

/// <summary>
/// Platform store: fetches the product list, buys one product and restores earlier purchases.
/// Each result arrives on the event and on the call's own callback.
/// </summary>
public interface IBillingService
{
	event Action<bool, IAPProduct> onPurchaseComplete;
	event Action<bool> onRestoreComplete;
	event Action<bool, List<IAPProduct>> onFetchComplete;

	bool hasData { get; }

	void Init();
	void Fetch(List<string> ids, Action<bool, List<IAPProduct>> callback = null);
	void Purchase(IAPProduct product, bool consumable, Action<bool, IAPProduct> callback = null);
	void RestorePurchases(Action<bool> callback = null);
}
