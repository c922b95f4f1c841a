/*
 * Keeps one instance and destroys later duplicates. It reports VR as on when forced in the
 * inspector, once any HMD or sensor has been seen, or while one is present now, and hides the
 * cursor in VR.
 */
using UnityEngine;

[RequireComponent(typeof(SystemPrefab))]
[RequireComponent(typeof(OVRDevice))]
[ExecuteInEditMode]
public class TailDriftOVRManager : MonoBehaviour
{
	[SerializeField]
	bool forceVR = false;

	static TailDriftOVRManager _instance;
	
	bool isVR;
	
	public static bool IsVR {
		get {
			return (_instance == null ? false : _instance.forceVR || _instance.isVR) || OVRDevice.IsHMDPresent() || OVRDevice.IsSensorPresent();
		}
	}
	
	void Awake() {
		if(_instance == null){
			_instance = this;
		}else{
			DestroyImmediate (gameObject);
			return;
		}
	}
	
	void Update() {
		isVR |= OVRDevice.IsHMDPresent() || OVRDevice.IsSensorPresent();
		
		if(isVR){
			Screen.showCursor = false;
		}
	}
}
