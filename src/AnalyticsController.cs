/*
 * Forwards gameplay, menu, store and advert events to two sinks at once: GA.API Design or Business
 * events with colon-joined names, and a LogFlurryEvent path that, in the code shown, only writes a
 * Debug.Log line when outputToLog is set. Callers reach it through the static Instance, which
 * Awake sets for the first component and OnDestroy clears only when that same component goes. Each
 * public method builds its event name from a fixed prefix plus Sub, and a matching private helper
 * turns the same arguments into a string dictionary for the log. IAP and league methods return
 * early on null input, so nothing is recorded for them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class AnalyticsController : MonoBehaviour
{
	public string iosFlurryKey = "YOUR_IOS_FLURRY_KEY";
	public string androidAndroidKey = "YOUR_ANDROID_FLURRY_KEY";

	/// <summary>
	/// When false, both LogFlurryEvent overloads do nothing, while the GA.API calls still run.
	/// </summary>
	public bool outputToLog = true;

	public static AnalyticsController Instance { get; private set; }

	private void OnDestroy()
	{
		// A duplicate component being destroyed must not clear the live instance.
		if (Instance != this)
		{
			return;
		}

		Instance = null;
	}

	public void LoadMenu(MenuType menu)
	{
		var param = new Dictionary<string, string>();
		param["type"] = menu.ToString();
		LogFlurryEvent("LoadMenu", param);

		// The enum is sent both as its name and as its numeric value, e.g. a member named Shop
		// with underlying value 2 gives "LoadMenu:Shop" and 2f.
		GA.API.Design.NewEvent("LoadMenu:" + menu, (float)menu);
	}

	void Awake()
	{
		// The first component to awake wins; later ones stay alive but are never exposed through
		// Instance.
		if (Instance != null)
		{
			return;
		}

		Instance = this;
	}

	private void LogFlurryEvent(string e)
	{
		if (outputToLog)
			Debug.Log("Flurry event: " + e);
	}

	/// <summary>
	/// Formats every pair as ("key"="value") inside brackets, e.g. {type: Shop} logs Flurry event:
	/// LoadMenu [("type"="Shop")]; an empty dictionary gives [].
	/// </summary>
	private void LogFlurryEvent(string e, Dictionary<string, string> param)
	{
		if (outputToLog)
		{
			var paramString = new StringBuilder();
			paramString.Append("[");
			foreach (var p in param)
			{
				paramString.Append("(\"");
				paramString.Append(p.Key);
				paramString.Append("\"=\"");
				paramString.Append(p.Value);
				paramString.Append("\")");
			}
			paramString.Append("]");
			Debug.Log("Flurry event: " + e + " " + paramString.ToString());
		}
	}

	private void LogIAPToFlurry(string eventName, StoreController.ProductEntry product)
	{
		var param = new Dictionary<string, string>();
		param["productId"] = product.storeProduct.productId;
		param["currencyCode"] = product.iapProduct.currencyCode;
		param["value"] = product.iapProduct.price;
		// Concatenates with no separator, so USD and 0.99 become USD0.99.
		param["formattedValue"] = product.iapProduct.currencyCode + product.iapProduct.price;
		LogFlurryEvent(eventName, param);
	}

	/// <summary>
	/// Converts a price string to hundredths by parsing it as a float, multiplying by 100 and
	/// truncating, e.g. "2.50" gives 250; if parsing fails TryParse leaves value at 0, so the
	/// result is 0.
	/// </summary>
	private int GetValue(string code, string valueString)
	{
		var value = 0f;
		if (float.TryParse(valueString, out value))
		{
			value *= 100;
		}
		return (int)value;
	}

	public void StartIAP(StoreController.ProductEntry product)
	{
		// All three parts are read below, so any null one skips both the log and the GA.API event.
		if (product == null || product.iapProduct == null || product.storeProduct == null)
			return;

		LogIAPToFlurry("StartIAP", product);

		// With productId gold_pack this sends iap:start:gold_pack, the currency code and the price
		// in hundredths from GetValue.
		GA.API.Business.NewEvent("iap:start" + Sub(product.storeProduct.productId), product.iapProduct.currencyCode, GetValue(product.iapProduct.currencyCode, product.iapProduct.price));
	}

	public void CompleteIAP(StoreController.ProductEntry product)
	{
		if (product == null || product.iapProduct == null || product.storeProduct == null)
			return;

		LogIAPToFlurry("CompleteIAP", product);
		GA.API.Business.NewEvent("iap:complete" + Sub(product.storeProduct.productId), product.iapProduct.currencyCode, GetValue(product.iapProduct.currencyCode, product.iapProduct.price));
	}

	public void FailIAP(StoreController.ProductEntry product)
	{
		if (product == null || product.iapProduct == null || product.storeProduct == null)
			return;

		LogIAPToFlurry("FailIAP", product);
		GA.API.Business.NewEvent("iap:fail" + Sub(product.storeProduct.productId), product.iapProduct.currencyCode, GetValue(product.iapProduct.currencyCode, product.iapProduct.price));
	}

	private void LogPurchaseToFlurry(PricingTier price, string eventName, string productType, string productCode)
	{
		var param = new Dictionary<string, string>();
		param["coins"] = price.value.ToString();
		param["productType"] = productType;
		param["productCode"] = productCode;
		LogFlurryEvent(eventName, param);
	}

	public void StartShopPurchase(PricingTier price, string productType, string productCode)
	{
		// Shop purchases carry the fixed currency label soft and the tier's value unchanged; e.g.
		// type car, code red gives shop:start:car:red.
		GA.API.Business.NewEvent("shop:start" + Sub(productType, productCode), "soft", price.value);
		LogPurchaseToFlurry(price, "ShopPurchaseStart", productType, productCode);
	}

	public void CompleteShopPurchase(PricingTier price, string productType, string productCode)
	{
		GA.API.Business.NewEvent("shop:success" + Sub(productType, productCode), "soft", price.value);
		LogPurchaseToFlurry(price, "ShopPurchaseComplete", productType, productCode);
	}

	public void FailShopPurchase(PricingTier price, string productType, string productCode)
	{
		GA.API.Business.NewEvent("shop:fail" + Sub(productType, productCode), "soft", price.value);
		LogPurchaseToFlurry(price, "ShopPurchaseFail", productType, productCode);
	}

	private void LogLeagueEventToFlurry(League league, AbstractEvent currentEvent, string e)
	{
		var param = new Dictionary<string, string>();
		param["league"] = league.id;
		param["event"] = currentEvent.id;
		LogFlurryEvent(e, param);
	}

	public void StartEvent(League league, AbstractEvent currentEvent)
	{
		if (league == null || currentEvent == null)
			return;

		GA.API.Design.NewEvent("race:start" + Sub(league.id, currentEvent.id));
		LogLeagueEventToFlurry(league, currentEvent, "StartEvent");
	}

	public void ReplayEvent(League league, AbstractEvent currentEvent)
	{
		if (league == null || currentEvent == null)
			return;

		// GA.API receives race:replay while the log uses the name RestartEvent, so consumers must
		// match the two separately.
		GA.API.Design.NewEvent("race:replay" + Sub(league.id, currentEvent.id));
		LogLeagueEventToFlurry(league, currentEvent, "RestartEvent");
	}

	public void WinEvent(League league, AbstractEvent currentEvent, EventResultType result)
	{
		if (league == null || currentEvent == null)
			return;

		GA.API.Design.NewEvent("race:win" + Sub(league.id, currentEvent.id));
		LogLeagueEventToFlurry(league, currentEvent, "WinEvent");
	}

	public void FailEvent(League league, AbstractEvent currentEvent)
	{
		if (league == null || currentEvent == null)
			return;

		GA.API.Design.NewEvent("race:fail" + Sub(league.id, currentEvent.id));
		LogLeagueEventToFlurry(league, currentEvent, "FailEvent");
	}

	public void AbandonAndRetryEvent(League league, AbstractEvent currentEvent)
	{
		if (league == null || currentEvent == null)
			return;

		GA.API.Design.NewEvent("race:abandon_retry" + Sub(league.id, currentEvent.id));
		LogLeagueEventToFlurry(league, currentEvent, "AbandonAndRetryEvent");
	}

	public void AbandonEvent(League league, AbstractEvent currentEvent)
	{
		if (league == null || currentEvent == null)
			return;

		GA.API.Design.NewEvent("race:abandon" + Sub(league.id, currentEvent.id));
		LogLeagueEventToFlurry(league, currentEvent, "AbandonEvent");
	}

	public void LeaveEvent(League league, AbstractEvent currentEvent)
	{
		if (league == null || currentEvent == null)
			return;

		GA.API.Design.NewEvent("race:leave" + Sub(league.id, currentEvent.id));
		LogLeagueEventToFlurry(league, currentEvent, "LeaveEvent");
	}

	private void LogVideoEventToFlurry(string eventName, string reward)
	{
		var param = new Dictionary<string, string>()
			{
				{ "reward", reward }
			};
		LogFlurryEvent(eventName, param);
	}

	public void VideoAdvertPrompt(string reward)
	{
		// The reward is appended after a colon without Sub, e.g. coins gives
		// ad:video:prompt:coins; a null reward leaves the name ending in a colon.
		GA.API.Design.NewEvent("ad:video:prompt:" + reward);
		LogVideoEventToFlurry("VideoAdPrompt", reward);
	}

	public void VideoAdvertView(string reward)
	{
		GA.API.Design.NewEvent("ad:video:view:" + reward);
		LogVideoEventToFlurry("VideoAdView", reward);
	}

	public void VideoAdvertSkip(string reward)
	{
		GA.API.Design.NewEvent("ad:video:skip:" + reward);
		LogVideoEventToFlurry("VideoAdSkip", reward);
	}

	public void VideoAdvertCancel(string reward)
	{
		GA.API.Design.NewEvent("ad:video:cancel:" + reward);
		LogVideoEventToFlurry("VideoAdCancel", reward);
	}

	public void IntersitialDisplay()
	{
		GA.API.Design.NewEvent("ad:interstitial");
		// No parameters, so the one-argument LogFlurryEvent overload is used.
		LogFlurryEvent("ViewInterstital");
	}
	
	/// <summary>
	/// Prefixes every argument with a colon and joins them, e.g. (a, b) gives :a:b; no arguments
	/// give an empty string and a null argument adds a bare colon.
	/// </summary>
	private static string Sub(params string[] events)
	{
		var res = string.Empty;
		foreach (var e in events)
			res += ":" + e;

		return res;
	}

}
