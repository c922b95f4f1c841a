/*
 * Shows the formatted soft-currency balance in value and refreshes it on menu open and on
 * currency-change events while enabled. On ShopService's not-enough-currency event it replays
 * attentionTween, and its add button opens the shop.
 */
using UnityEngine;

public class CurrencyPanel : MonoBehaviour {
	void OnEnable() {
		ShopService.OnSoftCurrencyChange += ShopService_OnSoftCurrencyChange;
		ShopService.OnNotEnoughSoftCurrency += ShopService_OnNotEnoughSoftCurrency;
	}

	void OnDisable() {
		ShopService.OnSoftCurrencyChange -= ShopService_OnSoftCurrencyChange;
		ShopService.OnNotEnoughSoftCurrency -= ShopService_OnNotEnoughSoftCurrency;
	}

	void ShopService_OnSoftCurrencyChange ()
	{
		Debug.Log("refreshing");
		Refresh();
	}

	void ShopService_OnNotEnoughSoftCurrency() {
		DrawAttention();
	}

	void OnMenuOpen() {
		Refresh();
	}

	private void DrawAttention() {
		// Resetting first makes the tween restart from the beginning even if it is mid-play or
		// already finished.
		attentionTween.ResetToBeginning();
		attentionTween.PlayForward();
	}

	public UILabel value;
	public UITweener attentionTween;

	public void OnClick_Add() {
		GlobalUI.Shop();
	}
	// Use this for initialization
	void Start () {
	
	}

	public void Refresh() {
		value.text = ServiceManager.Settings.formatSoftCurrency(ProfileManager.GetSoftCurrency()); 
	} 
}
