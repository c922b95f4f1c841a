using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

// The services and devices as the host joins them: analytics, remote config, the Kinect user, the VR
// cameras, the developer menu.
public class ServicesTests
{
	static void Start(bool vr, bool dev = false)
	{
		Scenes.Start(Path.Combine(Directory.CreateTempSubdirectory().FullName, "PlayerPrefs.txt"), vr, dev);
	}

	// A tap as the host gives it, on the active object of that name that a tap can hit.
	static void Tap(string name)
	{
		var go = EngineHost.AllActiveObjects().Find(o => o.name == name && o.GetComponent<Collider>() != null);
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	// From the landing's Play Now to the racing state (the intro, the boost shop, the countdown).
	static void PlayNow()
	{
		Tap("Play Now");
		Play.RaceFromBoostShop();
	}

	// A click on the OnGUI button of that label, as the host's tap gives it.
	static void Click(string label)
	{
		EngineHost.pendingGuiClick = label;
		EngineHost.Step(2);
	}

	static void Hands(Vector3 left, Vector3 right)
	{
		ZigInput.SetJoints(left, right, new Vector3(-150f, 0f, 2000f), new Vector3(150f, 0f, 2000f));
		EngineHost.Step(3);
	}

	[Fact]
	public void ARacePlayedSendsItsAnalyticsEvents()
	{
		var log = new StringWriter();
		var stdout = Console.Out;
		Console.SetOut(log);
		try
		{
			Start(false);
			EngineHost.Advance(10f);
			PlayNow();
			EngineHost.Advance(75f);
			Tap("Skip");
			EngineHost.Advance(8f);
			Tap("Continue");
			EngineHost.Advance(5f);
		}
		finally
		{
			Console.SetOut(stdout);
		}
		string text = log.ToString();
		Assert.Contains("GA: design race:start:league1:l1_classic\n", text);
		Assert.Contains("Flurry event: StartEvent [(\"league\"=\"league1\")(\"event\"=\"l1_classic\")]", text);
		Assert.Contains("GA: design race:leave:league1:l1_classic\n", text);
		// Back at the landing: its menu event and, as it is not the first, the interstitial (none available).
		int back = text.IndexOf("race:leave");
		Assert.True(text.IndexOf("No interstitial available at Main Menu", back) > back);
		Assert.True(text.IndexOf("GA: design LoadMenu:Landing 1", back) > back);
	}

	[Fact]
	public void RemoteConfigValueIsWhatAProductGrantsAndItsDefaultOtherwise()
	{
		Start(false);
		EngineHost.Advance(1f);
		StoreProduct coins = ServiceManager.Settings.storeItems[0];
		Assert.Equal(coins.defaultSoftCurrency, coins.softCurrency);

		var remote = RemoteConfigController.Instance.GetComponent<RpsData>();
		remote.SetVariable("PRODUCT_SOFT_CURRENCY_" + coins.productId, 1500);
		Assert.Equal(1500, coins.softCurrency);
		// A value that is no number falls back to the default.
		remote.SetVariable("PRODUCT_SOFT_CURRENCY_" + coins.productId, "lots");
		Assert.Equal(coins.defaultSoftCurrency, coins.softCurrency);
	}

	[Fact]
	public void CalibrationWaitsForTheKinectUserThenGoesToTheTitle()
	{
		Start(true);
		ZigInput.SetSensor(true);
		EngineHost.Advance(5f);
		Assert.Equal("KinectCalibrate", Application.loadedLevelName);

		ZigInput.SetUser(true);
		EngineHost.Advance(4f);
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.True(TaildriftKinectController.HasUser);
	}

	[Fact]
	public void TiltedHandsSteerThePlaneAndHandsForwardPress()
	{
		Start(true);
		ZigInput.SetUser(true);
		EngineHost.Advance(8f);
		// The boost shop's Race answers the right hand raised for a second.
		Tap("Play Now");
		Play.Until(() => Play.GlobalMenuOpen(MenuType.BoostShop), 30f);
		Hands(new Vector3(-300f, 0f, 2000f), new Vector3(300f, 700f, 2000f));
		EngineHost.Advance(1.5f);
		Hands(new Vector3(-300f, 0f, 2000f), new Vector3(300f, 0f, 2000f));
		Play.Until(() => RaceController.Instance.state == RaceControllerState.Racing, 10f);
		Racer player = Array.Find(UnityEngine.Object.FindObjectsOfType<Racer>(), r => r.isPlayer);

		// The right hand 300 mm above the left, 600 mm apart: 26.6 degrees of 45, to the left.
		Hands(new Vector3(-300f, 0f, 2000f), new Vector3(300f, 300f, 2000f));
		Assert.Equal(-0.59f, player.inputSteer, 2);
		// A tilt within the dead zone flies straight ahead.
		Hands(new Vector3(-300f, 0f, 2000f), new Vector3(300f, 30f, 2000f));
		Assert.Equal(0f, player.inputSteer);

		Assert.False(ControlManager.isActionPressed);
		Hands(new Vector3(-300f, 0f, 1600f), new Vector3(300f, 0f, 1600f));
		Assert.True(ControlManager.isActionPressed);

		// The user steps away with hands tilted: the plane flies straight on.
		Hands(new Vector3(-300f, 0f, 2000f), new Vector3(300f, 300f, 2000f));
		ZigInput.SetUser(false);
		EngineHost.Step(3);
		Assert.Equal(0f, player.inputSteer);
	}

	[Fact]
	public void AHandRaisedForASecondClicksTheDialogButton()
	{
		Start(true);
		ZigInput.SetUser(true);
		EngineHost.Advance(8f);
		Dialogs.ExtraCoinsUnavailable();
		EngineHost.Advance(1f);
		Assert.True(DialogManager.isOpen);

		// The left hand answers only the second of two buttons; the right hand, held for a second, the Ok.
		Hands(new Vector3(-300f, 700f, 2000f), new Vector3(300f, 0f, 2000f));
		EngineHost.Advance(1.5f);
		Assert.True(DialogManager.isOpen);
		// The Ok's countdown shows the right hand to raise, then the hold's progress.
		var countdown = DialogManager.Instance.actionSingle.GetComponentInChildren<KinectCountdown>();
		Assert.True(countdown.waitingElements.activeSelf && countdown.rightHandIcon.gameObject.activeSelf);
		Assert.False(countdown.leftHandIcon.gameObject.activeSelf);
		Hands(new Vector3(-300f, 0f, 2000f), new Vector3(300f, 700f, 2000f));
		EngineHost.Advance(0.5f);
		Assert.True(DialogManager.isOpen);
		Assert.True(countdown.activatingElements.activeSelf);
		Assert.InRange(countdown.fill.fillAmount, 0.4f, 0.7f);
		EngineHost.Advance(1f);
		Assert.False(DialogManager.isOpen);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void VRShowsTheOVRRigsInsteadOfTheCameras(bool vr)
	{
		Start(vr);
		EngineHost.Advance(10f);
		foreach (var root in new[] { UIMenuRoot.Title, UIMenuRoot.Global })
		{
			Assert.Equal(!vr, root.GetComponentInChildren<UICamera>().camera.enabled);
			Assert.Equal(vr, root.transform.FindChild("OVRCameraController").gameObject.activeSelf);
		}

		PlayNow();
		Assert.Equal(vr, RacerCamera.Instance.GetComponentInParent<OVRRacerCamera>() != null);
		Assert.Equal(vr, CameraController.Instance.levelCamera.GetComponentInParent<OVRLevelCamera>() != null);
		var sky = UnityEngine.Object.FindObjectOfType<SkyManager>();
		Assert.Equal(!vr, sky.GetComponentInChildren<SkyCamera>().camera.enabled);
		Assert.Equal(vr, sky.transform.FindChild("OVR Sky Camera").gameObject.activeSelf);
	}

	[Fact]
	public void DevMenuProfilePageAddsCreditsAndResetsTheProfile()
	{
		Start(false, true);
		EngineHost.Advance(10f);
		Click("Profile");
		Click("Add 100 credits");
		Assert.Equal(100, ProfileManager.GetSoftCurrency());
		Click("Unlock Doubler");
		Assert.True(ProfileManager.doubleUnlocked);
		Assert.Contains("Doubler: Unlocked", EngineHost.guiLines);

		Click("Reset profile");
		Assert.False(ProfileManager.doubleUnlocked);
		Assert.Equal(0, ProfileManager.GetSoftCurrency());
		Assert.True(ProfileManager.isLeagueUnlocked(ServiceManager.Settings.leagues[0]));
		Assert.Contains("Doubler: Locked", EngineHost.guiLines);
	}
}
