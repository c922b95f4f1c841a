/*
 * Behaves like EditorBillingService: Fetch reports success with an empty list and marks hasData
 * true, while Purchase and RestorePurchases report failure, each raising its event before the
 * optional callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class iOSBillingService : IBillingService
{
	private bool fetched;
	public iOSBillingService()
	{

	}

	public bool hasData
	{
		get
		{
			return fetched;
		}
	}

	public event Action<bool, IAPProduct> onPurchaseComplete;
	public event Action<bool, List<IAPProduct>> onFetchComplete;
	public event Action<bool> onRestoreComplete;

    public void Init()
    {
    }

	public void Fetch(List<string> ids, Action<bool, List<IAPProduct>> callback = null)
	{
		fetched = true;
		onFetchComplete(true, new List<IAPProduct>());

		if (callback != null) callback(true, new List<IAPProduct>());
	}

	public void Purchase (IAPProduct product, bool consumable, Action<bool, IAPProduct> callback = null)
	{
		// Raised without a null check, so onPurchaseComplete needs a subscriber before Purchase;
		// the product handed back is null.
		onPurchaseComplete (false, null);

		if (callback != null) callback (false, null);

	}

	public void RestorePurchases(Action<bool> callback = null)
	{
		if (onRestoreComplete != null) onRestoreComplete(false);
		if (callback != null) callback(false);
	}
}
