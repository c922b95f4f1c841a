/*
 * Turns Zig skeleton tracking into static steering, press and hand-raise inputs served by one
 * instance, with neutral values while there is no instance. Start registers this object as a
 * ZigInput listener and shows a depth preview. UserEngaged marks a user as present, subscribes to
 * that user's tracking, and hides the preview three seconds later. Update rebuilds every output
 * each frame from the skeleton while a user is present and zeroes them otherwise.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Zig))]
[RequireComponent(typeof(ZigHandRaiseDetector))]
public class TaildriftKinectController : MonoBehaviour
{

	public enum HandState {
		Lowered,
		Raised,
		RaisedAndSteady
	}

	static TaildriftKinectController _instance;
	
	public ZigSkeleton zigSkeleton;
	ZigDepthViewer zigDepthViewer;
	
	ZigHandRaiseDetector zigHandRaiseDetector;
	
	bool hasUser;
	float currentSteer;
	bool isPressed;
	public float maxAngle = 45f;
	public float deadZone = 0.1f;

	HandState rightHand;
	HandState leftHand;
	
	public static float Steer {
		get { return _instance != null ? _instance.currentSteer : 0f; }
	}
	public static bool IsPressed {
		get { return _instance != null ? _instance.isPressed : false; }
	}
	public static bool HasKinect {
		get { return ZigInput.Depth != null; }
	}
	public static bool HasUser {
		get { return _instance != null ? _instance.hasUser : false; }
	}
	public static Texture2D DepthTexture {
		get { return _instance != null && _instance.zigDepthViewer != null ? _instance.zigDepthViewer.texture : null; }
	}
	
	public static HandState LefHand {
		get { return _instance != null ? _instance.leftHand : HandState.Lowered; }
	}
	public static HandState RightHand {
		get { return _instance != null ? _instance.rightHand : HandState.Lowered; }
	}
	
	void Awake() {
		if(_instance == null){
			_instance = this;
		}else{
			// A duplicate is destroyed at once, and the return skips caching the detector on it.
			DestroyImmediate (gameObject);
			return;
		}
		
		zigHandRaiseDetector = GetComponent<ZigHandRaiseDetector>();
	}
	
	void Start() {
		ZigInput.Instance.AddListener(gameObject);
		ShowDepthViewer(true);
	}
	
	IEnumerator UserEngaged(ZigEngageSingleUser source){
		hasUser=true;
		
		source.engagedTrackedUser.AddListener(gameObject);
		
		yield return new WaitForSeconds(3f);
		
		ShowDepthViewer(false);
	}
	void DisengageUser() {
		hasUser=false;
	}
	
	void ShowDepthViewer(bool show) {
		if ( show ) {
			
			// Only one viewer is ever added; repeated show calls reuse it until it is destroyed.
			if(!zigDepthViewer) {
				zigDepthViewer = gameObject.AddComponent<ZigDepthViewer>();
				zigDepthViewer.BaseColor = Color.cyan;
				zigDepthViewer.TextureSize = ZigResolution.QVGA_320x240;
			}
			
		}else if(zigDepthViewer) {
			 // After Destroy the field compares as false, so a later ShowDepthViewer(true) adds a
			 // fresh viewer.
			 Destroy(zigDepthViewer);
		}
	}
	
	void UserDisengaged() {
		// The user is gone, so the outputs go back to neutral; a pending preview removal is cancelled so
		// the preview stays up while nobody is engaged.
		DisengageUser();
		StopAllCoroutines();
		ShowDepthViewer(true);
	}

	void Update() {
		if (HasUser) {
			Vector3 dir = zigSkeleton.RightHand.transform.position-zigSkeleton.LeftHand.transform.position;
			// The hand-to-hand angle in degrees is scaled by maxAngle and clamped to ±1. For
			// example, with the right hand 0.5 above the left and 1 to its side, atan2 gives
			// 26.57°, negated and divided by 45 that is −0.59. The 0.1 dead zone zeroes tilts
			// under 4.5°.
			currentSteer = Mathf.Clamp( (-Mathf.Atan2(dir.y, dir.x)*Mathf.Rad2Deg)/maxAngle, -1f, 1f);
			if (Mathf.Abs(currentSteer) < deadZone) {
				currentSteer = 0f;
			}
			// Pressed only while both hands are at smaller z than their matching hips.
			isPressed = zigSkeleton.LeftHand.transform.position.z<zigSkeleton.LeftHip.transform.position.z && zigSkeleton.RightHand.transform.position.z<zigSkeleton.RightHip.transform.position.z;
			
			// Steady counts only when the hand is also raised.
			leftHand = zigHandRaiseDetector.LeftHandRaised ? zigHandRaiseDetector.LeftHandSteady ? HandState.RaisedAndSteady : HandState.Raised : HandState.Lowered;
			rightHand = zigHandRaiseDetector.RightHandRaised ? zigHandRaiseDetector.RightHandSteady ? HandState.RaisedAndSteady : HandState.Raised : HandState.Lowered;
			
		} else {
			isPressed=false;
			leftHand=rightHand=HandState.Lowered;
			currentSteer = 0f;
		}
	}
}
