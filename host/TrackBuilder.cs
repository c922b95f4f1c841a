// The track scene "Track1", as the engine's editor baked it: the Track with its control points (a closed loop of
// cubic Bezier sections, each a SoidArc tube around its curve, its generated mesh in its MeshFilter and MeshCollider
// (TrackTools)), the sampled points along them with their frames and distances, the distance cache, the spawn grid
// before the start line, the checkpoints round the loop, the AI's waypoints, the intro and post-race camera paths,
// coins and a boost pad with its decal (placed by the tools), then the RaceController and the CameraController (the
// Track wakes first).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static class TrackBuilder
	{
		public const string SceneName = "Track1";

		// The loop: a stadium 1 km round at 50 m up, two straights 250 m long joined by half circles of 90 m,
		// laid through ControlPointCount control points (the straights' ends and middles, three more round each
		// bend); SamplesPerSection sampled points per section (about 4 m apart).
		const int ControlPointCount = 12;
		const int SamplesPerSection = 24;
		const float HalfStraight = 125f, BendRadius = 90f, Height = 50f, Rise = 3f;
		// The tube's radius (SoidArc size): racers fly round its outside, HoverHeight above it.
		const float TubeRadius = 6f;
		const int CheckPointCount = 8;
		// Waypoints every this many sampled points.
		const int WaypointStride = 4;

		public static void Track1()
		{
			RacePrefabs.EnsureAssets(ServiceManager.Settings);

			var trackObject = Kit.Make("Track");
			var track = trackObject.AddComponent<Track>();
			track.trackMask.value = 1 << RacePrefabs.TrackLayer;
			track.checkPointSize = new Vector3(50f, 50f, 10f);
			track.spawnHeight = RacePrefabs.HoverHeight;
			track.spawnDistance = 15f;
			track.spawnDistanceSpacing = 12f;
			track.spawnAngle = 0f;
			track.spawnAngleSpacing = 0.15f;
			track.toggles = new List<RaceEventToggle>();

			LayControlPoints(track);
			TrackTools.GenerateSurfaces(track);
			SamplePoints(track);
			LaySpawnGrid(track, 6);
			LayCheckPoints(track);
			LayWaypoints(track);
			LayCameraPaths(track);
			LayPickups(track);

			var race = Kit.Make<RaceController>("Race Controller");
			race.racerPrefab = RacePrefabs.Racer;
			race.ghostPrefab = RacePrefabs.Ghost;
			race.trackName = "Harbour Loop";

			var cameras = Kit.Make<CameraController>("Camera Controller");
			Kit.Set(cameras, "raceCameraPrefab", RacePrefabs.RaceCamera);
			Kit.Set(cameras, "OVRRaceCameraPrefab", RacePrefabs.OVRRaceCamera);
			cameras.levelCameraPrefab = RacePrefabs.LevelCamera;
			Kit.Set(cameras, "OVRLevelCameraPrefab", RacePrefabs.OVRLevelCamera);
			cameras.countdownDelay = 2f;

			Kit.Make<RaceLog>("Race Log");
		}

		// Point 0 is the middle of the first straight (the start line), running towards -x; the bends rise a little.
		static Vector3 LoopPoint(int i)
		{
			int side = i / 6, k = i % 6;
			float sign = side == 0 ? 1f : -1f;
			if (k < 2)
				return new Vector3(-sign * k * HalfStraight, Height, sign * BendRadius);
			float angle = Mathf.PI * 0.5f + (k - 1) * Mathf.PI * 0.25f + side * Mathf.PI;
			float rise = k == 3 ? Rise : 0f;
			return new Vector3(-sign * HalfStraight + BendRadius * Mathf.Cos(angle), Height + rise, BendRadius * Mathf.Sin(angle));
		}

		// Each control point sits at its loop point; its surface's curve runs (in its local space) to the next
		// one, with Catmull-Rom handles along the chord between its neighbours, a sixth of it long (inTangent and
		// outTangent), so the sections join smoothly. The tube's up is the world's.
		static void LayControlPoints(Track track)
		{
			int n = ControlPointCount;
			var position = new Vector3[n];
			var tangent = new Vector3[n];
			for (int i = 0; i < n; i++)
				position[i] = LoopPoint(i);
			for (int i = 0; i < n; i++)
				tangent[i] = (position[(i + 1) % n] - position[(i + n - 1) % n]) * 0.5f;

			var points = new TrackControlPoint[n];
			for (int i = 0; i < n; i++)
			{
				var go = Kit.Make(Track.CONTROL_POINT_NAME + i, track.gameObject);
				go.layer = RacePrefabs.TrackLayer;
				go.transform.position = position[i];
				var point = go.AddComponent<TrackControlPoint>();
				point.track = track;
				point.index = i;
				points[i] = point;
			}
			for (int i = 0; i < n; i++)
			{
				TrackControlPoint point = points[i];
				int next = (i + 1) % n;
				point.next = points[next];
				point.previous = points[(i + n - 1) % n];
				point.outTangent = tangent[i].magnitude / 3f;
				point.inTangent = tangent[i].magnitude / 3f;

				var surface = new SoidArc();
				Vector3 origin = position[i];
				surface.curve = new CubicBezier(Vector3.zero, tangent[i] / 3f, position[next] - tangent[next] / 3f - origin, position[next] - origin);
				surface.startRotation = Quaternion.identity;
				surface.endRotation = Quaternion.identity;
				surface.sizeStart = TubeRadius;
				surface.sizeEnd = TubeRadius;
				surface.uv = new UVMap(new UVData(true));
				surface.uvCapStart = new UVMap();
				surface.uvCapEnd = new UVMap();
				surface.uvCapArc = new UVMap();
				point.surface = surface;
			}
			track.controlPoints = points;
		}

		// The sampled points: for each section, SamplesPerSection points from its start (t = 0) up to the next
		// section's start, with the curve's frame (forward along it, up the surface's up) and the distance
		// along the loop; the distance cache holds their positions and the first again to close the loop.
		static void SamplePoints(Track track)
		{
			var all = new List<TrackPointInfo>();
			var positions = new List<Vector3>();
			float distance = 0f;
			Vector3 previous = Vector3.zero;
			foreach (TrackControlPoint point in track.controlPoints)
			{
				var section = new TrackPointInfo[SamplesPerSection];
				for (int k = 0; k < SamplesPerSection; k++)
				{
					float t = (float)k / SamplesPerSection;
					VectorTransform frame = point.surface.GetTransformInfo(0f, t, point.transform);
					if (all.Count > 0)
						distance += Vector3.Distance(previous, frame.position);
					previous = frame.position;
					section[k] = new TrackPointInfo(point.index, k, t, distance, frame.position, frame.forward, frame.up);
					all.Add(section[k]);
					positions.Add(frame.position);
				}
				point.segmentPoints = section;
			}
			positions.Add(positions[0]);

			track.points = all.ToArray();
			track.pointDistanceCache = new PolyLine();
			track.pointDistanceCache.SetPoints(positions);
			track.trackLength = track.pointDistanceCache.CurveLength;
			Kit.Set(track, "pointDistances", track.pointDistanceCache.GetDistances().ToArray());
		}

		// Two columns at spawnAngle ± half spawnAngleSpacing round the tube, rows spawnDistanceSpacing apart,
		// the first spawnDistance before the start line: on the surface, facing along the track.
		static void LaySpawnGrid(Track track, int count)
		{
			track.spawnPoints = new List<VectorTransform>();
			for (int i = 0; i < count; i++)
			{
				float distance = track.trackLength - track.spawnDistance - (i / 2) * track.spawnDistanceSpacing;
				float tx = track.spawnAngle + (i % 2 == 0 ? -0.5f : 0.5f) * track.spawnAngleSpacing;
				track.spawnPoints.Add(track.GetTransformAtDistance(distance, tx, true));
			}
		}

		// Checkpoint 0 on the start line, its box ending where the distances start again (so a racer's lap
		// counts before its distance wraps, as Racer.RaceDistance expects), the grid before it; the others
		// evenly round the loop: trigger boxes of checkPointSize across the track.
		static void LayCheckPoints(Track track)
		{
			var parent = Kit.Make("CheckPoints", track.gameObject);
			track.checkPoints = new List<CheckPoint>();
			for (int id = 0; id < CheckPointCount; id++)
			{
				float distance = id * track.trackLength / CheckPointCount - track.checkPointSize.z * 0.5f;
				VectorTransform at = track.GetTransformAtDistance(distance < 0f ? distance + track.trackLength : distance, 0f);
				var go = Kit.Make("CheckPoint " + id, parent);
				at.ApplyToTransform(go.transform);
				var box = go.AddComponent<BoxCollider>();
				box.size = track.checkPointSize;
				box.isTrigger = true;
				var checkPoint = go.AddComponent<CheckPoint>();
				checkPoint.id = id;
				track.checkPoints.Add(checkPoint);
			}
		}

		// The AI's line: every few sampled points, along the top of the tube (rotation 0) give or take a tenth
		// of a turn; sorted by distance from the start.
		static void LayWaypoints(Track track)
		{
			var controller = Kit.Make<WaypointController>("Waypoints");
			controller.waypoints = new List<Waypoint>();
			for (int i = 0; i < track.points.Length; i += WaypointStride)
			{
				var waypoint = new Waypoint(track.points[i].Copy());
				waypoint.rotation = 0f;
				waypoint.rotationError = 0.1f;
				controller.waypoints.Add(waypoint);
			}
		}

		// The intro: a sweep down onto the grid from ahead, then a low pass from behind it. After the race the
		// trackside camera runs beside the straight after the line.
		static void LayCameraPaths(Track track)
		{
			var parent = Kit.Make("Camera Paths");
			VectorTransform line = track.GetTransformAtDistance(0f, 0f);
			Vector3 s = line.position, f = line.forward, u = line.up, r = Vector3.Cross(u, f);
			Vector3 grid = s - f * 25f;

			track.introPaths = new List<MotionPath>
			{
				IntroPath(parent, "Intro Sweep", grid, s + f * 80f + u * 25f + r * 40f, s + f * 30f + u * 18f + r * 25f, s - f * 5f + u * 12f + r * 15f),
				IntroPath(parent, "Intro Grid", s, s - f * 90f + u * 10f - r * 15f, s - f * 70f + u * 7f - r * 6f, s - f * 55f + u * 6f),
			};

			var post = Kit.Make("Post Race Path", parent, false);
			post.transform.position = s + r * 20f + u * 10f;
			post.transform.rotation = Quaternion.LookRotation(f, u);
			post.AddComponent<SphereCollider>().radius = 20f;
			var path = post.AddComponent<FixedCameraPath>();
			path.curve = new PolyCurve();
			path.controlPoints = new List<Vector3> { Vector3.zero, Vector3.forward * 100f, Vector3.forward * 200f };
			path.UpdatePath();
			track.postRacePaths = new List<FixedCameraPath> { path };
		}

		static MotionPath IntroPath(GameObject parent, string name, Vector3 lookAt, params Vector3[] points)
		{
			var path = Kit.Make<MotionPath>(name, parent);
			var controlPoints = new List<SimpleTransform>();
			foreach (Vector3 p in points)
				controlPoints.Add(new SimpleTransform(p, Quaternion.LookRotation(lookAt - p, Vector3.up), Vector3.one));
			path.controlPoints = controlPoints;
			path.speed = 35f;
			path.UpdatePath();
			return path;
		}

		// Coins along the straight after the line, in the lane the player starts in: a CollectionSpawner's items (a
		// coin picked up is only disabled, so that a spawner can show it again). A boost pad across the top of the tube
		// further on, for every racer, from the pool of the "Pads" InstanceGroup, its decal projected onto the surface
		// under it. The editor's tools place them once the scene has woken (Track.Instance, the group's pool).
		static void LayPickups(Track track)
		{
			var parent = Kit.Make("Pickups");
			float lane = track.spawnAngle + 0.5f * track.spawnAngleSpacing;
			var coins = Kit.Make<CollectionSpawner>("Coins", parent);
			coins.items = new GameObject[8];
			for (int i = 0; i < coins.items.Length; i++)
			{
				var coin = Kit.Make("Coin " + (i + 1), coins.gameObject);
				coin.AddComponent<SphereCollider>().isTrigger = true;
				coin.AddComponent<MeshFilter>().sharedMesh = new Mesh();
				coin.AddComponent<MeshRenderer>().sharedMaterial = Kit.BlankMaterial("Coin");
				coin.AddComponent<Coin>();
				coins.items[i] = coin;
			}
			// Every distance / count after start: 30 m, 40 m ... 100 m.
			coins.count = coins.items.Length;
			coins.start = 20f;
			coins.distance = 80f;

			GameObject boostPad = BoostPadPrefab();
			var pads = Kit.Make<InstanceGroup>("Pads", parent);
			pads.settings = new List<PrefabInstanceSettings> { new PrefabInstanceSettings { prefab = boostPad, initalPoolSize = 1 } };

			TrackTools.AfterStart(() =>
			{
				TrackTools.PlaceItems(coins, lane, RacePrefabs.HoverHeight);
				Transform pad = TrackTools.Spawn(pads.name, boostPad, 150f, track.spawnAngle, RacePrefabs.HoverHeight);
				TrackTools.PlaceDecal(pad.GetComponent<TrackPad>().decal);
			});
		}

		static GameObject boostPadPrefab;

		// The boost pad prefab (made once, again after EngineHost.Reset): a trigger box a racer flies through, the
		// TrackPad's base and gate, and its decal: a box HoverHeight below the pad (on the surface), projecting down,
		// 8 m across, 4 m along the track and 4 m deep (the tube's faces fall away from its top ridge).
		static GameObject BoostPadPrefab()
		{
			if (boostPadPrefab != null)
				return boostPadPrefab;
			var pad = new GameObject("Boost Pad");
			EngineHost.MakePrefab(pad);
			var box = pad.AddComponent<BoxCollider>();
			box.size = new Vector3(9f, 3f, 4f);
			box.isTrigger = true;
			var trackPad = pad.AddComponent<TrackPad>();
			trackPad.deformSources = new List<MeshDeformCurve.MeshDeformConfig> { PadPart(pad, "Pad Base"), PadPart(pad, "Pad Gate") };
			trackPad.decal = Kit.Make<StaticDecal>("Pad Decal", pad);
			trackPad.decal.transform.localPosition = Vector3.down * RacePrefabs.HoverHeight;
			trackPad.decal.transform.localRotation = Quaternion.LookRotation(Vector3.down, Vector3.forward);
			trackPad.decal.transform.localScale = new Vector3(8f, 4f, 4f);
			trackPad.decal.mask.value = 1 << RacePrefabs.TrackLayer;
			trackPad.decal.GetComponent<MeshRenderer>().sharedMaterial = Kit.BlankMaterial("Pad Decal");
			var boost = pad.AddComponent<BoostPad>();
			boost.abilityConfig = GameData.Turbo;
			boost.color = new Color(0f, 0.6f, 1f, 0.5f);
			boost.hitColor = Color.white;
			boost.colorCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
			boost.scaleCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);
			boost.alphaCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);
			CollectedByAll(boost);
			return boostPadPrefab = pad;
		}

		// A pad that the player and the AI both collect (its serialized collection mask, Player | AI).
		internal static void CollectedByAll(Collectable pad)
		{
			FieldInfo mask = typeof(Collectable).GetField("collectionMask", BindingFlags.Instance | BindingFlags.NonPublic);
			mask.SetValue(pad, Enum.ToObject(mask.FieldType, 3));
		}

		internal static MeshDeformCurve.MeshDeformConfig PadPart(GameObject pad, string name)
		{
			var go = Kit.Make(name, pad);
			var config = new MeshDeformCurve.MeshDeformConfig();
			config.sourceMesh = new Mesh();
			config.deformMesh = new Mesh();
			config.meshFilter = go.AddComponent<MeshFilter>();
			config.meshFilter.sharedMesh = config.deformMesh;
			config.material = Kit.BlankMaterial(name);
			go.AddComponent<MeshRenderer>().sharedMaterial = config.material;
			config.instance = go;
			return config;
		}
	}

	// The race as the log tells it: laps completed and pick-ups, by the player and the AI (the race controller
	// logs the states and each finish).
	public class RaceLog : MonoBehaviour
	{
		void Awake()
		{
			Racer.OnLapComplete += OnLapComplete;
			RaceController.OnPlayerSpawned += OnSpawned;
			RaceController.OnAISpawned += OnSpawned;
		}

		void OnDestroy()
		{
			Racer.OnLapComplete -= OnLapComplete;
			RaceController.OnPlayerSpawned -= OnSpawned;
			RaceController.OnAISpawned -= OnSpawned;
		}

		void OnSpawned(Racer racer)
		{
			racer.OnCollect += collectable => Debug.Log("Race: " + racer.name + " picks up " + collectable.name);
		}

		void OnLapComplete(Racer racer, int nextLap)
		{
			RaceController race = RaceController.Instance;
			int laps = race != null && race.currentEvent != null ? race.currentEvent.LapCount : 0;
			if (nextLap <= 1)
				Debug.Log("Race: " + racer.name + " crosses the start line");
			else if (nextLap - 1 <= laps)
				Debug.Log("Race: " + racer.name + " completes lap " + (nextLap - 1) + " of " + laps + " in place " + racer.PositionInRace
					+ " (" + racer.RaceTime.ToString("0.0") + " s)");
		}
	}
}
