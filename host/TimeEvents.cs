// The time trial's and the time extension's scene data: the time gate prefab TimeExtensionEvent.StartEvent instantiates
// on the track (TimeExtensionEvent.timeGatePrefab, set with the race prefabs), the HUD's full-screen overlay the gates
// flash, and the log lines ("Race: ...") that tell where each gate stands, which racer meets it, and where the best
// lap's ghost flies.
using UnityEngine;

namespace Host
{
	public static class TimeEvents
	{
		// The gate ring's radius: the tube's (TrackBuilder's 6 m) and the racers' hover height above it.
		public const float RingRadius = 6f + RacePrefabs.HoverHeight;
		// The ring's pieces, 30° each round the tube; the ones within PassHalfAngle of the gate's up are the gate,
		// the others its barrier.
		const int Pieces = 12;
		const float PassHalfAngle = 45f;

		static GameObject timeGate;

		/// <summary>
		/// The time gate: SpawnTimeGate puts it on the tube's axis, its up pointing round the tube to the AI's line,
		/// so it is a ring round the tube. The arc about its up is the gate (TriggerEventPass → OnGateHit), the rest
		/// of the ring its barrier (→ OnBarrierHit), set a little further along so that a racer touching both meets
		/// the gate first. Every racer going by meets one of them, so the next gate is always placed. TimeGate
		/// flashes the overlay green for a pass, red for a miss. Blank art.
		/// </summary>
		public static GameObject TimeGatePrefab
		{
			get
			{
				if (timeGate != null)
					return timeGate;
				timeGate = new GameObject("Time Gate");
				EngineHost.MakePrefab(timeGate);
				// Before TimeGate, so that it hears a hit before TimeGate counts it.
				timeGate.AddComponent<TimeGateLog>();
				var gate = timeGate.AddComponent<TimeGate>();
				gate.overlayGradientHit = Flash(new Color(0f, 1f, 0.3f));
				gate.overlayGradientMiss = Flash(new Color(1f, 0.1f, 0f));
				gate.overlayDuration = 0.5f;

				float step = 360f / Pieces;
				for (int i = 0; i < Pieces; i++)
				{
					float angle = i * step;
					bool pass = Mathf.Abs(Mathf.DeltaAngle(0f, angle)) < PassHalfAngle;
					var piece = Kit.Make((pass ? "Gate " : "Barrier ") + i, timeGate);
					Quaternion round = Quaternion.AngleAxis(angle, Vector3.forward);
					piece.transform.localRotation = round;
					piece.transform.localPosition = round * (Vector3.up * RingRadius) + (pass ? Vector3.zero : Vector3.forward * 2f);
					var box = piece.AddComponent<BoxCollider>();
					// Wide enough to close the ring, 4 m each side of the flight line, 2 m along the track.
					box.size = new Vector3(2f * (RingRadius + 4f) * Mathf.Tan(step * 0.5f * Mathf.Deg2Rad), 8f, 2f);
					box.isTrigger = true;
					var relay = piece.AddComponent<TriggerEventPass>();
					relay.target = timeGate;
					relay.triggerEnterHandler = pass ? "OnGateHit" : "OnBarrierHit";
					piece.AddComponent<MeshFilter>().sharedMesh = new Mesh();
					piece.AddComponent<MeshRenderer>().sharedMaterial = Kit.BlankMaterial(pass ? "Time Gate" : "Time Gate Barrier");
				}
				return timeGate;
			}
		}

		static Gradient Flash(Color color)
		{
			var gradient = new Gradient();
			gradient.SetKeys(new[] { new GradientColorKey(color, 0f), new GradientColorKey(color, 1f) },
				new[] { new GradientAlphaKey(0.5f, 0f), new GradientAlphaKey(0f, 1f) });
			return gradient;
		}

		/// <summary>The HUD's overlay: a quad in front of its camera, with its own material, hidden until a flash.</summary>
		public static void Overlay(GameObject hud, Camera uiCamera)
		{
			var go = Kit.Make("Overlay", hud);
			go.transform.localPosition = new Vector3(0f, 0f, 1f);
			go.AddComponent<MeshFilter>().sharedMesh = new Mesh();
			go.AddComponent<MeshRenderer>();
			var overlay = go.AddComponent<OverlayController>();
			overlay.uiCamera = uiCamera;
			overlay.material = Kit.BlankMaterial("Overlay");
		}

		/// <summary>The ghost prefab with its log.</summary>
		public static RacerGhost WithLog(RacerGhost ghost)
		{
			ghost.gameObject.AddComponent<GhostLog>();
			return ghost;
		}

		// Where a point is round the lap and how far round the tube from the top line (as the `racer` command gives
		// a racer's lateral offset, positive to the right), for a direction out from the tube's axis.
		public static string Where(Vector3 position, Vector3 outward, float radius)
		{
			TrackPointInfo point = Track.Instance.FindNearestTrackPoint(position);
			Vector3 right = Vector3.Cross(point.up, point.forward);
			float lateral = Mathf.Atan2(Vector3.Dot(outward, right), Vector3.Dot(outward, point.up)) * radius;
			return point.distance.ToString("0") + " m round, " + Mathf.Abs(lateral).ToString("0.0") + " m " + (lateral > 0f ? "right" : "left");
		}
	}

	// A time gate as the log tells it: where it stands (where its gate is round the tube), then the first of the gate
	// or its barrier that a racer meets (as TimeGate counts it), with the clock before a pass adds its time.
	public class TimeGateLog : MonoBehaviour
	{
		bool met;

		void Start()
		{
			Debug.Log("Race: a time gate stands at " + TimeEvents.Where(transform.position, transform.up, TimeEvents.RingRadius) + " of the top line");
		}

		void OnGateHit(Collider collider) { Log(collider, true); }

		void OnBarrierHit(Collider collider) { Log(collider, false); }

		void Log(Collider collider, bool pass)
		{
			if (met)
				return;
			met = true;
			Racer racer = collider.GetComponentInParent<Racer>();
			RaceState state = RaceState.current;
			Debug.Log("Race: " + (racer != null ? racer.name : collider.name)
				+ (pass ? " flies through time gate " + (state.timeGatesHit + 1) : " misses a time gate (hits its barrier)")
				+ " at " + (racer != null ? racer.RaceDistance.ToString("0") : "?") + " m, " + state.timeLeft.ToString("0.0") + " s left");
		}
	}

	// The best lap's ghost as the log tells it: the lap it replays when it sets off, then every few seconds where it
	// flies (round the lap and round the tube) and how far ahead of the player along the track.
	public class GhostLog : MonoBehaviour
	{
		const float Every = 5f;
		float next;

		void Start()
		{
			var ghost = GetComponent<RacerGhost>();
			RaceState state = RaceState.current;
			Debug.Log("Race: the ghost of the best lap (" + (state != null ? state.bestLapTime.ToString("0.00") : "?") + " s, "
				+ (ghost.replayHistory != null ? ghost.replayHistory.ticks : 0) + " ticks) sets off");
			next = Time.time + Every;
		}

		void Update()
		{
			if (Time.time < next)
				return;
			next += Every;
			Track track = Track.Instance;
			RaceController race = RaceController.Instance;
			if (track == null || race == null || race.Player == null)
				return;
			TrackPointInfo point = track.FindNearestTrackPoint(transform.position);
			float ahead = Mathf.Repeat(point.distance - race.Player.trackPointInfo.distance + track.trackLength * 0.5f, track.trackLength) - track.trackLength * 0.5f;
			Debug.Log("Race: the ghost flies at " + TimeEvents.Where(transform.position, transform.position - point.position, (transform.position - point.position).magnitude)
				+ ", " + Mathf.Abs(ahead).ToString("0") + " m " + (ahead >= 0f ? "ahead of" : "behind") + " the player");
		}
	}
}
