// The build's scenes: every scene builder the game loads by name or index, the build's scene list, and the
// start as the host runs it. The mobile build starts at Splash (index 0) and the title at 1 (TitleUI.ReturnViaEvent
// loads 1); the VR and Kinect build starts at its bootstrap (0), then calibration (1), then the title (2).
using UnityEngine;

namespace Host
{
	public static class Scenes
	{
		public const string Title = "Title";

		// From a clean engine: the PlayerPrefs file, the headset (present in the VR build), the scenes, the first scene.
		// The developer build (dev) has the developer tools beside the services (DevScenes).
		public static void Start(string prefsPath, bool vr, bool dev = false)
		{
			EngineHost.Reset();
			GameStatics.Reset();
			DevScenes.devBuild = dev;
			EngineHost.prefsPath = prefsPath;
			OVRDevice.HeadsetPresent = vr;
			// The phones the game is made for have a gyroscope: TiltController reads its gravity.
			SystemInfo.supportsGyroscope = true;
			// The project's user layers (its settings): the title's 3D menus (VehicleModelController asks for it by
			// name), the racers and the track.
			EngineHost.SetLayerName(8, "Title UI");
			EngineHost.SetLayerName(RacePrefabs.RacerLayer, "Racer");
			EngineHost.SetLayerName(RacePrefabs.TrackLayer, "Track");
			Register(vr);
			EngineHost.LoadFirstScene();
		}

		public static void Register(bool vr)
		{
			KinectVR.kinectBuild = vr;
			Add("Splash", () => Splash(vr));
			Add("VRBootstrap", () => VRBootstrap(vr));
			Add("KinectCalibrate", KinectCalibrate);
			Add(Title, TitleScenes.Title);
			Add(MenuType.Landing.ToString(), TitleScenes.Landing);
			Menus.Register();
			LeagueMaps.Register();
			RaceScenes.Register();
			RaceControls.Register();
			KinectVR.Register();
			if (DevScenes.devBuild)
				DevScenes.Register();
			if (vr)
				EngineHost.SetBuildScenes("VRBootstrap", "KinectCalibrate", Title);
			else
				EngineHost.SetBuildScenes("Splash", Title);
		}

		static readonly System.Collections.Generic.Dictionary<string, System.Action> builders = new System.Collections.Generic.Dictionary<string, System.Action>();

		// A scene builder that says in the log which scene it builds.
		public static void Add(string name, System.Action build)
		{
			builders[name] = build;
			EngineHost.RegisterScene(name, () =>
			{
				Debug.Log("Scene " + name);
				builders[name]();
			});
		}

		// More objects in a registered scene (the developer build's tools): more runs after its builder.
		public static void Extend(string name, System.Action more)
		{
			var build = builders[name];
			builders[name] = () => { build(); more(); };
		}

		// The splash screens fade in and out through maskAlpha, then the title loads; a tap skips them. The services live here.
		static void Splash(bool vr)
		{
			Services.Build(vr);
			var go = Kit.Make("Splash", null, false);
			var splash = go.AddComponent<SplashController>();
			splash.nextScene = Title;
			var mask = Kit.Sprite(go, "Mask").gameObject.AddComponent<TweenAlpha>();
			mask.from = 1f;
			mask.to = 0f;
			mask.enabled = false;
			splash.maskAlpha = mask;
			splash.splashScreens = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				var screen = Kit.Make("Splash Screen " + (i + 1), go, false);
				screen.AddComponent<SplashArt>();
				splash.splashScreens[i] = screen;
			}
			Kit.Set(splash, "uiCamera", Kit.Make<Camera>("Camera", go));
			Kit.Set(splash, "ovrCameraController", Kit.Make<OVRCameraController>("OVRCameraController", go));
			// A screen-wide catcher: a tap skips the splash (SplashController.OnSkip).
			var skip = Kit.Make("Skip", go);
			skip.AddComponent<BoxCollider>();
			var pass = skip.AddComponent<UIEventPass>();
			pass.trigger = UIEventPass.Trigger.OnClick;
			pass.target = go;
			pass.methodName = "OnSkip";
			go.SetActive(true);
		}

		static void VRBootstrap(bool vr)
		{
			Services.Build(vr);
			Kit.Make<TailDriftVRBootstrapScene>("Bootstrap");
		}

		// The headset manager, the Kinect with its user tracking, and the calibration screen, which goes on
		// to the title once a user stands in front of the Kinect, or at once when no Kinect is attached.
		// The manager and the Kinect are kept for the rest of the run (the races steer from the Kinect).
		static void KinectCalibrate()
		{
			var ovr = Kit.Make("OVR Manager");
			Object.DontDestroyOnLoad(ovr);
			ovr.AddComponent<SystemPrefab>();
			ovr.AddComponent<OVRDevice>();
			ovr.AddComponent<TailDriftOVRManager>();

			var kinect = Kit.Make("Kinect");
			Object.DontDestroyOnLoad(kinect);
			kinect.AddComponent<Zig>();
			kinect.AddComponent<ZigHandRaiseDetector>();
			kinect.AddComponent<ZigEngageSingleUser>();
			var controller = kinect.AddComponent<TaildriftKinectController>();
			controller.zigSkeleton = kinect.AddComponent<ZigSkeleton>();

			var go = Kit.Make("Calibrate", null, false);
			var calibrate = go.AddComponent<TailDriftKinectCalibrateScene>();
			Kit.Set(calibrate, "uiCamera", Kit.Make<Camera>("Camera", go));
			Kit.Set(calibrate, "ovrCameraController", Kit.Make<OVRCameraController>("OVRCameraController", go));
			Kit.Label(go, "Label", "Raise your hand");
			go.SetActive(true);
		}
	}

	// A splash screen's picture (blank art): says in the log when it is shown.
	public class SplashArt : MonoBehaviour
	{
		void OnEnable()
		{
			Debug.Log("Splash screen: " + name);
		}
	}
}
