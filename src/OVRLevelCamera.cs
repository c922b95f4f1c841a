using UnityEngine;

/// <summary>
/// VR rig of the level camera: CameraController uses its DummyCamera as the level camera.
/// </summary>
public class OVRLevelCamera : MonoBehaviour
{
	public Camera DummyCamera;
}
