/*
 * Checks ShopService buying a 300-coin vehicle on a reset host with a fresh prefs file. With
 * enough coins, the purchase spends them once and unlocks the vehicle. When short, it fails,
 * raises the shortfall event once and changes nothing.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ShopServiceTests
{
	readonly Vehicle vehicle;

	public ShopServiceTests()
	{
		EngineHost.Reset();
		EngineHost.prefsPath = Path.Combine(Directory.CreateTempSubdirectory().FullName, "prefs");
		// ShopService reports every purchase to analytics.
		new GameObject("Analytics").AddComponent<AnalyticsController>();

		vehicle = ScriptableObject.CreateInstance<Vehicle>();
		vehicle.id = "hawk";
		vehicle.price = ScriptableObject.CreateInstance<PricingTier>();
		vehicle.price.value = 300;
	}

	[Fact]
	public void PurchaseWithEnoughCoinsSpendsThemOnceAndUnlocks()
	{
		ShopService.SetSoftCurrency(500);

		Assert.True(ShopService.Purchase(vehicle));
		// A second purchase of an owned vehicle still reports success but spends nothing: 500 −
		// 300 = 200.
		Assert.True(ShopService.Purchase(vehicle));
		Assert.Equal(200, ShopService.GetSoftCurrency());
		Assert.True(ProfileManager.isVehicleUnlocked(vehicle));
	}

	[Fact]
	public void PurchaseWithoutEnoughCoinsFailsAndKeepsThem()
	{
		ShopService.SetSoftCurrency(299);
		int shortfalls = 0;
		ShopService.OnNotEnoughCreditsHandler onShort = () => shortfalls++;
		ShopService.OnNotEnoughSoftCurrency += onShort;
		try
		{
			Assert.False(ShopService.Purchase(vehicle));
		}
		finally
		{
			// The event is static, so the handler is removed in finally to keep it from firing in
			// later tests.
			ShopService.OnNotEnoughSoftCurrency -= onShort;
		}

		Assert.Equal(1, shortfalls);
		Assert.Equal(299, ShopService.GetSoftCurrency());
		Assert.False(ProfileManager.isVehicleUnlocked(vehicle));
	}
}
