using System;
using System.Collections.Generic;
using System.IO;
using Host;
using UnityEngine;
using Xunit;
using static Play;

// The time trial and the time extension as the host runs them: each chosen on the league map (the events before it
// completed), flown alone to the event summary; then the rules their results rest on (lap-time and distance
// thresholds, a gate adding time).
public class TrialTests
{
	League league;

	// A tap as the host gives it, on the active object of that name (under a menu of that type) that a tap can hit.
	static void Tap(string name, MenuType menu)
	{
		var go = EngineHost.AllActiveObjects().Find(o => o.name == name && o.GetComponent<Collider>() != null
			&& o.GetComponentInParent<UIMenuController>().type == menu);
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		EngineHost.Advance(1f);
	}

	// The league's event at index from its map node (the events before it completed), through plane select to the
	// racing state (the boost shop after the intro closed with its race button).
	RaceController RaceFromMap(int index)
	{
		Scenes.Start(Path.Combine(Directory.CreateTempSubdirectory().FullName, "PlayerPrefs.txt"), false);
		EngineHost.Advance(10f);
		league = ServiceManager.Settings.leagues[0];
		for (int i = 0; i < index; i++)
			ProfileManager.CompleteEvent(league, league.events[i], EventResultType.OneStar);
		Tap("Leagues", MenuType.Landing);
		Tap("League " + league.id, MenuType.LeagueSelect);
		for (int i = 0; i < index; i++)
			Key(KeyCode.RightArrow);
		Key(KeyCode.Return);
		Tap("Select", MenuType.PlaneSelect);
		Tap("Race", MenuType.PlaneSelect);
		RaceFromBoostShop();
		// The racing state's first step starts the race (the event's clock).
		EngineHost.Step(2);
		RaceController race = RaceController.Instance;
		Assert.Same(league.events[index], race.currentEvent);
		Assert.Equal(new[] { race.Player }, race.racers);
		return race;
	}

	// Skip to the summary: the result is stored as stars (none for no star) and its coins are paid.
	void StoresResult(AbstractEvent leagueEvent)
	{
		EventResult result = PlayState.current.activeEventResult;
		int coins = ProfileManager.GetSoftCurrency();
		Tap("Skip", MenuType.EventOver);
		Until(() => GlobalMenuOpen(MenuType.EventSummary), 5f);
		Assert.Equal(result.result == EventResultType.None ? (EventResultType?)null : result.result, ProfileManager.GetEventResult(league, leagueEvent));
		Assert.Equal(coins + result.tier.coins, ProfileManager.GetSoftCurrency());
	}

	[Fact]
	public void ATimeTrialTimesItsLapsTheBestSetsTheStarsAndItsGhostFliesTheNextLap()
	{
		RaceController race = RaceFromMap(1);
		var trial = (TimeTrialEvent)race.currentEvent;
		Racer player = race.Player;
		// The HUD's stars are those of the best lap: none before a lap.
		var hud = UnityEngine.Object.FindObjectOfType<TimeTrialHUD>();
		Func<int> stars = () => (hud.goalStar1.enabled ? 1 : 0) + (hud.goalStar2.enabled ? 1 : 0) + (hud.goalStar3.enabled ? 1 : 0);
		Assert.Equal(0, stars());
		// Each lap's end as the frames see it: the first lap is timed from the race's start.
		var lapEnds = new List<float> { race.raceState.lapStartTime };
		Func<bool> lapEnded = () => { if (player.CurrentLap > lapEnds.Count) lapEnds.Add(Time.time); return false; };

		// After the first lap its ghost replays it, one sample a tick, on along the track.
		Until(() => lapEnded() || player.CurrentLap == 2, 60f);
		RacerGhost ghost = race.RacerGhost;
		EngineHost.Advance(2f);
		Assert.InRange(ghost.FixedTick, 90, 110);
		Assert.True(Vector3.Distance(ghost.transform.position, ghost.replayHistory.position[ghost.FixedTick]) < 2f);
		float at = Track.Instance.FindNearestTrackPoint(ghost.transform.position).distance;
		EngineHost.Advance(1f);
		Assert.InRange(Track.Instance.FindNearestTrackPoint(ghost.transform.position).distance - at, 20f, 60f);

		Until(() => lapEnded() || GlobalMenuOpen(MenuType.EventOver), 120f);
		Assert.Equal(trial.laps + 1, lapEnds.Count);
		float best = float.MaxValue;
		for (int i = 1; i < lapEnds.Count; i++)
			best = Mathf.Min(best, lapEnds[i] - lapEnds[i - 1]);
		Assert.InRange(race.raceState.bestLapTime, best - 0.1f, best + 0.1f);
		Assert.Same(player.historyBest, race.RacerGhost.replayHistory);
		float normal = best < trial.timeThreeStar ? 1f : best < trial.timeTwoStar ? 0.66f : best < trial.timeOneStar ? 0.33f : 0f;
		Assert.Equal(normal, PlayState.current.activeEventResult.normal);
		Assert.Equal((int)Math.Round(normal * 3), stars());
		StoresResult(trial);
	}

	[Fact]
	public void ATimeExtensionRunsUntilTheClockAndTheEngineRunDownAndTheDistanceSetsTheStars()
	{
		RaceController race = RaceFromMap(2);
		var extension = (TimeExtensionEvent)race.currentEvent;
		Racer player = race.Player;
		TimeGate gate = UnityEngine.Object.FindObjectOfType<TimeGate>();
		Assert.InRange(Track.Instance.FindNearestTrackPoint(gate.transform.position).distance, extension.gateSpacing - 5f, extension.gateSpacing + 5f);
		Assert.InRange(race.raceState.timeLeft, extension.startTime - 0.5f, extension.startTime);

		int gatesHit = 0;
		Until(() => { if (!player.FinishedRace) gatesHit = race.raceState.timeGatesHit; return GlobalMenuOpen(MenuType.EventOver); }, 150f);
		Assert.Equal(0f, race.raceState.timeLeft);
		// Each gate passed gave timePerGate more; after the clock the plane coasted.
		Assert.True(player.RaceTime > extension.startTime + extension.timePerGate * gatesHit);
		float distance = player.FinishDistance;
		float normal = distance > extension.distanceThreeStar ? 1f : distance > extension.distanceTwoStar ? 0.66f : distance > extension.distanceOneStar ? 0.33f : 0f;
		Assert.Equal(normal, PlayState.current.activeEventResult.normal);
		StoresResult(extension);
	}

	[Fact]
	public void TheBestLapMustBeUnderEachLapTimeForItsStar()
	{
		EngineHost.Reset();
		var go = new GameObject("Race Controller");
		go.SetActive(false);
		RaceController.Instance = go.AddComponent<RaceController>();
		RaceController.Instance.raceState = new RaceState();
		var trial = ScriptableObject.CreateInstance<TimeTrialEvent>();
		trial.timeThreeStar = 30f;
		trial.timeTwoStar = 36f;
		trial.timeOneStar = 45f;
		float[,] cases = { { 29.9f, 1f }, { 30f, 0.66f }, { 35.9f, 0.66f }, { 36f, 0.33f }, { 44.9f, 0.33f }, { 45f, 0f } };
		for (int i = 0; i < cases.GetLength(0); i++)
		{
			RaceController.Instance.raceState.bestLapTime = cases[i, 0];
			Assert.Equal(cases[i, 1], trial.GetResultNormal());
		}
	}

	// A pass through a gate adds timePerGate; the first trigger of a gate counts, a barrier adds nothing; each places
	// the next gate gateSpacing on from the player, and gateSpacingIncriment more for each gate passed.
	[Fact]
	public void AGatePassedAddsTimeAndItsBarrierNone()
	{
		RaceController race = RaceFromMap(2);
		var extension = (TimeExtensionEvent)race.currentEvent;
		RaceState state = race.raceState;
		Collider body = race.Player.GetComponent<Collider>();
		var gates = new List<TimeGate> { UnityEngine.Object.FindObjectOfType<TimeGate>() };
		float left = state.timeLeft;

		gates[0].transform.FindChild("Gate 0").SendMessage("OnTriggerEnter", body);
		Assert.Equal(left + extension.timePerGate, state.timeLeft);
		Assert.Equal(1, state.timeGatesHit);
		NextGate(gates, extension.gateSpacing + extension.gateSpacingIncriment);

		gates[0].transform.FindChild("Barrier 6").SendMessage("OnTriggerEnter", body);
		gates[1].transform.FindChild("Barrier 6").SendMessage("OnTriggerEnter", body);
		Assert.Equal(left + extension.timePerGate, state.timeLeft);
		Assert.Equal(1, state.timeGatesHit);
		NextGate(gates, extension.gateSpacing + extension.gateSpacingIncriment);

		// A relay wired to stay and exit forwards each to its own handler: staying in a barrier, then leaving a gate.
		TriggerEventPass relay = gates[2].transform.FindChild("Barrier 6").GetComponent<TriggerEventPass>();
		relay.triggerStayHandler = "OnBarrierHit";
		relay.SendMessage("OnTriggerStay", body);
		Assert.Equal(1, state.timeGatesHit);
		NextGate(gates, extension.gateSpacing + extension.gateSpacingIncriment);
		relay = gates[3].transform.FindChild("Gate 0").GetComponent<TriggerEventPass>();
		relay.triggerExitHandler = "OnGateHit";
		relay.SendMessage("OnTriggerExit", body);
		Assert.Equal(left + 2 * extension.timePerGate, state.timeLeft);
		NextGate(gates, extension.gateSpacing + 2 * extension.gateSpacingIncriment);
	}

	// The one gate placed since those known, spacing on from the player.
	static void NextGate(List<TimeGate> known, float spacing)
	{
		TimeGate next = Array.Find(UnityEngine.Object.FindObjectsOfType<TimeGate>(), g => !known.Contains(g));
		Assert.Equal(known.Count + 1, UnityEngine.Object.FindObjectsOfType<TimeGate>().Length);
		known.Add(next);
		Track track = Track.Instance;
		float expected = Mathf.Repeat(RaceController.Instance.Player.trackPointInfo.distance + spacing, track.trackLength);
		Assert.InRange(track.FindNearestTrackPoint(next.transform.position).distance, expected - 5f, expected + 5f);
	}

	// At no time left the thrust is cut; the race ends once the engine has died down, at the distance reached, which
	// must be over each threshold for its star.
	[Fact]
	public void OutOfTimeTheThrustIsCutAndTheDistanceMustBeOverEachThreshold()
	{
		RaceController race = RaceFromMap(2);
		var extension = (TimeExtensionEvent)race.currentEvent;
		Racer player = race.Player;
		EngineHost.Advance(3f);
		race.raceState.timeLeft = 0.01f;
		EngineHost.Step(2);
		Assert.False(player.engine.thrustEnabled);
		float cut = player.RaceDistance;
		Until(() => player.FinishedRace, 30f);
		float distance = player.FinishDistance;
		Assert.True(distance > cut);

		extension.distanceOneStar = distance - 2f;
		extension.distanceTwoStar = distance - 1f;
		extension.distanceThreeStar = distance;
		Assert.Equal(0.66f, extension.GetResultNormal());
		extension.distanceThreeStar = distance - 0.5f;
		Assert.Equal(1f, extension.GetResultNormal());
		extension.distanceTwoStar = distance;
		extension.distanceThreeStar = distance + 1f;
		Assert.Equal(0.33f, extension.GetResultNormal());
		extension.distanceOneStar = distance;
		Assert.Equal(0f, extension.GetResultNormal());
	}
}
