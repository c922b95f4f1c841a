// The race's scenes: TrackLoader (loads the active event's track behind the fader), the track scene (TrackBuilder)
// and the HUD that RaceController loads beside it.
using UnityEngine;

namespace Host
{
	public static class RaceScenes
	{
		public const string TrackLoaderScene = "TrackLoader";
		public const string HudScene = "HUD";

		public static void Register()
		{
			Scenes.Add(TrackLoaderScene, TrackLoader);
			Scenes.Add(TrackBuilder.SceneName, TrackBuilder.Track1);
			Scenes.Add(HudScene, Hud);
		}

		// TrackLoader with its progress slider, the UI camera and the VR rig (TrackLoader.Start keeps one of the two).
		static void TrackLoader()
		{
			var go = Kit.Make("Track Loader", null, false);
			go.AddComponent<UISlider>();
			var loader = go.AddComponent<TrackLoader>();
			Kit.Label(go, "Loading", "Loading...");
			Kit.Set(loader, "uiCamera", Kit.Make<Camera>("UI Camera", go));
			Kit.Set(loader, "ovrCameraController", Kit.Make<OVRCameraController>("OVR Camera Controller", go));
			go.SetActive(true);
		}

		/// <summary>
		/// The race HUD: HUDController with its ControlGroup and UI camera, and the pieces it finds among its
		/// children. A piece whose OnEnable or Start needs the spawned player (coins, speed, ability...) starts
		/// inactive: HUDController shows it when the race starts. The event details stay awake to follow the
		/// race's states; the race-over menu to hear the race end. Player input (DeviceControls, full thrust as
		/// the prefab set it) hides itself until the race starts. The soft buttons bind the tap controls.
		/// </summary>
		static void Hud()
		{
			var go = Kit.Make("HUD", null, false);
			var hud = go.AddComponent<HUDController>();
			go.AddComponent<ControlGroup>();
			var cameraObject = Kit.Make("HUD Camera", go);
			hud.uiCamera = cameraObject.AddComponent<Camera>();
			cameraObject.AddComponent<UICamera>();
			hud.finalLapAnimationData = Message(Color.yellow);
			hud.timeGateUIAnimationData = Message(Color.green);

			Countdown(go);
			Lap(go);
			Position(go);
			Progress(go);
			Coins(go);
			Ability(go);
			Speed(go);
			Messages(go);
			EventDetails(go);
			TimeTrial(go);
			TimeExtension(go);
			TimeEvents.Overlay(go, hud.uiCamera);

			var controls = Kit.Make<DeviceControls>("Device Controls", go);
			controls.constThrust = 1f;
			Kit.Make<PlacementMarkerManager>("Placement Markers", go).placementMarkerPrefab = RacePrefabs.PlacementMarker;
			RaceOver(go);
			Pause(go);

			// The tap controls: the screen's left and right halves, held to steer (tilt mode turns the soft buttons
			// off). The rotation arrows over them are only a hint, shown by HUDController.RefreshControls (tap mode
			// with no controller attached) and faded out.
			SoftButton(go, "Steer Left", ControlManager.SoftControlType.Left);
			SoftButton(go, "Steer Right", ControlManager.SoftControlType.Right);
			var arrows = Kit.Make("Rotation Arrows", go);
			hud.rotationArrows = arrows;
			hud.rotationArrowsSolid = new UISprite[] { Kit.Sprite(arrows, "Arrow Left"), Kit.Sprite(arrows, "Arrow Right") };
			go.SetActive(true);
		}

		static MessageController.MessageAnimationData Message(Color color)
		{
			var data = new MessageController.MessageAnimationData();
			data.position = AnimationCurve.EaseInOut(0f, 0f, 2f, 20f);
			data.alpha = AnimationCurve.Linear(0f, 1f, 2f, 0f);
			data.color = color;
			return data;
		}

		// A HUD piece that shows and hides with a fade.
		static T Piece<T>(GameObject hud, string name, bool active) where T : Component
		{
			var go = Kit.Make(name, hud, active);
			Kit.FadeToggle(go);
			return go.AddComponent<T>();
		}

		static UISprite[] Stars(GameObject parent)
		{
			return new[] { Kit.Sprite(parent, "Star 1"), Kit.Sprite(parent, "Star 2"), Kit.Sprite(parent, "Star 3") };
		}

		// "3", "2", "1", "Go!" (in the order CountdownHUD shows them), the background and the filling sprite.
		static void Countdown(GameObject hud)
		{
			var go = Kit.Make("Countdown", hud);
			var countdown = go.AddComponent<CountdownHUD>();
			countdown.countDownObjects = new GameObject[4];
			string[] captions = { "3", "2", "1", "Go!" };
			for (int i = 0; i < 4; i++)
			{
				var step = Kit.Make("Countdown " + captions[i], go, false);
				Kit.Label(step, "Label", captions[i]);
				countdown.countDownObjects[i] = step;
			}
			countdown.background = Kit.Make<UISprite>("Background", go, false);
			countdown.filledSprite = Kit.Make<UISprite>("Fill", go, false);
			countdown.color3 = Color.red;
			countdown.color2 = new Color(1f, 0.5f, 0f);
			countdown.color1 = Color.yellow;
			countdown.colorGo = Color.green;
		}

		static void Lap(GameObject hud)
		{
			var lap = Piece<LapCountHUD>(hud, "Lap", false);
			Kit.Label(lap.gameObject, "Caption", "Lap");
			lap.lapCurrent = Kit.Label(lap.gameObject, "Lap Current", "1");
			lap.lapCount = Kit.Label(lap.gameObject, "Lap Count", "1");
		}

		// One animated number per place ("1st" to "6th"), shown one at a time.
		static void Position(GameObject hud)
		{
			var position = Piece<RacePositionHUD>(hud, "Position", false);
			position.positionShow = Clip("Position Show", 0.3f);
			position.positionHide = Clip("Position Hide", 0.3f);
			position.positionNumbers = new Animation[6];
			for (int i = 0; i < 6; i++)
			{
				var number = Kit.Make("Position " + (i + 1), position.gameObject, false);
				Kit.Label(number, "Label", PlacementMarkerHUD.GetOrdinal(i + 1));
				position.positionNumbers[i] = number.AddComponent<Animation>();
			}
		}

		static AnimationClip Clip(string name, float length)
		{
			var clip = new AnimationClip();
			clip.name = name;
			clip.length = length;
			return clip;
		}

		static void Progress(GameObject hud)
		{
			// Saved active: its TweenToggle hides it at Start, until the player's first lap shows it.
			var go = Kit.Make("Progress", hud);
			go.AddComponent<TweenAlpha>().enabled = false;
			var progress = go.AddComponent<RaceProgressHUD>();
			var background = Kit.Sprite(go, "Progress Bar");
			background.width = 400;
			background.height = 20;
			progress.raceProgressBackground = background;
			progress.playerIconPrefab = RacePrefabs.PlayerIcon;
			progress.opponentIconPrefab = RacePrefabs.OpponentIcon;
		}

		static void Coins(GameObject hud)
		{
			var coins = Piece<CoinCountHUD>(hud, "Coin Count", false);
			Kit.Sprite(coins.gameObject, "Coin Icon");
			coins.label = Kit.Label(coins.gameObject, "Coins", "0");
		}

		// The ability button (hidden until the player holds an ability): its icon, charges, the trail flying to
		// it from the racer, and the tap control that fires it.
		static void Ability(GameObject hud)
		{
			var go = Kit.Make("Ability", hud, false);
			var ability = go.AddComponent<AbilityHUD>();
			var panel = Kit.Make("Ability Panel", go);
			ability.toggle = Kit.FadeToggle(panel);
			ability.button = Kit.Button(panel, "Ability", null, null, "Ability");
			// Bound as the action of both soft devices: the tap one (tap mode) and the tilt one (on in both modes).
			foreach (var device in new[] { ControlManager.SoftControlDevice.Tap, ControlManager.SoftControlDevice.Tilt })
			{
				var binding = ability.button.gameObject.AddComponent<UIInputBinding>();
				binding.device = device;
				binding.control = ControlManager.SoftControlType.Action;
			}
			ability.iconSprite = Kit.Sprite(panel, "Icon");
			ability.chargesLabel = Kit.Label(panel, "Charges", "");
			ability.targetTransform = ability.button.transform;
			var trail = Kit.Make("Trail", go);
			ability.trail = trail.AddComponent<TrailRenderer>();
			trail.AddComponent<MaterialColorTransition>().renderers = new Renderer[] { ability.trail };
			ability.displayParticles = Kit.Make<ParticleSystem>("Display Particles", go);
			ability.activeParticles = Kit.Make<ParticleSystem>("Active Particles", go);
			ability.activateParticles = Kit.Make<ParticleSystem>("Activate Particles", go);
		}

		static void Speed(GameObject hud)
		{
			var speed = Piece<SpeedHUD>(hud, "Speed", false);
			speed.speedLabel = Kit.Label(speed.gameObject, "Speed Value", "0");
			var engine = Kit.Make("Engine Off", speed.gameObject, false);
			Kit.Label(engine, "Label", "Engine off");
			speed.engineTween = engine.AddComponent<TweenAlpha>();
			speed.engineTween.enabled = false;
		}

		static void Messages(GameObject hud)
		{
			var messages = Piece<MessageHUD>(hud, "Messages", false);
			messages.upperMessage = MessageLine(messages.gameObject, "Upper Message");
			messages.lowerMessage = MessageLine(messages.gameObject, "Lower Message");
		}

		static MessageController MessageLine(GameObject parent, string name)
		{
			var go = Kit.Make(name, parent, false);
			go.AddComponent<UIWidget>();
			var line = go.AddComponent<MessageController>();
			line.label = Kit.Label(go, "Text", "");
			return line;
		}

		// The event's goal before the start: awake from the load (it follows the race's states), faded out but
		// not turned off when hidden.
		static void EventDetails(GameObject hud)
		{
			var details = Piece<EventDetailsHUD>(hud, "Event Details", true);
			details.GetComponent<TweenToggle>().disableOnHide = false;
			GameObject go = details.gameObject;
			details.eventTypeLabel = Kit.Label(go, "Event Type", "");
			details.eventDescLabel = Kit.Label(go, "Event Description", "");
			details.oneStartLabel = Kit.Label(go, "One Star", "");
			details.twoStartLabel = Kit.Label(go, "Two Stars", "");
			details.threeStartLabel = Kit.Label(go, "Three Stars", "");
			details.trackNameLabel = Kit.Label(go, "Track Name", "");
		}

		static void TimeTrial(GameObject hud)
		{
			var trial = Piece<TimeTrialHUD>(hud, "Time Trial", false);
			GameObject go = trial.gameObject;
			trial.bestTimeField = Kit.Label(go, "Best Time", "-:--:--");
			trial.currentTimeField = Kit.Label(go, "Current Time", "0:00:00");
			trial.goalTimeField = Kit.Label(go, "Goal Time", "");
			UISprite[] stars = Stars(go);
			trial.goalStar1 = stars[0];
			trial.goalStar2 = stars[1];
			trial.goalStar3 = stars[2];
		}

		static void TimeExtension(GameObject hud)
		{
			var extension = Piece<TimeExtensionHUD>(hud, "Time Extension", false);
			GameObject go = extension.gameObject;
			extension.timeLeftDisplay = Kit.Label(go, "Time Left", "");
			extension.distanceDisplay = Kit.Label(go, "Distance", "");
			extension.goalDisplay = Kit.Label(go, "Goal", "");
			UISprite[] stars = Stars(go);
			extension.goalStar1 = stars[0];
			extension.goalStar2 = stars[1];
			extension.goalStar3 = stars[2];
			extension.limitedTimeColor = Color.red;
			extension.timeLeftTween = extension.timeLeftDisplay.gameObject.AddComponent<TweenScale>();
			extension.timeLeftTween.from = Vector3.one * 1.5f;
			extension.timeLeftTween.to = Vector3.one;
			extension.timeLeftTween.enabled = false;
		}

		// Awake from the load so it hears the race end (which opens the Global EventOver menu); its own buttons
		// hand over to the title or restart.
		static void RaceOver(GameObject hud)
		{
			var go = Kit.Make("Race Over", hud);
			Kit.FadeToggle(go);
			var menu = go.AddComponent<RaceOverMenu>();
			Kit.Button(go, "Race Over Continue", menu, "OnContinueButtonAction", "Continue");
			Kit.Button(go, "Race Over Restart", menu, "OnRestartButtonAction", "Restart");
		}

		// The pause button, shown once the race has loaded.
		static void Pause(GameObject hud)
		{
			var go = Kit.Make("Pause", hud);
			var pause = go.AddComponent<PauseHUD>();
			var panel = Kit.Make("Pause Panel", go);
			Kit.FadeToggle(panel);
			var button = Kit.Button(panel, "Pause Button", pause, "PauseRace", "Pause");
			// The element the HUD's control group selects; the action key does not press it (DeviceControls takes
			// the action), the back key pauses through the group (HUDController.OnPressBack).
			button.gameObject.AddComponent<ControlElement>().defaultSelection = true;
		}

		// A tap control, held down while pressed: an invisible area with a collider for the tap.
		static void SoftButton(GameObject parent, string name, ControlManager.SoftControlType control)
		{
			var go = Kit.Make(name, parent);
			go.AddComponent<BoxCollider>();
			var binding = go.AddComponent<UIInputBinding>();
			binding.device = ControlManager.SoftControlDevice.Tap;
			binding.control = control;
		}
	}
}
