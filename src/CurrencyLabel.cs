/*
 * Keeps its UILabel showing the player's formatted soft-currency balance, refreshing when enabled
 * and on each ShopService currency-change event while enabled.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class CurrencyLabel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnEnable() {
		Refresh();
		ShopService.OnSoftCurrencyChange += ShopService_OnSoftCurrencyChange;
	}

	void OnDisable() {
		ShopService.OnSoftCurrencyChange -= ShopService_OnSoftCurrencyChange;
	}

	void ShopService_OnSoftCurrencyChange ()
	{
		Refresh();
	}

	void Refresh() {
		// Without a ServiceManager instance the label keeps its previous text.
		if(ServiceManager.Instance == null) {
			return;
		}
		GetComponent<UILabel>().text = ServiceManager.Settings.formatSoftCurrency(ProfileManager.GetSoftCurrency());
	}
}
