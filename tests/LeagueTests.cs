using System.IO;
using Host;
using UnityEngine;
using Xunit;
using static Play;

// League select and the league map as the host runs them: the title's menus, the map scene the League menu
// loads, the keys and taps of the host.
public class LeagueTests
{
	League rookie, pro;

	void Start()
	{
		Scenes.Start(Path.Combine(Directory.CreateTempSubdirectory().FullName, "PlayerPrefs.txt"), false);
		EngineHost.Advance(10f);
		rookie = ServiceManager.Settings.leagues[0];
		pro = ServiceManager.Settings.leagues[1];
	}

	// A tap as the host gives it, on the active object of that name that a tap can hit (under menu, if given).
	static void Tap(string name, MenuType? menu = null)
	{
		var go = EngineHost.AllActiveObjects().Find(o => o.name == name && o.GetComponent<Collider>() != null
			&& (menu == null || o.GetComponentInParent<UIMenuController>().type == menu.Value));
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		EngineHost.Step();
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		EngineHost.Advance(1f);
	}

	static MenuType ActiveMenu { get { return UIMenuRoot.Title.activeMenu.type; } }

	static LeagueUIController League { get { return UIMenuRoot.Title.FindMenu(MenuType.League).GetComponent<LeagueUIController>(); } }

	static string Selected { get { return League.activeMap.currentNode.name; } }

	// Leagues, then a tap on the focused (current) league confirms it.
	void OpenMap()
	{
		Tap("Leagues");
		Tap("League " + ProfileManager.GetCurrentLeague().id);
		Assert.Equal(MenuType.League, ActiveMenu);
	}

	[Fact]
	public void ALockedOrComingSoonLeagueIsRefused()
	{
		Start();
		Tap("Leagues");
		Tap("League " + pro.id);
		var list = UIMenuRoot.Title.FindMenu(MenuType.LeagueSelect).GetComponent<LeagueSelectUIController>().leagueList;
		Assert.Equal(pro, list.selected.league);
		Tap("League " + pro.id);
		Assert.Equal(MenuType.LeagueSelect, ActiveMenu);

		ProfileManager.UnlockLeague(pro);
		pro.isComingSoon = true;
		Tap("Select");
		Assert.Equal(MenuType.LeagueSelect, ActiveMenu);

		Tap("League " + rookie.id);
		Tap("Select");
		Assert.Equal(MenuType.League, ActiveMenu);
		Assert.Equal(rookie, PlayState.current.activeLeague);
		Assert.Equal(rookie, League.activeMap.league);
	}

	[Fact]
	public void MovingOnTheMapOpensEachKindOfNode()
	{
		Start();
		ProfileManager.CompleteEvent(rookie, rookie.events[0], EventResultType.ThreeStar);
		ProfileManager.CompleteEvent(rookie, rookie.events[1], EventResultType.ThreeStar);
		OpenMap();
		Assert.Equal("Node Harbour Dash", Selected);

		// An event goes to plane select for its event; back returns to the same map.
		Key(KeyCode.Return);
		Assert.Equal(MenuType.PlaneSelect, ActiveMenu);
		Assert.Equal(rookie.events[0], PlayState.current.activeEvent);
		Key(KeyCode.Escape);
		Assert.Equal(MenuType.League, ActiveMenu);

		// Nothing beyond a locked node: the reward is not open yet.
		Key(KeyCode.DownArrow);
		Assert.Equal("Node Gate", Selected);
		// The map's camera has followed the focus to the gate.
		Assert.True(Vector3.Distance(LeagueCameraFollower.Instance.transform.position, League.activeMap.currentNode.transform.position) < 0.05f * LeagueMapController.CellSize);
		Tap("Move Right", MenuType.League);
		Assert.Equal("Node Gate", Selected);
		Tap("Action", MenuType.League);
		Assert.True(ProfileManager.isGateOpen(rookie, rookie.id + "_gate"));
		Assert.Equal("Unlocked", League.nodeDetails.title.text);

		Tap("Move Right", MenuType.League);
		Assert.Equal("Node Bonus", Selected);
		Tap("Action", MenuType.League);
		Tap("Action", MenuType.League);
		Assert.Equal(rookie.reward.softCurrency, ProfileManager.GetSoftCurrency());
		Assert.Equal(LanguageKeys.Claimed, League.nodeDetails.actionButtonText.text);

		// The claimed reward opens the way to the next league, which its node unlocks and goes back to.
		Tap("Move DownRight", MenuType.League);
		Assert.Equal("Node " + pro.title, Selected);
		Key(KeyCode.Space);
		Assert.Equal(MenuType.LeagueSelect, ActiveMenu);
		Assert.True(ProfileManager.isLeagueUnlocked(pro));
		Assert.Equal(pro, ProfileManager.GetCurrentLeague());
	}

	[Fact]
	public void ACompletedEventUnlocksItsNeighboursAndCountsItsStars()
	{
		Start();
		ProfileManager.CompleteEvent(rookie, rookie.events[0], EventResultType.TwoStar);
		// A maximum with a zero in it (30) is shown as it is.
		while (ProfileManager.GetStarMax() < 30)
			pro.events.Add(pro.events[0]);
		OpenMap();
		Assert.True(ProfileManager.isEventUnlocked(rookie, rookie.events[1]));
		Assert.True(ProfileManager.isGateUnlocked(rookie, rookie.id + "_gate"));
		Assert.False(ProfileManager.isEventUnlocked(rookie, rookie.events[2]));
		Assert.Equal("2/30", League.starCount.count.GetComponent<UILabel>().text);

		Key(KeyCode.RightArrow);
		Assert.Equal("Node Against the Clock", Selected);
		Key(KeyCode.RightArrow);
		Assert.Equal("Node Against the Clock", Selected);
		Assert.Equal(rookie.events[1].id, ProfileManager.GetDefaultMapSelection(rookie));
	}

	[Fact]
	public void AGateOpensOnlyAtItsStarCost()
	{
		Start();
		ProfileManager.CompleteEvent(rookie, rookie.events[0], EventResultType.ThreeStar);
		OpenMap();
		Key(KeyCode.DownArrow);
		Key(KeyCode.Return);
		Assert.False(ProfileManager.isGateOpen(rookie, rookie.id + "_gate"));
		Assert.Equal("Locked", League.nodeDetails.title.text);
		Assert.Equal("4", League.nodeDetails.cost.ticker.GetComponent<UILabel>().text);
		Assert.False(ProfileManager.isLeagueRewardUnlocked(rookie, rookie.reward));

		ProfileManager.CompleteEvent(rookie, rookie.events[1], EventResultType.OneStar);
		Key(KeyCode.Return);
		Assert.True(ProfileManager.isGateOpen(rookie, rookie.id + "_gate"));
		Assert.True(ProfileManager.isLeagueRewardUnlocked(rookie, rookie.reward));
	}

	// The job end to end: race the first event from the map, come back through the summary, open the map again.
	[Fact]
	public void RacingAnEventFromTheMapUnlocksTheNextNodeAndCountsItsStars()
	{
		Start();
		// Slower AI (the event's data), so the player's place, and with it the stars, don't hang on how the AI fly.
		rookie.events[0].aiDifficulty = 0.6f;
		OpenMap();
		Tap("Action", MenuType.League);
		Tap("Select", MenuType.PlaneSelect);
		Tap("Race", MenuType.PlaneSelect);
		Play.RaceFromBoostShop();
		EngineHost.Advance(90f);
		Tap("Skip");
		EngineHost.Advance(5f);
		Tap("Continue");
		EngineHost.Advance(8f);
		Assert.Equal(MenuType.Landing, ActiveMenu);

		OpenMap();
		EngineHost.Advance(1f);
		EventResultType? result = ProfileManager.GetEventResult(rookie, rookie.events[0]);
		Assert.True(result > EventResultType.None);
		Assert.Equal((int)result + "/15", League.starCount.count.GetComponent<UILabel>().text);
		Key(KeyCode.RightArrow);
		Assert.Equal("Node Against the Clock", Selected);
		Assert.True(ProfileManager.isGateUnlocked(rookie, rookie.id + "_gate"));
	}
}
