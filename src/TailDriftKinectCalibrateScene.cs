/*
 * Shows the UI camera or the OVR rig depending on IsVR. If a Kinect is present but sees no user
 * yet, it waits for one and then three more seconds before loading scene 2.
 */
using System.Collections;
using UnityEngine;

public class TailDriftKinectCalibrateScene : MonoBehaviour
{
	[SerializeField]
	Camera uiCamera;
	[SerializeField]
	OVRCameraController ovrCameraController;

	IEnumerator Start() {
		uiCamera.enabled = !TailDriftOVRManager.IsVR;
		ovrCameraController.gameObject.SetActive(TailDriftOVRManager.IsVR);
		
		if ((TaildriftKinectController.HasKinect) && (!TaildriftKinectController.HasUser)) {
			while (!TaildriftKinectController.HasUser) {
				yield return 0;
			}
			yield return new WaitForSeconds(3f);		
		}
		
		Application.LoadLevel(2);
	}

}
