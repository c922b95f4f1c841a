// Stand-in for the GameAnalytics plug-in (its GA.API surface). Nothing is sent anywhere: each event
// received is printed as one line, "GA: design <eventName> [<value>]" or
// "GA: business <eventName> <currency> <amount>".
using System.Globalization;
using UnityEngine;

public static class GA
{
	public static class API
	{
		public static class Design
		{
			public static void NewEvent(string eventName)
			{
				Debug.Log("GA: design " + eventName);
			}

			public static void NewEvent(string eventName, float eventValue)
			{
				Debug.Log("GA: design " + eventName + " " + eventValue.ToString(CultureInfo.InvariantCulture));
			}
		}

		public static class Business
		{
			public static void NewEvent(string eventName, string currency, int amount)
			{
				Debug.Log("GA: business " + eventName + " " + currency + " " + amount);
			}
		}
	}
}
