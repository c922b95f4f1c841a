using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;
using static Play;

// The classic race as the host runs it: from the landing's play button through the track and its HUD to the event
// summary, then back to the title.
public class RaceTests
{
	// A tap as the host gives it, on the active object of that name that a tap can hit.
	static void Tap(string name)
	{
		var go = EngineHost.AllActiveObjects().Find(o => o.name == name && o.GetComponent<Collider>() != null);
		Assert.NotNull(go);
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	[Fact]
	public void PlayNowRacesTheClassicEventAndTheSummaryStoresItsStarsAndCoins()
	{
		Scenes.Start(Path.Combine(Directory.CreateTempSubdirectory().FullName, "PlayerPrefs.txt"), false);
		EngineHost.Advance(10f);
		int startCoins = ProfileManager.GetSoftCurrency();

		Tap("Play Now");
		RaceFromBoostShop();
		Until(() => GlobalMenuOpen(MenuType.EventOver), 150f);
		var race = RaceController.Instance;
		var classic = Assert.IsType<ClassicRaceEvent>(race.currentEvent);
		Assert.Equal("Track1", Application.loadedLevelName);
		Assert.Equal(classic.aiCount + 1, race.racers.Count);
		Assert.True(race.Player.FinishedRace);
		Assert.True(race.Player.CurrentLap > classic.laps);
		// The player's coins were picked up on the track; its place gives the stars (3 for first ... 0 below third).
		int pickedUp = ProfileManager.GetSoftCurrency() - startCoins;
		Assert.True(pickedUp > 0);
		EventResult result = PlayState.current.activeEventResult;
		Assert.Equal((EventResultType)Math.Max(0, 4 - race.Player.PositionInRace), result.result);

		Tap("Skip");
		Until(() => GlobalMenuOpen(MenuType.EventSummary), 5f);
		League league = ServiceManager.Settings.defaultLeague;
		Assert.Equal(result.result == EventResultType.None ? (EventResultType?)null : result.result, ProfileManager.GetEventResult(league, classic));
		Assert.Equal(startCoins + pickedUp + result.tier.coins, ProfileManager.GetSoftCurrency());

		Tap("Continue");
		EngineHost.Advance(3f);
		Assert.Equal("Title", Application.loadedLevelName);
	}
}
