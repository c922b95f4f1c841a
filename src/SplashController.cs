/*
 * Plays the splash screens in order, then loads nextScene. The mask tween fades each screen in.
 * TweenComplete alternates: at the end of a fade-in it reverses the mask, and at the end of a
 * fade-out it hides that screen and shows the next or leaves the scene. An empty list or a skip
 * loads the scene at once.
 */
using UnityEngine;
using System.Collections;

public class SplashController : MonoBehaviour {

	public TweenAlpha maskAlpha;
	public GameObject[] splashScreens;
	private int splashIndex = 0;

	public string nextScene;

	private bool fadingOut = false;

	[SerializeField]
	private OVRCameraController ovrCameraController;

	[SerializeField]
	private Camera uiCamera;

	public float preloadWait = 2f;

	// Use this for initialization
	void Start () {
		if (splashScreens.Length == 0) {
			MoveToLanding();
			return;
		}
		maskAlpha.onFinished.Add( new EventDelegate(TweenComplete));

		StartCoroutine(RunSplash());
		// The UI camera is used outside VR, and the OVR camera object is active only in VR.
		uiCamera.enabled = !TailDriftOVRManager.IsVR;
		ovrCameraController.gameObject.SetActive( TailDriftOVRManager.IsVR );
	}

	private IEnumerator RunSplash() {
		yield return new WaitForSeconds(preloadWait);
		splashScreens[splashIndex].SetActive(true);
		maskAlpha.PlayForward();
	}

	private void TweenComplete() {
		if (fadingOut) {
			fadingOut = false;
			splashScreens[splashIndex].SetActive(false);
			splashIndex++;
			if (splashIndex < splashScreens.Length) {
				splashScreens[splashIndex].SetActive(true);
				maskAlpha.PlayForward();
			}else { 
				MoveToLanding ();
			}
		} else {
			fadingOut = true;
			maskAlpha.PlayReverse();
		}
	}

	void MoveToLanding() {
		Application.LoadLevel(nextScene);
	}

	void OnSkip() {
		MoveToLanding();
	}
}
