using System;
using System.Collections.Generic;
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
		// A place lost and won back before the old number's hide clip ends stays shown.
		var position = UnityEngine.Object.FindObjectOfType<RacePositionHUD>();
		int place = RaceController.Instance.Player.PositionInRace;
		foreach (int p in new[] { place, place % 2 + 1, place })
			position.SetPosition(p);
		EngineHost.Advance(0.5f);
		Assert.True(position.positionNumbers[RaceController.Instance.Player.PositionInRace - 1].gameObject.activeSelf);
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

		// The state after Finished runs without the event that Finished has let go.
		var log = new StringWriter();
		var stdout = Console.Out;
		Console.SetOut(log);
		race.state = RaceControllerState.PostRace;
		EngineHost.Step(3);
		Console.SetOut(stdout);
		Assert.Contains("RC: Enter PostRace State", log.ToString());
		Assert.True(!log.ToString().Contains("ERROR"), log.ToString());

		Tap("Skip");
		Until(() => GlobalMenuOpen(MenuType.EventSummary), 5f);
		League league = ServiceManager.Settings.defaultLeague;
		Assert.Equal(result.result == EventResultType.None ? (EventResultType?)null : result.result, ProfileManager.GetEventResult(league, classic));
		Assert.Equal(startCoins + pickedUp + result.tier.coins, ProfileManager.GetSoftCurrency());

		Tap("Continue");
		EngineHost.Advance(3f);
		Assert.Equal("Title", Application.loadedLevelName);
	}

	// An event with fewer AI than its class has vehicles still gives each AI a vehicle; the AI steer between the
	// track's waypoints, a change of their steering target damped whichever way it turns.
	[Fact]
	public void OneAIRacesAndSteersBetweenTheWaypoints()
	{
		Scenes.Start(Path.Combine(Directory.CreateTempSubdirectory().FullName, "PlayerPrefs.txt"), false);
		EngineHost.Advance(10f);
		ServiceManager.Settings.defaultEvent.aiCount = 1;
		ServiceManager.Settings.defaultEvent.playerSpawnIndex = 1;
		Tap("Play Now");
		RaceFromBoostShop();
		var race = RaceController.Instance;
		Assert.Equal(2, race.racers.Count);

		var waypoints = WaypointController.Instance.waypoints;
		Assert.Same(waypoints[0], WaypointController.Instance.GetPrevious(waypoints[1].point.distance - 1f));
		Assert.Same(waypoints[waypoints.Count - 1], WaypointController.Instance.GetPrevious(waypoints[0].point.distance));

		var ai = race.racers.Find(r => !r.isPlayer).GetComponent<AIControls>();
		var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
		var target = typeof(AIControls).GetField("previousSteerTarget", flags);
		var steer = typeof(AIControls).GetField("steerDelta", flags);
		int falling = 0;
		for (int frame = 0; frame < 150; frame++)
		{
			float before = (float)target.GetValue(ai);
			EngineHost.Step();
			float change = (float)target.GetValue(ai) - before;
			Assert.True(((float)steer.GetValue(ai) - (float)target.GetValue(ai)) * change <= 0f, "frame " + frame);
			if (change < 0f) falling++;
		}
		Assert.True(falling > 0);
	}

	// The boost shop's race button starts the countdown: 3, 2, 1, then Go! as racing starts.
	[Fact]
	public void TheCountdownShowsThreeTwoOneGo()
	{
		Scenes.Start(Path.Combine(Directory.CreateTempSubdirectory().FullName, "PlayerPrefs.txt"), false);
		EngineHost.Advance(10f);
		Tap("Play Now");
		Until(() => GlobalMenuOpen(MenuType.BoostShop), 30f);
		EngineHost.Step();
		UIMenuRoot.Global.activeMenu.transform.FindChild("Race").SendMessage("OnClick");
		GameObject[] steps = UnityEngine.Object.FindObjectOfType<CountdownHUD>().countDownObjects;
		var shown = new List<string>();
		Until(() =>
		{
			foreach (GameObject step in steps)
				if (step.activeSelf && !shown.Contains(step.name))
					shown.Add(step.name);
			return RaceController.Instance.state == RaceControllerState.Racing;
		}, 10f);
		Assert.Equal(new[] { "Countdown 3", "Countdown 2", "Countdown 1", "Countdown Go!" }, shown);
	}
}
