// The host's part of the engine's editor for a track scene: what the game's edit-mode tools built there and
// the scene saved. The control points' surface meshes (TrackSurface.GenerateMesh into the MeshFilter and
// MeshCollider), a decal projected onto them (StaticDecal's UpdateDecalMesh, reached by its message as the
// editor reached it), and copies of a prefab placed along the track (CollectionSpawner's item distances and
// InstanceGroup's pool, at Track.GetTransformAtDistance as the game places its gates and projectiles).
using System;
using UnityEngine;

namespace Host
{
	public static class TrackTools
	{
		// The surface's mesh into the object's MeshFilter and MeshCollider (made if missing).
		public static Mesh GenerateSurface(GameObject target, TrackSurface surface)
		{
			Mesh mesh = surface.GenerateMesh();
			mesh.name = target.name + " Surface";
			MeshFilter filter = target.GetComponent<MeshFilter>();
			if (filter == null)
				filter = target.AddComponent<MeshFilter>();
			filter.sharedMesh = mesh;
			MeshCollider collider = target.GetComponent<MeshCollider>();
			if (collider == null)
				collider = target.AddComponent<MeshCollider>();
			collider.sharedMesh = mesh;
			Debug.Log("TrackTools: " + target.name + " surface " + mesh.vertexCount + " vertices");
			return mesh;
		}

		public static void GenerateSurfaces(Track track)
		{
			foreach (TrackControlPoint point in track.controlPoints)
				GenerateSurface(point.gameObject, point.surface);
		}

		// Projects an awake decal's box onto the meshes under it; gives its clipped triangle count.
		public static int PlaceDecal(StaticDecal decal)
		{
			decal.SendMessage("UpdateDecalMesh");
			int triangles = decal.GetComponent<MeshFilter>().sharedMesh.triangles.Length / 3;
			Debug.Log("TrackTools: " + decal.name + " decal " + triangles + " triangles");
			return triangles;
		}

		// Each item of the spawner at its distance along the track (Track.Instance), on the surface at
		// rotation tx, lifted by height, facing along the track. The spawner's count must be set.
		public static void PlaceItems(CollectionSpawner spawner, float tx = 0f, float height = 0f)
		{
			for (int i = 0; i < spawner.items.Length; i++)
			{
				VectorTransform at = Track.Instance.GetTransformAtDistance(spawner.GetItemDistance(i), tx, true);
				spawner.items[i].transform.position = at.position + at.up * height;
				spawner.items[i].transform.rotation = Quaternion.LookRotation(at.forward, at.up);
			}
		}

		// A copy of the prefab from the pool of the InstanceGroup of that name, placed as PlaceItems
		// places; the group takes it back with Recycle.
		public static Transform Spawn(string group, GameObject prefab, float distance, float tx = 0f, float height = 0f)
		{
			VectorTransform at = Track.Instance.GetTransformAtDistance(distance, tx, true);
			return InstanceManager.Groups[group].Spawn(prefab, at.position + at.up * height, Quaternion.LookRotation(at.forward, at.up));
		}

		// Runs the editor's work once the objects made before it have woken and started (decals awake,
		// Track.Instance set, the InstanceGroups' pools made), as the editor ran its tools on an open
		// scene. Made last in a scene builder, it runs in the scene's first frame before any FixedUpdate.
		public static void AfterStart(Action work)
		{
			new GameObject("TrackTools").AddComponent<Pass>().work = work;
		}

		sealed class Pass : MonoBehaviour
		{
			public Action work;

			void Start()
			{
				Destroy(gameObject);
				work();
			}
		}
	}
}
