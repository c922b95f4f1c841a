using System.IO;
using Host;
using UnityEngine;
using Xunit;

// Track1 as the editor's tools make it: the racers fly over the generated surfaces and their shadows fall on them;
// the boost pad from the pads' InstanceGroup has its decal projected onto the surface under it.
public class TrackSceneTests
{
	[Fact]
	public void RacersShadowsAndThePadDecalLieOnTheGeneratedSurfaces()
	{
		Scenes.Start(Path.Combine(Directory.CreateTempSubdirectory().FullName, "PlayerPrefs.txt"), false);
		EngineHost.Advance(10f);
		GameObject play = EngineHost.AllActiveObjects().Find(o => o.name == "Play Now" && o.GetComponent<Collider>() != null);
		play.SendMessage("OnClick");
		Play.RaceFromBoostShop();
		EngineHost.Advance(2f);

		// Each racer's shadow is where its ray down meets a surface: active, about a hover height below it.
		Assert.NotEmpty(RaceController.Instance.racers);
		foreach (Racer racer in RaceController.Instance.racers)
		{
			Assert.True(racer.shadowTransform.gameObject.activeSelf, racer.name);
			Assert.InRange(Vector3.Distance(racer.transform.position, racer.shadowTransform.position), 1f, 4f);
		}

		// The decal's mesh: inside its box, each vertex just above the surface along the box's depth.
		StaticDecal decal = Object.FindObjectOfType<BoostPad>().GetComponent<TrackPad>().decal;
		Mesh mesh = decal.GetComponent<MeshFilter>().sharedMesh;
		Assert.NotEmpty(mesh.triangles);
		foreach (Vector3 v in mesh.vertices)
		{
			Assert.True(Mathf.Max(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)) <= 0.5001f, v.ToString());
			Vector3 forward = decal.transform.forward;
			RaycastHit hit;
			Assert.True(Physics.Raycast(decal.transform.TransformPoint(v) - forward, forward, out hit, 2f, 1 << RacePrefabs.TrackLayer));
			Assert.InRange(hit.distance - 1f, 0f, 0.01f);
		}
	}
}
