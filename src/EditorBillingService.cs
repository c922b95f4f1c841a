/*
 * Billing service that answers every request at once with no store: Fetch succeeds with an empty
 * product list and sets hasData, Purchase reports failure with a null product, and
 * RestorePurchases reports failure, each raising its event before the optional callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EditorBillingService : IBillingService
{
	public event Action<bool, IAPProduct> onPurchaseComplete;
	public event Action<bool> onRestoreComplete;
	public event Action<bool, List<IAPProduct>> onFetchComplete;
	
	private bool fetched;
	
	public EditorBillingService()
	{
		
	}

	public bool hasData
	{
		get
		{
			return fetched;
		}
	}

	public void Init()
	{
	}

	public void Fetch(List<string> ids, Action<bool, List<IAPProduct>> callback = null)
	{
		fetched = true;
		// Raised without a null check, so a handler must be subscribed before Fetch is called; the
		// callback gets its own new empty list.
		onFetchComplete(true, new List<IAPProduct>());

		if (callback != null) callback(true, new List<IAPProduct>());
	}

	public void Purchase(IAPProduct product, bool consumable, Action<bool, IAPProduct> callback = null)
	{
		onPurchaseComplete(false, null);

		if (callback != null) callback(false, null);
	}

	public void RestorePurchases(Action<bool> callback = null)
	{
		if (onRestoreComplete != null) onRestoreComplete(false);
		if (callback != null) callback(false);
	}
}
