/*
 * Buys the doubler product when the button is clicked. It checks connectivity first. If no store
 * product data is loaded, it fetches that data in a coroutine that polls isFetching behind a
 * loading dialog, then runs the shared purchase action. That action shows a wait dialog and, one
 * second after the store callback, dismisses it and reports failure if the purchase did not
 * succeed.
 */
using UnityEngine;
using System.Collections;

public class CoinDoublerButton : MonoBehaviour
{
	private bool tweenIn;
	
	public StoreProduct doublerProduct;
	
	void Awake()
	{
		
	}
	
	void OnClick()
	{
		if(!Dialogs.CheckInternet())
		{
			return;
		}
		System.Action doPurchase = () =>
		{
			// A null entry means the product is not in the fetched data, so a refetch is started
			// and the user is told the shop could not load.
			StoreController.ProductEntry doubler = StoreController.Instance.GetProduct(doublerProduct.productId);
			if(doubler == null)
			{
				StoreController.Instance.Fetch();
				Dialogs.FetchProductDataFailed(delegate { });
			}
			else
			{
				Dialogs.PurchasingWait();
				StoreController.Instance.Purchase(doubler, delegate(bool ok, StoreProduct p)
				{
					StartCoroutine(DismissDialog(doubler, ok));
				});
			}
		};
		
		if(!StoreController.Instance.hasProductData)
		{
			Dialogs.FetchingProductData();
			
			StartCoroutine(FetchPurchaseData(delegate(bool ok)
			{
				if(ok)
				{
					DialogManager.Dismiss();
					
					doPurchase();
				}
				else
				{
					DialogManager.Dismiss();
					
					Dialogs.FetchProductDataFailed(delegate { });
				}
			}));
		}
		else
		{
			doPurchase();
		}
	}
	
	IEnumerator FetchPurchaseData(System.Action<bool> callback)
	{
		StoreController.Instance.Fetch();
		
        while (StoreController.Instance.isFetching)
		{
			yield return null;
		}
		
		callback(StoreController.Instance.hasProductData);
    }
	
	IEnumerator DismissDialog(StoreController.ProductEntry product, bool ok)
	{
	     yield return new WaitForSeconds(1);
		
		DialogManager.Dismiss();
		if(ok)
		{
		}
		else
		{
			Dialogs.PurchaseFailed();
		}
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
