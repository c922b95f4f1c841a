// Stand-in for the Vungle plug-in (video adverts). No advert is ever available: isAdvertAvailable answers
// false, displayAdvert shows nothing, and the advert events are never raised.
using System;
using UnityEngine;

public static class Vungle
{
	public static event Action onAdStartedEvent;
	public static event Action onAdEndedEvent;
	public static event Action<double, double> onAdViewedEvent;

	public static void init(string androidAppId, string iosAppId)
	{
	}

	public static bool isAdvertAvailable()
	{
		return false;
	}

	public static void displayAdvert(bool showCloseButtonOnIncentivized)
	{
		Debug.Log("Vungle: no advert to display");
	}
}
