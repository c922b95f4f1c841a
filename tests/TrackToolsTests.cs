using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

// The track-building tools as the host plays the editor's part for a track scene.
public class TrackToolsTests
{
	const float Length = 100, Radius = 5;
	// The surface: a square tube along +z (arc 45..405 degrees in 4 segments), its top face flat at this height.
	static readonly float Top = Radius * Mathf.Sqrt(0.5f);

	static Track track;

	// A scene of one control point whose SoidArc runs straight along +z (t = z / Length), with the track's points on its
	// curve; the surface is generated in the builder, then `edit` runs once the scene has woken and started.
	static void LoadTrack(System.Action<GameObject> build = null, System.Action edit = null)
	{
		EngineHost.Reset();
		EngineHost.prefsPath = Path.Combine(Directory.CreateTempSubdirectory().FullName, "PlayerPrefs.txt");
		EngineHost.RegisterScene("Track", () =>
		{
			track = new GameObject("Track").AddComponent<Track>();
			TrackControlPoint point = new GameObject("Control Point 0").AddComponent<TrackControlPoint>();
			point.surface = new SoidArc { arcStart = 45, arcEnd = 405, arcSegments = 4, curveSegments = 4, uv = new UVMap(new UVData(true)) };
			point.surface.curve = new CubicBezier(Vector3.zero, Vector3.forward * (Length / 3), Vector3.forward * (Length * 2 / 3), Vector3.forward * Length);
			point.surface.startRotation = point.surface.endRotation = Quaternion.identity;
			point.track = track;
			point.next = point.previous = point;
			track.controlPoints = new[] { point };

			var points = new List<TrackPointInfo>();
			for (int i = 0; i <= 20; i++)
				points.Add(new TrackPointInfo(0, i, i / 20f, Length * i / 20f, point.surface.curve.Position(i / 20f), Vector3.forward, Vector3.up));
			point.segmentPoints = track.points = points.ToArray();
			track.pointDistanceCache = new PolyLine();
			track.pointDistanceCache.SetPoints(points.Select(p => p.position).Concat(new[] { Vector3.zero }).ToList());
			track.trackLength = track.pointDistanceCache.CurveLength;

			TrackTools.GenerateSurfaces(track);
			if (build != null)
				build(point.gameObject);
			if (edit != null)
				TrackTools.AfterStart(edit);
		});
		Application.LoadLevel("Track");
		EngineHost.Step();
	}

	// A decal looking down onto the top face, centred at z.
	static StaticDecal MakeDecal(string name, float z, Vector3 size)
	{
		StaticDecal decal = new GameObject(name).AddComponent<StaticDecal>();
		decal.transform.position = new Vector3(0, Top, z);
		decal.transform.rotation = Quaternion.LookRotation(Vector3.down, Vector3.forward);
		decal.transform.localScale = size;
		decal.mask = -1;
		return decal;
	}

	// The decal mesh's vertices all lie inside the unit box and, in the world, on the top face; gives the
	// mesh's world area.
	static float CheckOnTopFace(StaticDecal decal, out Vector3[] world)
	{
		Mesh mesh = decal.GetComponent<MeshFilter>().sharedMesh;
		Vector3[] local = mesh.vertices;
		world = local.Select(v => decal.transform.TransformPoint(v)).ToArray();
		Assert.NotEmpty(local);
		Assert.All(local, v => Assert.True(Mathf.Abs(v.x) <= 0.5001f && Mathf.Abs(v.y) <= 0.5001f && Mathf.Abs(v.z) <= 0.5001f, v.ToString()));
		// Lifted off the face by surfaceOffset times the box's depth (0.001 x 2 here) along the corners' normals.
		Assert.All(world, w => Assert.InRange(w.y - Top, 0f, 0.0015f * decal.transform.localScale.z));
		int[] triangles = mesh.triangles;
		float area = 0;
		for (int i = 0; i < triangles.Length; i += 3)
			area += Vector3.Cross(world[triangles[i + 1]] - world[triangles[i]], world[triangles[i + 2]] - world[triangles[i]]).magnitude / 2;
		return area;
	}

	[Fact]
	public void DecalProjectsOntoTheSurfaceInsideItsBox()
	{
		StaticDecal middle = null, edge = null, deep = null, walls = null, parented = null;
		int middleTriangles = 0;
		// Made with the scene, projected once they are awake; the second lies across the surface's end at z = 100.
		// The third is deep enough to reach the bottom face too; the fourth, wider, takes every slope, so also the side
		// walls (edge-on to it); the fifth looks onto a copy of the surface whose collider is on a child.
		LoadTrack(point =>
		{
			middle = MakeDecal("Middle", 50, new Vector3(4, 6, 2));
			edge = MakeDecal("Edge", Length, new Vector3(4, 6, 2));
			deep = MakeDecal("Deep", 20, new Vector3(4, 6, 8));
			deep.transform.position = new Vector3(0, 0, 20);
			walls = MakeDecal("Walls", 25, new Vector3(8, 6, 2));
			walls.slopeBias = 1;
			GameObject scenery = new GameObject("Scenery");
			scenery.transform.position = Vector3.right * 100;
			scenery.AddComponent<MeshFilter>().sharedMesh = point.GetComponent<MeshFilter>().sharedMesh;
			Kit.Make<MeshCollider>("Scenery Collider", scenery).sharedMesh = scenery.GetComponent<MeshFilter>().sharedMesh;
			parented = MakeDecal("Parented", 50, new Vector3(4, 6, 2));
			parented.transform.position += Vector3.right * 100;
		}, () =>
		{
			middleTriangles = TrackTools.PlaceDecal(middle);
			TrackTools.PlaceDecal(edge);
			TrackTools.PlaceDecal(deep);
			TrackTools.PlaceDecal(walls);
			TrackTools.PlaceDecal(parented);
		});

		Vector3[] world;
		// The top face is cut at the box's four sides: a 4 x 6 patch.
		Assert.Equal(4f * 6f, CheckOnTopFace(middle, out world), 2);
		Assert.Equal(middle.GetComponent<MeshFilter>().sharedMesh.triangles.Length / 3, middleTriangles);
		Assert.Equal(-2f, world.Min(w => w.x), 3);
		Assert.Equal(2f, world.Max(w => w.x), 3);
		Assert.Equal(47f, world.Min(w => w.z), 3);
		Assert.Equal(53f, world.Max(w => w.z), 3);

		// Across the edge only the half over the surface remains, ending where the surface ends.
		Assert.Equal(4f * 3f, CheckOnTopFace(edge, out world), 2);
		Assert.Equal(Length - 3, world.Min(w => w.z), 3);
		Assert.Equal(Length, world.Max(w => w.z), 3);

		// The bottom face faces away from the box and is left out. The walls add no tangent direction: on the top
		// face's triangles the tangents run along the box's width, with their handedness. The copy's mesh is found on
		// the collider's parent.
		Assert.Equal(4f * 6f, CheckOnTopFace(deep, out world), 2);
		Mesh wallMesh = walls.GetComponent<MeshFilter>().sharedMesh;
		Vector3[] v = wallMesh.vertices;
		Vector4[] tangents = wallMesh.tangents;
		int[] t = wallMesh.triangles;
		int onTop = 0;
		for (int i = 0; i < t.Length; i += 3)
			if (v[t[i]].z < 0.01f && v[t[i + 1]].z < 0.01f && v[t[i + 2]].z < 0.01f)
				for (int k = i; k < i + 3; k++, onTop++)
					Assert.True(tangents[t[k]].x > 0.5f && tangents[t[k]].w == -1f, v[t[k]] + " " + tangents[t[k]]);
		Assert.InRange(onTop, 1, t.Length - 1);
		Assert.Equal(4f * 6f, CheckOnTopFace(parented, out world), 2);
	}

	// The generated tube's seam (first and last vertex of each ring at one place) is an open edge until
	// EdgeExtension welds the collider's mesh in its Update.
	[Fact]
	public void EdgeExtensionWeldsTheSurfaceSeam()
	{
		EdgeExtension extension = null;
		LoadTrack(point => { extension = point.AddComponent<EdgeExtension>(); extension.updateMesh = true; });
		GameObject go = extension.gameObject;
		Mesh surface = go.GetComponent<MeshFilter>().sharedMesh;

		Mesh welded = go.GetComponent<MeshCollider>().sharedMesh;
		Assert.False(extension.updateMesh);
		Assert.NotSame(surface, welded);
		// 5 rings of 5 vertices become 5 rings of 4; the seam's 4 + 4 open edges close, the two end rings' stay.
		Assert.Equal(25, surface.vertexCount);
		Assert.Equal(20, welded.vertexCount);
		Assert.Equal(4 + 4 + 4 + 4, OpenEdges(surface));
		Assert.Equal(4 + 4, OpenEdges(welded));
	}

	// Edges used by one triangle only.
	static int OpenEdges(Mesh mesh)
	{
		int[] t = mesh.triangles;
		var uses = new Dictionary<(int, int), int>();
		for (int i = 0; i < t.Length; i++)
		{
			int a = t[i], b = t[i % 3 == 2 ? i - 2 : i + 1];
			var key = (System.Math.Min(a, b), System.Math.Max(a, b));
			uses[key] = uses.TryGetValue(key, out int n) ? n + 1 : 1;
		}
		return uses.Values.Count(n => n == 1);
	}

	[Fact]
	public void CollectionSpawnerShowsAndHidesItsItemsAlongTheTrack()
	{
		CollectionSpawner coins = null;
		LoadTrack(_ =>
		{
			coins = new GameObject("Coins").AddComponent<CollectionSpawner>();
			coins.items = Enumerable.Range(0, 4).Select(i => new GameObject("Coin " + i)).ToArray();
			coins.count = 4;
			coins.start = 10;
			coins.distance = 80;
			coins.activeOnAwake = false;
		}, () => TrackTools.PlaceItems(coins, 0f, 1f));

		// Every distance / count after start, on the surface (at rotation 0 a corner of the square) and 1 above it.
		for (int i = 0; i < 4; i++)
		{
			Vector3 p = coins.items[i].transform.position;
			Assert.Equal(30f + 20f * i, p.z, 3);
			Assert.Equal(Radius + 1f, new Vector2(p.x, p.y).magnitude, 3);
			Assert.False(coins.items[i].activeSelf);
		}

		// Indices wrap: from the last item, two are shown; index count is the first item a lap further on.
		coins.Show(3, 2);
		Assert.Equal(new[] { true, false, false, true }, coins.items.Select(c => c.activeSelf));
		Assert.Equal(coins.GetItemDistance(0) + track.trackLength, coins.GetItemDistance(4), 3);
		// A spawner whose count was left as it came wraps by that count.
		var loose = new GameObject("Loose").AddComponent<CollectionSpawner>();
		loose.items = new[] { new GameObject("Loose Coin") };
		var show = new System.Threading.Thread(() => loose.Show(1)) { IsBackground = true };
		show.Start();
		Assert.True(show.Join(2000));
		Assert.True(loose.items[0].activeSelf);

		// Hidden one by one over the time given, from the first.
		coins.Show();
		coins.Hide(2f);
		EngineHost.Advance(0.6f);
		Assert.Equal(new[] { false, false, true, true }, coins.items.Select(c => c.activeSelf));
		EngineHost.Advance(1.5f);
		Assert.All(coins.items, c => Assert.False(c.activeSelf));
	}

	// A group registers as it wakes: what looks it up before the group's Start spawns from it and recycles into it,
	// and the pool keeps what was recycled.
	[Fact]
	public void InstanceGroupSpawnsAndRecyclesBeforeItsStart()
	{
		EngineHost.Reset();
		GameObject prefab = new GameObject("Pad");
		EngineHost.MakePrefab(prefab);
		new GameObject("Pads").AddComponent<InstanceGroup>();
		InstanceGroup pads = InstanceManager.Groups["Pads"];
		Transform pad = pads.Spawn(prefab, Vector3.zero, Vector3.forward);
		pads.Recycle(pad);
		Assert.False(pad.gameObject.activeSelf);
		EngineHost.Step();
		Assert.Same(pad, pads.Spawn(prefab, Vector3.up, Vector3.forward));
		Assert.True(pad.gameObject.activeSelf);
	}

	// A camera path's control points turn with its object, as the intro paths that the editor lays: here the object
	// faces +x and the points look 30 degrees down, so the camera looks down along +x.
	[Fact]
	public void MotionPathPointsTurnWithTheirObject()
	{
		EngineHost.Reset();
		MotionPath path = new GameObject("Intro Path").AddComponent<MotionPath>();
		path.transform.rotation = Quaternion.Euler(0, 90, 0);
		Quaternion down = Quaternion.Euler(30, 0, 0);
		path.controlPoints = new List<SimpleTransform> { new SimpleTransform(Vector3.zero, down, Vector3.one), new SimpleTransform(Vector3.forward * 10, down, Vector3.one) };
		path.UpdatePath();

		foreach (float distance in new[] { 0f, 5f, path.PathLength })
			Assert.True(path.transform.rotation * down == path.GetRotationAtDistance(distance), distance.ToString());
	}
}
