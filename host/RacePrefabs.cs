// The race's prefabs, as the project's assets held them (blank art): the racer and its ghost, the race and level
// cameras (with their VR rigs), the FX each ability shows, the HUD's placement marker and progress icons. Made
// once and kept (EngineHost.MakePrefab), made again after EngineHost.Reset has destroyed them.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static class RacePrefabs
	{
		// The track's surfaces (the racers' shadows fall on them) and the racers: the project's user layers.
		public const int TrackLayer = 10;
		public const int RacerLayer = 9;

		// Racer.hoverHeight: how far above the surface a racer flies (the track's spawnHeight too).
		public const float HoverHeight = 1.5f;

		static Racer racer;
		static RacerGhost ghost;
		static RacerCamera raceCamera;
		static Camera levelCamera;
		static OVRRacerCamera ovrRaceCamera;
		static OVRLevelCamera ovrLevelCamera;
		static PlacementMarkerHUD marker;
		static RacerProgressIcon playerIcon, opponentIcon;

		public static Racer Racer { get { return racer != null ? racer : (racer = MakeRacer<Racer>("Racer")); } }
		public static RacerGhost Ghost { get { return ghost != null ? ghost : (ghost = TimeEvents.WithLog(MakeRacer<RacerGhost>("Racer Ghost"))); } }
		public static RacerCamera RaceCamera { get { return raceCamera != null ? raceCamera : (raceCamera = MakeRaceCamera(Prefab("Race Camera"))); } }
		public static Camera LevelCamera { get { return levelCamera != null ? levelCamera : (levelCamera = Prefab("Level Camera").AddComponent<Camera>()); } }
		public static OVRRacerCamera OVRRaceCamera { get { return ovrRaceCamera != null ? ovrRaceCamera : (ovrRaceCamera = MakeOVRRaceCamera()); } }
		public static OVRLevelCamera OVRLevelCamera { get { return ovrLevelCamera != null ? ovrLevelCamera : (ovrLevelCamera = MakeOVRLevelCamera()); } }
		public static PlacementMarkerHUD PlacementMarker { get { return marker != null ? marker : (marker = MakeMarker()); } }
		public static RacerProgressIcon PlayerIcon { get { return playerIcon != null ? playerIcon : (playerIcon = MakeIcon("Player Icon")); } }
		public static RacerProgressIcon OpponentIcon { get { return opponentIcon != null ? opponentIcon : (opponentIcon = MakeIcon("Opponent Icon")); } }

		static GameObject Prefab(string name)
		{
			var go = new GameObject(name);
			EngineHost.MakePrefab(go);
			return go;
		}

		// The models of every vehicle a race can hold (Vehicle.prefab, shared with the hangar's carousel), and the
		// FX prefabs of the ability configs that show one.
		public static void EnsureAssets(GameSettings settings)
		{
			var vehicles = new List<Vehicle>();
			foreach (VehicleClass vehicleClass in settings.vehicleClasses)
				vehicles.AddRange(vehicleClass.vehicles);
			foreach (League league in settings.leagues)
				vehicles.AddRange(league.vehicleClass.vehicles);
			vehicles.Add(settings.defaultVehicle);
			foreach (Vehicle vehicle in vehicles)
				if (vehicle != null)
					CameraTargets(Menus.VehiclePrefab(vehicle));
			foreach (League league in settings.leagues)
				foreach (AbstractEvent leagueEvent in league.events)
				{
					var extension = leagueEvent as TimeExtensionEvent;
					if (extension != null && extension.timeGatePrefab == null)
						extension.timeGatePrefab = TimeEvents.TimeGatePrefab;
				}

			if (GameData.Turbo != null && GameData.Turbo.prefab == null)
				GameData.Turbo.prefab = FX("FX Turbo");
			if (GameData.Magnet != null && GameData.Magnet.prefab == null)
				GameData.Magnet.prefab = FX("FX Magnet");
			if (GameData.Energy != null && GameData.Energy.prefab == null)
				GameData.Energy.prefab = FX("FX Energy");
			if (GameData.Shock != null && GameData.Shock.prefab == null)
				GameData.Shock.prefab = FX("FX Shock");
			if (GameData.Stun != null && GameData.Stun.prefab == null)
			{
				GameObject stun = FX("FX Stun");
				var projectile = Kit.Make("Projectile", stun);
				var sphere = projectile.AddComponent<SphereCollider>();
				sphere.radius = 2f;
				sphere.isTrigger = true;
				stun.GetComponent<FXController>().projectile = projectile.AddComponent<ProjectileStun>();
				GameData.Stun.prefab = stun;
			}
		}

		// After the race RacerCamera shows the racers from every camera mode in turn: a vehicle model holds a
		// target for each (the ones it lacks are added, beside the hangar's chase and cockpit views).
		static void CameraTargets(VehicleModelController model)
		{
			var have = new HashSet<CameraTarget.Mode>();
			foreach (CameraTarget target in model.cameraTargetsRoot.GetComponentsInChildren<CameraTarget>(true))
				have.Add(target.mode);
			var wanted = new[]
			{
				new KeyValuePair<CameraTarget.Mode, Vector3>(CameraTarget.Mode.ChaseClose, new Vector3(0f, 1.5f, -5f)),
				new KeyValuePair<CameraTarget.Mode, Vector3>(CameraTarget.Mode.ChaseFar, new Vector3(0f, 2.5f, -9f)),
				new KeyValuePair<CameraTarget.Mode, Vector3>(CameraTarget.Mode.Cockpit, new Vector3(0f, 0.5f, 0.5f)),
				new KeyValuePair<CameraTarget.Mode, Vector3>(CameraTarget.Mode.RearWing, new Vector3(0f, 1f, -2f)),
				new KeyValuePair<CameraTarget.Mode, Vector3>(CameraTarget.Mode.MainWing, new Vector3(2.5f, 0.5f, 0f)),
				new KeyValuePair<CameraTarget.Mode, Vector3>(CameraTarget.Mode.Vanity, new Vector3(0f, 1f, 4f)),
			};
			foreach (var mode in wanted)
			{
				if (have.Contains(mode.Key))
					continue;
				var target = Kit.Make<CameraTarget>(mode.Key.ToString(), model.cameraTargetsRoot);
				target.mode = mode.Key;
				target.orientation = CameraTarget.Orientation.ObjectUp;
				target.transform.localPosition = mode.Value;
				target.target = model.transform;
			}
		}

		// An effect: FXController showing one particle system (blank art).
		static GameObject FX(string name)
		{
			var go = Prefab(name);
			var fx = go.AddComponent<FXController>();
			fx.particleSystems = new List<ParticleSystem> { Kit.Make<ParticleSystem>("Particles", go) };
			return go;
		}

		// A curve straight between its keys (time, value pairs), as the editor's linear tangents make it.
		static AnimationCurve Curve(params float[] timeValue)
		{
			int n = timeValue.Length / 2;
			var keys = new Keyframe[n];
			for (int i = 0; i < n; i++)
			{
				float inSlope = i > 0 ? Slope(timeValue, i - 1) : 0f;
				float outSlope = i < n - 1 ? Slope(timeValue, i) : 0f;
				keys[i] = new Keyframe(timeValue[2 * i], timeValue[2 * i + 1], inSlope, outSlope);
			}
			return new AnimationCurve(keys);
		}

		static float Slope(float[] timeValue, int i)
		{
			return (timeValue[2 * i + 3] - timeValue[2 * i + 1]) / (timeValue[2 * i + 2] - timeValue[2 * i]);
		}

		/// <summary>
		/// A racer: Rigidbody (no gravity: the engine's hover holds it to the track; its body collider is the
		/// vehicle model's, its coin collider Racer.Awake's), the Racer (or ghost) with its curves, FX and audio
		/// controllers, the art mount the vehicle model goes under, its shadow, and the trackside camera target. The hover curve pulls a
		/// racer back to its hover line from either side (about 12 m/s² a metre), the damping curve settles it,
		/// thrust and steering work at every height.
		/// </summary>
		static T MakeRacer<T>(string name) where T : Racer
		{
			var go = Prefab(name);
			go.layer = RacerLayer;
			var body = go.AddComponent<Rigidbody>();
			body.useGravity = false;
			body.mass = 1f;
			go.AddComponent<Animation>();

			var art = Kit.Make("Art", go);
			var shadow = Kit.Make("Shadow", go);
			shadow.AddComponent<MeshFilter>().sharedMesh = new Mesh();
			shadow.AddComponent<MeshRenderer>().sharedMaterial = Kit.BlankMaterial("Shadow");
			var fixedTarget = Kit.Make<FixedCameraTarget>("Fixed Camera Target", go);
			fixedTarget.transform.localPosition = new Vector3(0f, 4f, -10f);
			fixedTarget.orientation = CameraTarget.Orientation.WorldUp;
			fixedTarget.positionSmoothing = 0f;
			fixedTarget.rotationSmoothing = 0f;
			var coinParticles = Kit.Make<ParticleSystem>("Coin Particles", go);

			var racer = go.AddComponent<T>();
			racer.artTransform = art.transform;
			racer.shadowTransform = shadow.transform;
			racer.fixedCameraTarget = fixedTarget;
			racer.hoverHeight = HoverHeight;
			racer.alignmentSmoothing = 3f;
			racer.coinCollectionRadius = 3f;
			racer.shadowCastMask.value = 1 << TrackLayer;
			racer.hoverPowerCurve = Curve(-3f, 36f, 0f, 0f, 3f, -36f, 40f, -36f);
			racer.hoverDampingCurve = AnimationCurve.EaseInOut(0f, 12f, 50f, 0f);
			racer.thrustAltitudeCurve = AnimationCurve.Linear(-10f, 1f, 50f, 1f);
			racer.steerAltitudeCurve = AnimationCurve.Linear(-10f, 1f, 50f, 1f);

			var fx = go.AddComponent<RacerFXController>();
			fx.coinParticles = coinParticles;
			var stunClip = new AnimationClip();
			stunClip.name = "Stun";
			stunClip.length = 1f;
			fx.stunAnimation = stunClip;
			go.GetComponent<Animation>().clip = stunClip;
			fx.boostConfig = GameData.Turbo;
			fx.shockedFX.prefab = FX("FX Shocked");
			fx.stunnedFX.prefab = FX("FX Stunned");

			var audio = go.AddComponent<RacerAudioController>();
			audio.enginePitchCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
			return racer;
		}

		// The race camera behind the player: RacerCamera on a Camera, its speed-line particles and shake curves.
		static RacerCamera MakeRaceCamera(GameObject go)
		{
			go.AddComponent<Camera>();
			var camera = go.AddComponent<RacerCamera>();
			camera.speedParticle = Kit.Make<ParticleSystem>("Speed Lines", go);
			camera.shakePower = 0.2f;
			camera.shakeCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
			camera.shakeHeightDropoff = AnimationCurve.Linear(0f, 1f, 1f, 0f);
			camera.fovMin = 65f;
			camera.fovMax = 90f;
			camera.fovCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
			return camera;
		}

		static OVRRacerCamera MakeOVRRaceCamera()
		{
			var go = Prefab("OVR Race Camera");
			var rig = go.AddComponent<OVRRacerCamera>();
			rig.RacerCamera = MakeRaceCamera(Kit.Make("Race Camera", go));
			return rig;
		}

		static OVRLevelCamera MakeOVRLevelCamera()
		{
			var go = Prefab("OVR Level Camera");
			go.AddComponent<OVRCameraController>();
			var rig = go.AddComponent<OVRLevelCamera>();
			rig.DummyCamera = Kit.Make<Camera>("Dummy Camera", go);
			return rig;
		}

		// The ordinal badge over a rival (a TextMesh and its background).
		static PlacementMarkerHUD MakeMarker()
		{
			var go = Prefab("Placement Marker");
			var text = Kit.Make<TextMesh>("Text", go);
			var background = Kit.Make("Background", go);
			background.AddComponent<MeshRenderer>().sharedMaterial = Kit.BlankMaterial("Marker");
			var hud = go.AddComponent<PlacementMarkerHUD>();
			hud.text = text;
			hud.background = background;
			return hud;
		}

		static RacerProgressIcon MakeIcon(string name)
		{
			var go = Prefab(name);
			go.AddComponent<UISprite>();
			return go.AddComponent<RacerProgressIcon>();
		}
	}
}
