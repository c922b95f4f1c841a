/*
 * Chooses between the plain SkyCamera and an OVR camera rig from TailDriftOVRManager.IsVR,
 * re-checks the rig every frame, and points it along CameraController's current camera transform.
 */
using UnityEngine;

public class SkyManager : MonoBehaviour
{
	[SerializeField]
	SkyCamera skyCamera;
	[SerializeField]
	OVRCameraController ovrSkyCamera;
	
	static SkyManager _instance;
	public static bool HasSkyCamera {
		// Reads false until some instance has run Awake.
		get { return _instance != null ? _instance.skyCamera != null : false; }
	}
	
	void Awake() {
		_instance = this;
	}
	
	void Start() {
		skyCamera.camera.enabled = !TailDriftOVRManager.IsVR;
		ovrSkyCamera.gameObject.SetActive(TailDriftOVRManager.IsVR);
	}
	
	void Update() {
		ovrSkyCamera.gameObject.SetActive(TailDriftOVRManager.IsVR);
		ovrSkyCamera.FollowOrientation = CameraController.Instance.CurrentCameraTransform;
	}
	
}
