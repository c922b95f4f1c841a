/*
 * Exercises ProfileManager's saved profile through the test engine host. Each test starts from a
 * reset host and a fresh temporary prefs file, and builds two leagues of three events each in
 * code. Where seeding matters, it brings up a ServiceManager whose settings name the first league
 * as default. ProfileManager is reached through static calls and its data outlives the services
 * object, so tests must not overlap, which the assembly's disabled parallelization ensures.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// ProfileManager's rules, with the profile seeded the way the game does it: by ServiceManager's Awake.
public class ProfileTests
{
	readonly GameSettings settings;
	readonly League rookie;
	readonly League pro;

	/// <summary>
	/// xUnit makes a new instance for each test, so every test gets a reset host, its own prefs
	/// file and new leagues.
	/// </summary>
	public ProfileTests()
	{
		EngineHost.Reset();
		EngineHost.prefsPath = Path.Combine(Directory.CreateTempSubdirectory().FullName, "prefs");

		rookie = MakeLeague("rookie", true);
		pro = MakeLeague("pro", false);
		settings = ScriptableObject.CreateInstance<GameSettings>();
		settings.leagues = new List<League> { rookie, pro };
		settings.defaultLeague = rookie;
		settings.vehicleClasses = new List<VehicleClass> { rookie.vehicleClass, pro.vehicleClass };
	}

	static League MakeLeague(string id, bool unlocked)
	{
		League league = ScriptableObject.CreateInstance<League>();
		league.id = id;
		league.unlocked = unlocked;
		league.vehicleClass = ScriptableObject.CreateInstance<VehicleClass>();
		league.vehicleClass.id = id + "-class";
		for (int i = 0; i < 3; i++)
		{
			ClassicRaceEvent ev = ScriptableObject.CreateInstance<ClassicRaceEvent>();
			ev.id = id + "-event-" + i;
			league.events.Add(ev);
		}
		return league;
	}

	// Made inactive first so the settings are in place when Awake runs, as in a scene.
	GameObject StartServices()
	{
		GameObject services = new GameObject("Services");
		services.SetActive(false);
		services.AddComponent<ServiceManager>().settings = settings;
		services.SetActive(true);
		return services;
	}

	/// <summary>
	/// Destroy in Unity takes effect only after the current frame, so the host is stepped once to
	/// let the services object go before a later StartServices.
	/// </summary>
	static void StopServices(GameObject services)
	{
		Object.Destroy(services);
		EngineHost.Step();
	}

	[Fact]
	public void FirstRunUnlocksTheDefaultLeagueAndItsClass()
	{
		StartServices();

		Assert.True(ProfileManager.isLeagueUnlocked(rookie));
		Assert.True(ProfileManager.isVehicleClassUnlocked(rookie.vehicleClass));
		Assert.False(ProfileManager.isLeagueUnlocked(pro));
		Assert.False(ProfileManager.isVehicleClassUnlocked(pro.vehicleClass));
		Assert.Equal(settings.dataVersion, ProfileManager.GetDataVersion());
	}

	[Fact]
	public void OnlyADataVersionChangeWipesAndReseeds()
	{
		StopServices(StartServices());
		ProfileManager.AddSoftCurrency(500);
		ProfileManager.LockLeague(rookie);

		// A restart with the same data version keeps the profile: the 500 coins stay, and the
		// locked rookie league stays locked instead of being reseeded.
		StopServices(StartServices());
		Assert.Equal(500, ProfileManager.GetSoftCurrency());
		Assert.False(ProfileManager.isLeagueUnlocked(rookie));

		// Raising dataVersion makes the next Awake wipe the profile, so coins drop to 0 and the
		// default league is unlocked again.
		settings.dataVersion++;
		StartServices();
		Assert.Equal(0, ProfileManager.GetSoftCurrency());
		Assert.True(ProfileManager.isLeagueUnlocked(rookie));
		Assert.Equal(settings.dataVersion, ProfileManager.GetDataVersion());
	}

	[Fact]
	public void CompleteEventKeepsTheBestResult()
	{
		// No StartServices here: recording and reading an event result works on an unseeded
		// profile.
		AbstractEvent ev = rookie.events[0];

		ProfileManager.CompleteEvent(rookie, ev, EventResultType.TwoStar);
		ProfileManager.CompleteEvent(rookie, ev, EventResultType.OneStar);
		Assert.Equal(EventResultType.TwoStar, ProfileManager.GetEventResult(rookie, ev));
		Assert.True(ProfileManager.isEventComplete(rookie, ev));

		ProfileManager.CompleteEvent(rookie, ev, EventResultType.ThreeStar);
		Assert.Equal(EventResultType.ThreeStar, ProfileManager.GetEventResult(rookie, ev));
	}

	[Fact]
	public void StarTotalsAddTheResultsOfPlayedEvents()
	{
		StartServices();
		ProfileManager.CompleteEvent(rookie, rookie.events[0], EventResultType.ThreeStar);
		ProfileManager.CompleteEvent(rookie, rookie.events[1], EventResultType.TwoStar);
		ProfileManager.CompleteEvent(pro, pro.events[0], EventResultType.None);

		// Rookie has 3 + 2 = 5 stars and pro's None adds nothing, so the overall total is also 5.
		// The maximum is 2 leagues × 3 events × 3 stars = 18.
		Assert.Equal(5, ProfileManager.GetStarTotal(rookie));
		Assert.Equal(5, ProfileManager.GetStarTotal());
		Assert.Equal(18, ProfileManager.GetStarMax());
	}
}
