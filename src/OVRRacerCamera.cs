using UnityEngine;

/// <summary>
/// VR rig of the race camera: CameraController instantiates it in place of the plain race camera
/// and drives the RacerCamera inside it.
/// </summary>
public class OVRRacerCamera : MonoBehaviour
{
	public RacerCamera RacerCamera;
}
