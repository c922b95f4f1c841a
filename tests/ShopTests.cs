using System.IO;
using Host;
using UnityEngine;
using Xunit;

// The Global menus around the races as the host runs them: the shop (billing never pays), extra coins, the
// social rewards, the boost shop, options and the dialogs.
public class ShopTests
{
	readonly string prefs = Path.Combine(Directory.CreateTempSubdirectory().FullName, "PlayerPrefs.txt");

	void Start()
	{
		Scenes.Start(prefs, false);
		EngineHost.Advance(10f);
	}

	// A tap as the host gives it, on the active object of that name that a tap can hit.
	static void Tap(string name, float wait = 1f)
	{
		var go = EngineHost.AllActiveObjects().Find(o => o.name == name && o.GetComponent<Collider>() != null);
		Assert.NotNull(go);
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		EngineHost.Advance(wait);
	}

	static string Dialog()
	{
		return DialogManager.isOpen ? DialogManager.Instance.textLabel.text : null;
	}

	static T Find<T>() where T : Component
	{
		return Object.FindObjectOfType<T>();
	}

	[Fact]
	public void ShopListsTheEmptyStoreAndAPurchaseFailsGrantingNothing()
	{
		Start();
		ProfileManager.AddSoftCurrency(40);
		Tap("Add Coins", 2f);
		Assert.Equal(MenuType.Shop, UIMenuRoot.Global.activeMenu.type);
		Assert.Equal(0, Find<ShopList>().transform.childCount);
		var doubler = Find<ShopCoinDoubler>();
		Assert.False(doubler.buyButton.isEnabled);

		// The test's own product entry, as the store would hand it: the billing still fails.
		doubler.SetData(new StoreController.ProductEntry { iapProduct = new IAPProduct(), storeProduct = Host.GameData.DoublerProduct });
		Tap("Buy", 0.5f);
		Assert.Equal("Please wait", Dialog());
		EngineHost.Advance(1.5f);
		Assert.Equal("We couldn't complete your purchase.", Dialog());
		Assert.False(ProfileManager.doubleUnlocked);
		Assert.Equal(40, ProfileManager.GetSoftCurrency());
		Tap("Action");
		Assert.False(DialogManager.isOpen);
		Assert.False(DialogManager.isWaitDialog);
	}

	[Fact]
	public void ShopNeedsTheInternet()
	{
		Start();
		EngineHost.internetReachability = NetworkReachability.NotReachable;
		Tap("Add Coins", 2f);
		Assert.Equal("Cannot connect to the internet", Dialog());
		Assert.False(UIMenuRoot.Global.isOpen);
	}

	[Fact]
	public void ExtraCoinsSayNoVideoAndGrantNothing()
	{
		Start();
		Tap("Add Coins", 2f);
		Tap("More Coins");
		Assert.Equal("No extra coins are available at the moment. Try again later!", Dialog());
		Assert.Equal(0, ProfileManager.GetSoftCurrency());
	}

	[Fact]
	public void LikeRewardIsPaidOnceAndTheUrlOpens()
	{
		Start();
		Tap("Add Coins", 2f);
		Tap("Facebook", 4f);
		Assert.Equal("You've received 250 coins", Dialog());
		Assert.Equal(250, ProfileManager.GetSoftCurrency());
		var like = Find<ShopUIController>().facebookButton;
		Assert.False(like.isEnabled);
		Tap("Action");

		Find<ShopUIController>().OnClick_Facebook();
		EngineHost.Advance(4f);
		Assert.Equal(250, ProfileManager.GetSoftCurrency());
		Assert.False(DialogManager.isOpen);
	}

	// The summary pays the tier's coins, twice only when the doubler is owned (set by the test, as DevProfile does).
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void SummaryDoublesCoinsOnlyWhenTheDoublerIsOwned(bool owned)
	{
		Start();
		ProfileManager.doubleUnlocked = owned;
		var league = ServiceManager.Settings.defaultLeague;
		var ev = ServiceManager.Settings.defaultEvent;
		var tier = ev.victory.GetTier(EventResultType.OneStar);
		GlobalUI.EventOver(new EventResult { league = league, leagueEvent = ev, normal = tier.value });
		EngineHost.Advance(2f);
		Tap("Skip", 2f);
		int coins = tier.coins * (owned ? 2 : 1);
		Assert.Equal(coins, ProfileManager.GetSoftCurrency());

		// The summary's doubler: the store has no such product, so it fails and grants nothing.
		Tap("Coin Doubler");
		Assert.Equal("Could not load shop", Dialog());
		Assert.Equal(owned, ProfileManager.doubleUnlocked);
		Assert.Equal(coins, ProfileManager.GetSoftCurrency());
	}

	[Fact]
	public void RestorePurchasesReportsFailure()
	{
		Start();
		Tap("Options", 2f);
		Tap("Restore Purchases", 2f);
		Assert.Equal("Could not restore purchases at this time", Dialog());
	}

	[Fact]
	public void BackAtLandingAsksToQuitAndNoDismisses()
	{
		Start();
		Find<LandingUIController>().SendMessage("OnPressBack");
		EngineHost.Advance(1f);
		Assert.Equal("Are you sure you want to quit?", Dialog());
		Tap("Action 2");
		Assert.False(DialogManager.isOpen);
		Assert.False(EngineHost.quitRequested);
	}

	// Music, sound and reminders off are kept over a restart: the music and sound are silent.
	// The social toggles never connect (the services answer nothing); ad-free only shows the purchase.
	[Fact]
	public void OptionsToggledOffStayOffAfterARestartAndSilenceTheMusic()
	{
		Start();
		Assert.Equal(0.5f, MasterAudio.PlaylistMasterVolume);
		Tap("Options", 2f);
		foreach (var toggle in new[] { "Music", "Sound FX", "Reminders", "Ad Free", "Facebook" })
			Tap(toggle, 0.2f);
		Assert.Equal(0f, MasterAudio.PlaylistMasterVolume);
		Assert.Equal(0f, MasterAudio.MasterVolumeLevel);
		Assert.False(ProfileManager.adFreeUnlocked);

		Start();
		Assert.Equal(0f, MasterAudio.PlaylistMasterVolume);
		Assert.Equal(0f, MasterAudio.MasterVolumeLevel);
		ProfileManager.adFreeUnlocked = true;
		Tap("Options", 2f);
		var options = Find<OptionsUIController>();
		Assert.False(options.musicEnabled.value);
		Assert.False(options.soundEnabled.value);
		Assert.False(options.enableReminded.value);
		Assert.False(options.facebookConnected.value);
		Assert.True(options.adFree.value);

		Tap("Music", 0.2f);
		Assert.Equal(0.5f, MasterAudio.PlaylistMasterVolume);
		Assert.True(OptionsManager.GetMusic());
	}

	// The race's intro ends in the boost shop, before the countdown; a boost bought there fires its ability when racing starts.
	static Racer RaceWithBoost(string boost)
	{
		Tap("Play Now", 3f);
		Tap("Trap", 1f);
		Play.Until(() => Play.GlobalMenuOpen(MenuType.BoostShop), 5f);
		// A second tap on a boost held does not charge again.
		Tap(boost, 0.5f);
		Tap(boost, 0.5f);
		// The race waits for the shop however long the player stays.
		EngineHost.Advance(20f);
		Assert.Equal(RaceControllerState.PreStart, RaceController.Instance.state);
		Tap("Race", 0.1f);
		Assert.False(UIMenuRoot.Global.isOpen);
		var race = RaceController.Instance;
		for (int i = 0; i < 600 && race.state != RaceControllerState.Racing; i++)
			EngineHost.Step();
		EngineHost.Step();
		return race.Player;
	}

	[Fact]
	public void BoostBoughtWithCoinsFiresWhenTheRaceStarts()
	{
		Start();
		ProfileManager.AddSoftCurrency(250);
		var player = RaceWithBoost("Boost BoostTurbo");
		Assert.Equal(150, ProfileManager.GetSoftCurrency());
		Assert.True(PlayState.current.hasBoost(Host.GameData.Boosts[0]));
		Assert.Equal(1, player.engine.boostStage);
	}

	[Fact]
	public void BoostWithoutEnoughCoinsIsNotBoughtNorFired()
	{
		Start();
		ProfileManager.AddSoftCurrency(50);
		var player = RaceWithBoost("Boost BoostTurbo");
		Assert.Equal(50, ProfileManager.GetSoftCurrency());
		Assert.False(PlayState.current.hasBoost(Host.GameData.Boosts[0]));
		Assert.Equal(0, player.engine.boostStage);
	}
}
