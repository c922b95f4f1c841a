/*
 * Drives the real menus through the engine host. Each test starts the title scene on its own
 * player-prefs file, taps named objects the way the host delivers input, and then reads the hangar
 * controller, its PlayMaker state and the saved profile. Calling Start a second time in one test
 * reloads from the same file, which is how purchases and choices are shown to persist. The
 * expected balances follow from the coins given to Start, so they pin the prices: kestrel 250, a
 * speed upgrade 100, the crimson skin 150.
 */
using System.IO;
using Host;
using UnityEngine;
using Xunit;

// The hangar (PlaneSelect) and the class select as the host runs them: the carousel, buying, upgrades, skins,
// the panels' PlayMaker graph, and the chosen vehicle racing.
public class VehicleTests
{
	/// <summary>
	/// The file is created once per test instance, and xUnit builds a fresh instance for every
	/// test, so tests never share saved progress.
	/// </summary>
	string prefs;
	Vehicle swift, kestrel, falcon;

	void Start(int coins = 0)
	{
		if (prefs == null)
			prefs = Path.Combine(Directory.CreateTempSubdirectory().FullName, "PlayerPrefs.txt");
		Scenes.Start(prefs, false);
		EngineHost.Advance(10f);
		var vehicles = ServiceManager.Settings.vehicleClasses[0].vehicles;
		swift = vehicles[0];
		kestrel = vehicles[1];
		falcon = vehicles[2];
		// Only a positive amount is written, so Start() with no argument keeps whatever balance
		// the prefs file already holds, which the reload in the buying test relies on.
		if (coins > 0)
			ShopService.SetSoftCurrency(coins);
	}

	// A tap as the host gives it: on the active object of that name whose collider a tap can hit.
	static void Tap(string name)
	{
		// Find returns null when no active object of that name has an enabled collider, so tapping
		// a locked or hidden control fails with a null reference instead of being ignored.
		var go = EngineHost.AllActiveObjects().Find(o => o.name == name && o.GetComponent<Collider>() != null && o.GetComponent<Collider>().enabled);
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		EngineHost.Step();
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		// The extra second lets a transition started by the click settle before the caller
		// asserts, such as the carousel turn in the graph test.
		EngineHost.Advance(1f);
	}

	// Landing → Leagues → the first league's map → its first event's action: the hangar.
	static void OpenHangar()
	{
		Tap("Leagues");
		Tap("Select");
		EngineHost.Advance(2f);
		Tap("Action");
		Assert.Equal(MenuType.PlaneSelect, UIMenuRoot.Title.activeMenu.type);
	}

	static PlaneSelectController Hangar { get { return UIMenuRoot.Title.FindMenu(MenuType.PlaneSelect).GetComponent<PlaneSelectController>(); } }

	static string State { get { return Hangar.GetComponent<PlayMakerFSM>().ActiveStateName; } }

	static Vehicle Active { get { return PlayState.current.activeVehicle; } }

	[Fact]
	public void TheCarouselTurnsThroughTheClassVehicles()
	{
		Start();
		OpenHangar();
		Assert.Same(swift, Active);
		Assert.Equal("Swift", Hangar.nameplate.vehicleName.text);
		Assert.True(Hangar.select.selectButton.gameObject.activeSelf);

		// Next moves from vehicles[0] to vehicles[2] and then to vehicles[1], and Prev steps back
		// the other way, as the asserts below trace.
		Tap("Next");
		Assert.Same(falcon, Active);
		Assert.Equal("Falcon", Hangar.nameplate.vehicleName.text);
		Assert.Equal(falcon.rating.GetValue(StatType.Speed, false), Hangar.select.statPanel.speed.rating.current.value);
		// A locked vehicle shows its price on the buy button instead of select.
		Assert.False(Hangar.select.selectButton.gameObject.activeSelf);
		// Falcon's price of 1000 is formatted with the settings' own currency formatter.
		Assert.Equal(ServiceManager.Settings.formatSoftCurrency(1000), Hangar.select.buyPrice.text);

		Tap("Next");
		Assert.Same(kestrel, Active);
		Tap("Prev");
		Assert.Same(falcon, Active);
		Assert.Equal(falcon, Hangar.carrossel.currentVehicle);
	}

	[Fact]
	public void BuyingWithEnoughCoinsUnlocksTheVehicleForGood()
	{
		Start(300);
		OpenHangar();
		// Two Nexts reach kestrel; buying it takes 300 coins down to 50, so it costs 250.
		Tap("Next");
		Tap("Next");
		Tap("Buy");
		Assert.Equal(50, ProfileManager.GetSoftCurrency());
		Assert.True(ProfileManager.isVehicleUnlocked(kestrel));
		// A purchase goes on as a select.
		Assert.Equal("Root", State);

		// Restarting on the same prefs file shows that the unlock, the balance and the last chosen
		// vehicle were all saved.
		Start();
		Assert.True(ProfileManager.isVehicleUnlocked(kestrel));
		Assert.Equal(50, ProfileManager.GetSoftCurrency());
		// The carousel opens on the plane last chosen.
		OpenHangar();
		Assert.Same(kestrel, Active);
	}

	[Fact]
	public void BuyingWithTooFewCoinsChangesNothingAndThePanelDrawsAttention()
	{
		Start(300);
		OpenHangar();
		Tap("Next");
		var pulse = Hangar.credits.attentionTween;
		Assert.Equal(0f, pulse.tweenFactor);
		// One Next reaches falcon, which costs 1000, so with 300 coins the purchase is refused,
		// the graph stays in Select and the buy button remains.
		Tap("Buy");
		Assert.Equal(300, ProfileManager.GetSoftCurrency());
		Assert.False(ProfileManager.isVehicleUnlocked(falcon));
		Assert.Equal("Select", State);
		Assert.True(Hangar.select.buyButton.gameObject.activeSelf);
		// ShopService.OnNotEnoughSoftCurrency → CurrencyPanel.DrawAttention: the coin count has pulsed.
		Assert.Equal(1f, pulse.tweenFactor);
	}

	[Fact]
	public void AnUpgradeIsPreviewedThenBought()
	{
		Start(300);
		OpenHangar();
		Tap("Select");
		Tap("Upgrade");
		var model = Hangar.currentVehicleController.transform;
		// The first tap on Upgrade Speed only previews the part and aims the camera at it; the
		// second tap buys it.
		Assert.False(model.FindChild("Speed Upgrade").gameObject.activeSelf);

		Tap("Upgrade Speed");
		Assert.True(model.FindChild("Speed Upgrade").gameObject.activeSelf);
		Assert.False(model.FindChild("Speed Standard").gameObject.activeSelf);
		Assert.Same(model.FindChild("Speed View"), Hangar.cameraManager.target);
		Transform camera = Hangar.cameraManager.transform;
		// The camera counts as aimed at the speed view when its forward direction is within five
		// degrees of it.
		Assert.True(Vector3.Angle(camera.forward, Hangar.cameraManager.target.position - camera.position) < 5f);
		Assert.Equal(300, ProfileManager.GetSoftCurrency());
		Assert.False(ProfileManager.isUpgradeUnlocked(swift, StatType.Speed));

		Tap("Upgrade Speed");
		// The purchase takes 300 down to 200, so the speed upgrade costs 100.
		Assert.Equal(200, ProfileManager.GetSoftCurrency());
		Assert.True(ProfileManager.isUpgradeUnlocked(swift, StatType.Speed));
		Assert.Equal("Owned", Hangar.upgrades.buttons[1].price.text);
	}

	[Fact]
	public void ASkinIsPreviewedBoughtAndEquippedForGood()
	{
		Start(200);
		// The standard skin trails a contrail from the model's contrail hardpoints; crimson has none.
		var trail = new GameObject("Trail");
		trail.AddComponent<VehicleContrailController>();
		EngineHost.MakePrefab(trail);
		// Only the standard skin gets a contrail, with one prefab for the contrail hardpoint id,
		// so the controller count below comes from the model's hardpoints.
		swift.skins[0].contrail = ScriptableObject.CreateInstance<Contrail>();
		swift.skins[0].contrail.prefabs = new System.Collections.Generic.List<FXPrefab> { new FXPrefab { id = FXHardpoint.ID.Contrail, prefab = trail } };
		OpenHangar();
		Tap("Select");
		Tap("Skins");
		var body = Hangar.currentVehicleController.transform.FindChild("Body").GetComponent<Renderer>();
		Assert.Equal("standard", body.sharedMaterial.name);
		Assert.Equal(2, Hangar.currentVehicleController.GetComponent<VehicleModelController>().contrailControllers.Count);

		// The first tap on an unowned skin only previews it: the material and contrails change
		// while the coins stay at 200.
		Tap("Skin 2");
		Assert.Equal("crimson", body.sharedMaterial.name);
		Assert.Empty(Hangar.currentVehicleController.GetComponent<VehicleModelController>().contrailControllers);
		Assert.Equal(200, ProfileManager.GetSoftCurrency());
		// The second tap buys it for 150, taking 200 down to 50, but leaves standard equipped and
		// the graph in Skins.
		Tap("Skin 2");
		Assert.Equal(50, ProfileManager.GetSoftCurrency());
		Assert.True(ProfileManager.isSkinUnlocked(swift, swift.skins[1]));
		Assert.Equal("standard", ProfileManager.GetCurrentSkin(swift).id);
		Assert.Equal("Skins", State);

		// Equipping an owned skin also leaves the skins panel.
		Tap("Skin 2");
		Assert.Equal("crimson", ProfileManager.GetCurrentSkin(swift).id);
		Assert.Equal("Root", State);

		Start();
		Assert.Equal("crimson", ProfileManager.GetCurrentSkin(swift).id);
	}

	[Fact]
	public void TheGraphMovesBetweenThePanelsOnItsEvents()
	{
		Start();
		OpenHangar();
		var upgradeMode = Hangar.root.transform.FindChild("Upgrade").GetComponent<UIModeToggle>();
		Assert.Equal("Select", State);
		Assert.Same(Hangar.select.controlGroup, ControlGroup.focused);

		// Next sends TRANSITION: input is blocked until the carousel has turned.
		Hangar.select.OnPress_Next();
		// Calling the panel's handler directly sends the event without a tap, so the one-second
		// wait inside Tap cannot hide the Transition state.
		Assert.Equal("Transition", State);
		Assert.False(ControlManager.AllowInput);
		Assert.False(Hangar.allowInput);
		// One second is enough for the carousel turn to end and for input to come back.
		EngineHost.Advance(1f);
		Assert.Equal("Select", State);
		Assert.True(ControlManager.AllowInput);
		Hangar.select.OnPress_Prev();
		EngineHost.Advance(1f);

		// Each later tap moves the graph one panel on, and the focused control group follows the
		// visible panel.
		Tap("Select");
		Assert.Equal("Root", State);
		Assert.False(Hangar.select.gameObject.activeSelf);
		Assert.Same(Hangar.root.GetComponent<ControlGroup>(), ControlGroup.focused);

		Tap("Upgrade");
		Assert.Equal("Upgrades", State);
		Assert.True(upgradeMode.isSelected);
		Assert.True(Hangar.upgrades.gameObject.activeSelf);
		Assert.Same(Hangar.upgrades.GetComponent<ControlGroup>(), ControlGroup.focused);

		Tap("Skins");
		Assert.Equal("Skins", State);
		Assert.False(upgradeMode.isSelected);
		Assert.False(Hangar.upgrades.gameObject.activeSelf);
		Assert.True(Hangar.skins.gameObject.activeSelf);

		// Back handlers are called directly, so the test advances time itself to let the graph
		// settle.
		Hangar.skins.OnClick_Back();
		EngineHost.Advance(1f);
		Assert.Equal("Root", State);
		Assert.False(Hangar.skins.gameObject.activeSelf);
		Assert.Same(Hangar.root.GetComponent<ControlGroup>(), ControlGroup.focused);

		Hangar.root.OnClick_Back();
		EngineHost.Advance(1f);
		Assert.Equal("Select", State);
		Assert.False(Hangar.root.gameObject.activeSelf);
		Assert.Same(Hangar.select.controlGroup, ControlGroup.focused);
	}

	[Fact]
	public void AnUnlockedClassOpensItsVehiclesThatRaceTheDefaultEventAndALockedOneTakesNoTap()
	{
		Start();
		Tap("Classes");
		EngineHost.Advance(2f);
		var jets = UIMenuRoot.Title.FindMenu(MenuType.ClassSelect).transform.FindChild("Class jets");
		// A locked class has its collider disabled, so Tap could not find it and it takes no
		// input.
		Assert.False(jets.GetComponent<Collider>().enabled);
		Assert.True(jets.FindChild("Lock").gameObject.activeSelf);

		Tap("Class starter");
		Assert.Equal(MenuType.PlaneSelect, UIMenuRoot.Title.activeMenu.type);
		Assert.Same(ServiceManager.Settings.vehicleClasses[0], PlayState.current.activeVehicleClass);
		Assert.Same(swift, Active);

		// No event is chosen on this path: the race is the settings' default event.
		Tap("Select");
		Tap("Race");
		EngineHost.Advance(5f);
		Assert.Equal("Track1", Application.loadedLevelName);
		Assert.Same(ServiceManager.Settings.defaultEvent, RaceController.Instance.currentEvent);
	}

	[Fact]
	public void TheChosenVehicleRacesWithItsBoughtUpgrade()
	{
		Start(1000);
		OpenHangar();
		Tap("Next");
		Tap("Next");
		Tap("Buy");
		Tap("Upgrade");
		Tap("Upgrade Speed");
		Tap("Upgrade Speed");
		// Two taps on Upgrade Speed preview it and then buy it, so the kestrel races with the
		// speed upgrade owned.
		Tap("Race");
		EngineHost.Advance(5f);

		Assert.Equal("Track1", Application.loadedLevelName);
		var player = System.Array.Find(Object.FindObjectsOfType<Racer>(), r => r.isPlayer);
		Assert.Same(kestrel, player.modelController.vehicle);
		// Engine power is the default plus the speed upgrade's engine power, while turn speed
		// stays at its default because no other upgrade was bought.
		Assert.Equal(kestrel.defaultStats.enginePower + kestrel.upgradeSpeedStats.enginePower, player.engine.baseEnginePower);
		Assert.Equal(kestrel.defaultStats.turnSpeed, player.engine.turnSpeed);
	}
}
