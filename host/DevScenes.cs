// The developer build (`--dev`): the developer tools as the code places them. DevManager's pages
// (profile, shop, analytics...) and GameManager's Options button reach the services and the Global menus
// directly, and DevManager loads nothing (LoadGame is empty), so they sit beside the services, kept
// across scenes, with PerformanceManager showing its frame rate: their OnGUI draws over every scene.
// DevLeagueHelper drives a LeagueMapController, so it sits on each league map.
// Also the host's `remote` command, the remote config's answers:
//   remote                      prints the coins each store product grants (StoreProduct.softCurrency)
//   remote KEY VALUE            the remote config (RpsData) holds the integer VALUE for KEY
//                               (e.g. PRODUCT_SOFT_CURRENCY_coins_small), then prints as above
using System;
using System.Globalization;
using UnityEngine;

namespace Host
{
	public static class DevScenes
	{
		// Set by Scenes.Start: the developer build.
		public static bool devBuild;

		public static void Register()
		{
			foreach (var map in new[] { "LeagueMap1", "LeagueMap2" })
				Scenes.Extend(map, LeagueHelper);
		}

		// Called by Services.Build in the developer build, with the kept services object.
		public static void Build(GameObject services)
		{
			var tools = Kit.Make("Developer", services);
			tools.AddComponent<DevManager>();
			tools.AddComponent<GameManager>();
			tools.AddComponent<PerformanceManager>().showFPS = true;
		}

		// The map just built (the newest LeagueMapController) gets its arrow keys.
		static void LeagueHelper()
		{
			var maps = UnityEngine.Object.FindObjectsOfType<LeagueMapController>();
			var map = maps[maps.Length - 1];
			map.gameObject.AddComponent<DevLeagueHelper>().controller = map;
		}

		public static void Remote(string[] words)
		{
			if (words.Length == 3)
			{
				int value;
				if (!int.TryParse(words[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
					throw new FormatException();
				RemoteConfigController.Instance.GetComponent<RpsData>().SetVariable(words[1], value);
			}
			else if (words.Length != 1)
				throw new FormatException();
			foreach (StoreProduct product in ServiceManager.Settings.storeItems)
				Console.WriteLine("Product " + product.productId + " grants " + product.softCurrency + " coins");
		}
	}
}
