/*
 * Drives the whole game start through Scenes.Start with a fresh prefs file and the host's
 * simulated time. It then asserts on the loaded level, the active title menu, the profile and the
 * playlist. Taps are imitated by sending the press, release and click messages a tap would
 * deliver. Menu moves are checked by where the title camera's parent ends up.
 */
using System.IO;
using Host;
using UnityEngine;
using Xunit;

// The start as the host runs it (splash or the VR bootstrap and calibration, the title and its menus) and moving
// between the title menus.
public class StartTests
{
	static void Start(bool vr)
	{
		Scenes.Start(Path.Combine(Directory.CreateTempSubdirectory().FullName, "PlayerPrefs.txt"), vr);
		// Ten seconds of host time, enough for the start to reach the title, as
		// StartReachesLandingWithFirstLeagueUnlocked asserts.
		EngineHost.Advance(10f);
	}

	// A tap as the host gives it, on the active object of that name that a tap can hit.
	static void Tap(string name)
	{
		// Only objects with a collider count, so same-named objects a tap could not hit are
		// skipped. When none matches, Find gives null and the next line throws.
		var go = EngineHost.AllActiveObjects().Find(o => o.name == name && o.GetComponent<Collider>() != null);
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	static Vector3 CameraTarget(MenuType menu)
	{
		return UIMenuRoot.Title.uiRoot.transform.FindChild(menu.ToString()).GetComponentInChildren<TitleCameraTarget>().transform.position;
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void StartReachesLandingWithFirstLeagueUnlocked(bool vr)
	{
		Start(vr);
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.Equal(vr ? 2 : 1, Application.loadedLevel);
		Assert.Equal(MenuType.Landing, UIMenuRoot.Title.activeMenu.type);
		Assert.True(ProfileManager.isLeagueUnlocked(ServiceManager.Settings.leagues[0]));
		Assert.False(ProfileManager.isLeagueUnlocked(ServiceManager.Settings.leagues[1]));
		Assert.Equal("Title", PlaylistCurrent());
	}

	[Fact]
	public void ATapSkipsTheSplash()
	{
		Scenes.Start(Path.Combine(Directory.CreateTempSubdirectory().FullName, "PlayerPrefs.txt"), false);
		EngineHost.Advance(0.5f);
		Assert.Equal("Splash", Application.loadedLevelName);
		Tap("Skip");
		EngineHost.Step(2);
		Assert.Equal("Title", Application.loadedLevelName);
	}

	static string PlaylistCurrent()
	{
		return Object.FindObjectOfType<PlaylistController>().CurrentPlaylist.playlistName;
	}

	[Fact]
	public void LeaguesOpensLeagueSelectAndBackKeyReturnsToLanding()
	{
		Start(false);
		var camera = UI3DCameraController.Instance.transform;
		Tap("Leagues");
		EngineHost.Advance(2f);
		Assert.Equal(MenuType.LeagueSelect, UIMenuRoot.Title.activeMenu.type);
		Assert.Equal(CameraTarget(MenuType.LeagueSelect), camera.parent.position);

		// Escape is held for a single step and then released, so the back key is seen as one
		// press.
		EngineHost.SetKey(KeyCode.Escape, true);
		EngineHost.Step();
		EngineHost.SetKey(KeyCode.Escape, false);
		EngineHost.Advance(2f);
		Assert.Equal(MenuType.Landing, UIMenuRoot.Title.activeMenu.type);
		Assert.False(UIMenuRoot.Title.FindMenu(MenuType.LeagueSelect).gameObject.activeSelf);
		Assert.Equal(CameraTarget(MenuType.Landing), camera.parent.position);
	}
}
