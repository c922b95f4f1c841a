using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;
using static Play;

// The player's controls during a classic race as the host gives them (the HUD's soft buttons, the keys, the tilt),
// the pause menu (resume, controls, restart, quit) and an ability fired from the HUD's action button.
public class ControlsTests
{
	string prefsPath;

	void StartGame()
	{
		prefsPath = Path.Combine(Directory.CreateTempSubdirectory().FullName, "PlayerPrefs.txt");
		Scenes.Start(prefsPath, false);
		EngineHost.Advance(10f);
	}

	// From the landing's play button (or a restart) to the racing state: the boost shop opens after the intro,
	// its race button closes it.
	static Racer Race(Action start)
	{
		start();
		RaceFromBoostShop();
		return RaceController.Instance.Player;
	}

	static GameObject Find(string name)
	{
		var go = EngineHost.AllActiveObjects().Find(o => o.name == name && o.GetComponent<Collider>() != null);
		Assert.NotNull(go);
		return go;
	}

	// A tap as the host gives it: pressed (held that long), released, clicked.
	static void Tap(string name, float hold = 0f)
	{
		var go = Find(name);
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		EngineHost.Advance(hold);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		EngineHost.Step();
	}

	// A pause menu button, then (once the dialog has shown) its "Sure do!".
	static void Confirm(string button)
	{
		Tap(button);
		EngineHost.Advance(0.5f);
		Tap("Action 1");
	}

	[Fact]
	public void SoftButtonsAndArrowKeysSteerThePlayerInTapMode()
	{
		StartGame();
		Racer player = Race(() => Tap("Play Now"));
		float lateral = RaceControls.Lateral(player);

		var left = Find("Steer Left");
		left.SendMessage("OnPress", true);
		EngineHost.Advance(0.3f);
		Assert.Equal(-1f, player.inputSteer);
		// Tap mode with no controller attached (the keyboard is none): the HUD shows its steering arrows.
		Assert.Contains(EngineHost.AllActiveObjects(), o => o.name == "Rotation Arrows");
		left.SendMessage("OnPress", false);
		EngineHost.Step();
		Assert.Equal(0f, player.inputSteer);
		float heading = RaceControls.Heading(player);
		Assert.True(heading < -5f, "heading " + heading);
		Assert.True(RaceControls.Lateral(player) < lateral - 0.5f);

		EngineHost.SetKey(KeyCode.RightArrow, true);
		EngineHost.Advance(0.5f);
		Assert.Equal(1f, player.inputSteer);
		EngineHost.SetKey(KeyCode.RightArrow, false);
		EngineHost.Step();
		Assert.True(RaceControls.Heading(player) > heading + 10f);
	}

	[Fact]
	public void PauseMenuControlsFlipToTiltAndTheRestartedRaceSteersByTilt()
	{
		StartGame();
		Race(() => Tap("Play Now"));
		RaceController first = RaceController.Instance;
		Tap("Pause Button");
		Assert.True(GlobalMenuOpen(MenuType.Pause));
		Tap("Controls");
		Assert.Equal(ControlMode.Tilt, OptionsManager.GetControlMode());

		Racer player = Race(() => Confirm("Restart"));
		Assert.NotSame(first, RaceController.Instance);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(player.RaceTime < 1f);

		// The soft buttons are off in tilt mode; tilting the device to the right steers right.
		Tap("Steer Left", 0.3f);
		Assert.Equal(0f, player.inputSteer);
		float lateral = RaceControls.Lateral(player);
		// The device's gyroscope gives the gravity, as the `tilt` command sets it.
		EngineHost.SetGyroGravity(new Vector3(0.3f, 0f, -0.95f));
		EngineHost.Advance(1f);
		Assert.True(player.inputSteer > 0.25f);
		Assert.True(RaceControls.Lateral(player) > lateral + 5f);
		// The player's first lap showed the restarted race's progress bar: the last race's HUD no longer answers.
		Until(() => player.CurrentLap > 0, 10f);
		Assert.Contains(EngineHost.AllActiveObjects(), o => o.GetComponent<RaceProgressHUD>() != null);
	}

	[Fact]
	public void WithoutAGyroscopeTheAccelerometerSteersInTiltMode()
	{
		StartGame();
		// A phone without a gyroscope: its tilt controller reads the accelerometer.
		SystemInfo.supportsGyroscope = false;
		var tilt = UnityEngine.Object.FindObjectOfType<TiltController>();
		UnityEngine.Object.DestroyImmediate(tilt);
		tilt.gameObject.AddComponent<TiltController>();
		OptionsManager.SetControlMode(ControlMode.Tilt);
		Racer player = Race(() => Tap("Play Now"));

		EngineHost.SetAcceleration(new Vector3(0.3f, 0f, -0.95f));
		EngineHost.Advance(1f);
		Assert.True(player.inputSteer > 0.25f, "steer " + player.inputSteer);
	}

	// Controls in the track's scene beside the HUD's hide themselves at wake and join the player once racing starts;
	// controls disabled and enabled again join it again.
	[Fact]
	public void ControlsInTheTrackSceneJoinThePlayerWhenRacingStarts()
	{
		StartGame();
		Tap("Play Now");
		Until(() => GlobalMenuOpen(MenuType.BoostShop), 30f);
		var tap = new GameObject("Tap Controls").AddComponent<TapControls>();
		var keys = new GameObject("Default Controls").AddComponent<DefaultControls>();
		Racer player = Race(() => { });
		Assert.Contains(tap, player.controlInputs);

		keys.enabled = false;
		keys.enabled = true;
		Assert.Contains(keys, player.controlInputs);
	}

	[Fact]
	public void PauseStopsRaceTimeUntilResumeAndQuitLeavesThePlayerPrefsUnchanged()
	{
		StartGame();
		string before = File.ReadAllText(prefsPath);
		Racer player = Race(() => Tap("Play Now"));

		EngineHost.SetKey(KeyCode.Escape, true);
		EngineHost.Step();
		EngineHost.SetKey(KeyCode.Escape, false);
		Assert.True(RaceController.Instance.IsPaused);
		float time = player.RaceTime;
		Vector3 position = player.transform.position;
		EngineHost.Advance(2f);
		Assert.Equal(time, player.RaceTime);
		Assert.Equal(position, player.transform.position);
		Tap("Resume");
		EngineHost.Advance(0.2f);
		Assert.False(RaceController.Instance.IsPaused);
		Assert.True(player.RaceTime > time);

		Tap("Pause Button");
		Assert.True(GlobalMenuOpen(MenuType.Pause));
		Confirm("Quit");
		EngineHost.Advance(3f);
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.Equal(EventResultType.Quit, PlayState.current.activeEventResult.result);
		Assert.Equal(before, File.ReadAllText(prefsPath));
	}

	[Fact]
	public void ActionButtonFiresTheHeldShockOnTheRacersAroundThePlayer()
	{
		StartGame();
		Racer player = Race(() => Tap("Play Now"));
		player.config.SetPowerupAbility(Host.GameData.Shock);
		Until(() => EngineHost.AllActiveObjects().Exists(o => o.name == "Ability" && o.GetComponent<Collider>() != null), 2f);
		var near = RaceController.Instance.racers.FindAll(r => r != player && Vector3.Distance(r.transform.position, player.transform.position) < 40f);
		Assert.NotEmpty(near);

		Tap("Ability");
		EngineHost.Advance(0.6f);
		Assert.False(player.config.HasPowerup);
		Assert.Equal(0f, player.engine.shockPower);
		foreach (Racer racer in near)
			Assert.Equal(Host.GameData.Shock.shockPower, racer.engine.shockPower);
	}
}
