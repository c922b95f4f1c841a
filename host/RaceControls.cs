// The race's controls and abilities as the host shows them: the track's power-up pads (scene data beside the
// coins and the boost pad), the `racer` command (where each racer flies: lap, distance, speed, heading and
// lateral offset, steering, held ability) and RaceWatch, which tells in the log ("Race: ...") when the player
// steers and how far it went, and each ability's pick-up, firing and effect (a boost, a stun, a shock, a
// coin magnet, a recharge).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Host
{
	public static class RaceControls
	{
		public static void Register()
		{
			Scenes.Extend(TrackBuilder.SceneName, Track1);
		}

		// A power-up pad for each ability, spread round the lap from just after the coins: each gives its one ability
		// to a racer (player or AI) holding none. Its trigger is a gate round the whole tube (racers fly round it).
		static void Track1()
		{
			// The track this builder extends (not awake yet, so not Track.Instance).
			var track = UnityEngine.Object.FindObjectOfType<Track>();
			var parent = Kit.Make("Powerup Pads");
			AbilityConfig[] abilities = { GameData.Stun, GameData.Turbo, GameData.Shock, GameData.Magnet, GameData.Energy };
			for (int i = 0; i < abilities.Length; i++)
				PowerupPad(track, parent, abilities[i], track.trackLength * (0.11f + 0.16f * i));
			Kit.Make<RaceWatch>("Race Watch");
		}

		static void PowerupPad(Track track, GameObject parent, AbilityConfig ability, float distance)
		{
			var go = Kit.Make("Powerup " + ability.name.Replace("Ability", ""), parent);
			VectorTransform centre = track.GetTransformAtDistance(distance, track.spawnAngle);
			float radius = Vector3.Distance(track.GetTransformAtDistance(distance, track.spawnAngle, true).position, centre.position);
			go.transform.position = centre.position;
			go.transform.rotation = Quaternion.LookRotation(centre.forward, centre.up);
			var box = go.AddComponent<BoxCollider>();
			float across = 2f * (radius + RacePrefabs.HoverHeight + 2f);
			box.size = new Vector3(across, across, 4f);
			box.isTrigger = true;
			var trackPad = go.AddComponent<TrackPad>();
			trackPad.deformSources = new List<MeshDeformCurve.MeshDeformConfig> { TrackBuilder.PadPart(go, "Pad Base"), TrackBuilder.PadPart(go, "Pad Gate") };
			var pad = go.AddComponent<PowerupPad>();
			pad.abilityList = new List<AbilityConfig> { ability };
			// Back soon after a racer takes it, for the next one close behind.
			pad.respawnTime = 0.25f;
			pad.cube = Kit.Make("Cube", go);
			pad.cube.transform.localPosition = Vector3.up * (radius + RacePrefabs.HoverHeight);
			pad.cube.AddComponent<MeshFilter>().sharedMesh = new Mesh();
			pad.cube.AddComponent<MeshRenderer>().sharedMaterial = Kit.BlankMaterial("Powerup Cube");
			pad.particles = Kit.Make<ParticleSystem>("Particles", go);
			pad.color = new Color(1f, 0.6f, 0f, 0.5f);
			pad.hitColor = Color.white;
			pad.colorCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
			TrackBuilder.CollectedByAll(pad);
		}

		/// <summary>`racer`: the race's state, the control mode and camera, then a line for each racer, the player first.</summary>
		public static void Command(string[] words)
		{
			RaceController race = RaceController.Instance;
			if (race == null || race.racers == null)
			{
				Console.WriteLine("No race");
				return;
			}
			Console.WriteLine("Race " + race.state + (race.IsPaused ? " (paused)" : "") + ": control mode " + OptionsManager.GetControlMode()
				+ " (active device " + InControl.InputManager.ActiveDevice.Name + "), camera " + (race.Player != null && race.Player.cameraTarget != null
				? race.Player.cameraTarget.mode.ToString() : "-"));
			var racers = new List<Racer>(race.racers);
			racers.Sort((a, b) => (b == race.Player).CompareTo(a == race.Player));
			foreach (Racer racer in racers)
				if (racer != null)
					Console.WriteLine(Describe(racer));
		}

		public static string Describe(Racer racer)
		{
			Ability held = racer.config != null ? racer.config.GetPowerupAbility() : null;
			return racer.name + ": lap " + racer.CurrentLap + ", place " + racer.PositionInRace + ", " + F(racer.trackPointInfo != null ? racer.trackPointInfo.distance : 0f) + " m round, "
				+ F(racer.rigidbody.velocity.magnitude) + " m/s, heading " + Side(Heading(racer), "°") + ", lateral " + Side(Lateral(racer), " m")
				+ ", steer " + racer.inputSteer.ToString("+0.00;-0.00;0.00", CultureInfo.InvariantCulture)
				+ ", race time " + F(Mathf.Max(0f, racer.RaceTime)) + " s" + (held != null ? ", holds " + held.config.name : "");
		}

		internal static string F(float value)
		{
			return value.ToString("0.0", CultureInfo.InvariantCulture);
		}

		// "3.2 m right", "0.5° left", "0.0 m".
		internal static string Side(float value, string unit)
		{
			string amount = F(Mathf.Abs(value)) + unit;
			return amount == "0.0" + unit ? amount : amount + (value > 0f ? " right" : " left");
		}

		static TrackPointInfo Point(Racer racer)
		{
			return racer.trackPointInfo ?? Track.Instance.FindNearestTrackPoint(racer.transform.position);
		}

		/// <summary>The direction the racer flies, in degrees from the track's forward, positive to the right.</summary>
		public static float Heading(Racer racer)
		{
			TrackPointInfo point = Point(racer);
			Vector3 velocity = racer.rigidbody.velocity;
			if (velocity.magnitude < 0.5f)
				return 0f;
			Vector3 normal = (racer.transform.position - point.position).normalized;
			Vector3 right = Vector3.Cross(normal, point.forward);
			return Mathf.Atan2(Vector3.Dot(velocity, right), Vector3.Dot(velocity, point.forward)) * Mathf.Rad2Deg;
		}

		/// <summary>How far round the tube the racer is from its top line (the middle of the grid), in metres, positive to the right.</summary>
		public static float Lateral(Racer racer)
		{
			TrackPointInfo point = Point(racer);
			Vector3 offset = racer.transform.position - point.position;
			Vector3 right = Vector3.Cross(point.up, point.forward);
			return Mathf.Atan2(Vector3.Dot(offset, right), Vector3.Dot(offset, point.up)) * offset.magnitude;
		}
	}

	/// <summary>
	/// Tells in the log what the controls and abilities do to the racers: the player's steering (when it starts
	/// and stops, with the heading and lateral offset, and how far it moved), and for every racer the ability
	/// it holds, fires, and the effects: boost (and its speed at the start and end), stun and shock (the speed
	/// lost), coin magnet, recharge.
	/// </summary>
	public class RaceWatch : MonoBehaviour
	{
		class Seen
		{
			public int steer;
			public float steerLateral, steerTime;
			public Ability ability;
			public int charges;
			public int boostStage;
			public float boostSpeed;
			public bool stunned, shocked, magnet, energy;
			public float speed;
		}

		readonly Dictionary<Racer, Seen> seen = new Dictionary<Racer, Seen>();

		void LateUpdate()
		{
			RaceController race = RaceController.Instance;
			if (race == null || race.racers == null)
				return;
			foreach (Racer racer in race.racers)
			{
				if (racer == null || racer.config == null || racer.fxController == null)
					continue;
				Seen was;
				if (!seen.TryGetValue(racer, out was))
					seen[racer] = was = new Seen();
				// The player's own steering: while racing, before the autopilot takes over at its finish.
				Watch(racer, was, racer == race.Player && race.state == RaceControllerState.Racing && !racer.FinishedRace);
			}
		}

		// Whose stun shot hit the racer: the nearest shot of another racer (it is destroyed at the end of the frame).
		static string Shooter(Racer racer)
		{
			ProjectileStun nearest = null;
			foreach (ProjectileStun shot in FindObjectsOfType<ProjectileStun>())
				if (shot.owner != null && shot.owner != racer && (nearest == null || Distance(shot, racer) < Distance(nearest, racer)))
					nearest = shot;
			return nearest != null ? " by " + nearest.owner.name + "'s shot" : "";
		}

		static float Distance(Component a, Component b)
		{
			return Vector3.Distance(a.transform.position, b.transform.position);
		}

		static void Log(Racer racer, string text)
		{
			Debug.Log("Race: " + racer.name + " " + text);
		}

		static string F(float value)
		{
			return RaceControls.F(value);
		}

		static string Side(float value, string unit)
		{
			return RaceControls.Side(value, unit);
		}

		static string Where(Racer racer)
		{
			return "heading " + Side(RaceControls.Heading(racer), "°") + ", lateral " + Side(RaceControls.Lateral(racer), " m");
		}

		void Watch(Racer racer, Seen was, bool playerSteers)
		{
			float speed = racer.rigidbody.velocity.magnitude;
			if (playerSteers)
			{
				int steer = racer.inputSteer > 0.01f ? 1 : racer.inputSteer < -0.01f ? -1 : 0;
				if (steer != was.steer)
				{
					float lateral = RaceControls.Lateral(racer);
					if (steer != 0)
						Log(racer, "steers " + (steer > 0 ? "right" : "left") + " (" + Where(racer) + ")");
					else
						Log(racer, "flies straight (" + Where(racer) + "): moved " + Side(lateral - was.steerLateral, " m") + " in " + F(Time.time - was.steerTime) + " s");
					if (was.steer == 0)
					{
						was.steerLateral = lateral;
						was.steerTime = Time.time;
					}
					was.steer = steer;
				}
			}

			Ability ability = racer.config.GetPowerupAbility();
			if (was.ability != null && (ability != was.ability || ability.charges < was.charges))
				Log(racer, "fires " + was.ability.config.name);
			if (ability != null && ability != was.ability)
				Log(racer, "holds " + ability.config.name);
			was.ability = ability;
			was.charges = ability != null ? ability.charges : 0;

			Engine engine = racer.engine;
			if (engine.boostStage > was.boostStage)
			{
				if (was.boostStage == 0)
					was.boostSpeed = was.speed;
				Log(racer, "boosts: stage " + engine.boostStage + " for " + F(engine.boostLifetime) + " s at " + F(was.speed) + " m/s");
			}
			else if (engine.boostStage == 0 && was.boostStage > 0)
				Log(racer, "boost ends at " + F(speed) + " m/s (" + F(was.boostSpeed) + " m/s when it began)");
			was.boostStage = engine.boostStage;

			bool stunned = racer.fxController.stunnedFX != null && racer.fxController.stunnedFX.IsVisible;
			if (stunned && !was.stunned)
				Log(racer, "is stunned" + Shooter(racer) + ": speed " + F(was.speed) + " -> " + F(speed) + " m/s");
			was.stunned = stunned;

			bool shocked = engine.shockPower > 0f;
			if (shocked && !was.shocked)
				Log(racer, "is shocked: shock power " + F(engine.shockPower) + ", speed " + F(speed) + " m/s");
			else if (!shocked && was.shocked)
				Log(racer, "shock wears off at " + F(speed) + " m/s");
			was.shocked = shocked;

			bool magnet = racer.coinCollider != null && racer.coinCollider.radius > racer.coinCollectionRadius;
			if (magnet != was.magnet)
				Log(racer, magnet ? "coin magnet reaches " + F(racer.coinCollider.radius) + " m" : "coin magnet ends");
			was.magnet = magnet;

			bool energy = racer.abilityRechargeFactor < 1f;
			if (energy != was.energy)
				Log(racer, energy ? "recharges abilities at x" + racer.abilityRechargeFactor.ToString("0.00", CultureInfo.InvariantCulture) : "recharge ends");
			was.energy = energy;

			was.speed = speed;
		}
	}
}
