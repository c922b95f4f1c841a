/*
 * Drives a full-screen overlay quad. It takes the track's overlay texture and stays hidden and
 * transparent until the race reaches Countdown or Finished, then sizes itself to fill the UI
 * camera's view. Flash tints the material along a gradient over a duration and then returns it to
 * clear, and a new flash replaces one in progress. The static Instance points at the overlay that
 * woke most recently.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class OverlayController : MonoBehaviour 
{
	
	public static OverlayController Instance { get; private set; }

	public Camera uiCamera;
	public Material material;

	private void Awake()
	{
		Instance = this;

        RaceController.OnRaceStateChanged += OnRaceStateChanged;

        Track track = FindObjectOfType<Track>();
        if (track)
        {
            material.mainTexture = track.overlayTexture;
        }
        // The overlay starts disabled and clear, so nothing shows until a race state change turns
        // the renderer on.
        renderer.sharedMaterial = material;
        renderer.enabled = false;
        material.color = Color.clear;
    }
    private void OnDestroy()
    {
        RaceController.OnRaceStateChanged -= OnRaceStateChanged;
    }

    private void OnRaceStateChanged(RaceController raceController, RaceControllerState currentState)
    {
        if (currentState == RaceControllerState.Countdown)
        {
            // The renderer stays off while the VR flag is set.
            renderer.enabled = TailDriftOVRManager.IsVR ? false : true;
            renderer.lightProbeAnchor = raceController.Player.transform;
        }
        if (currentState == RaceControllerState.Finished)
        {
            renderer.enabled = TailDriftOVRManager.IsVR ? false : true;
        }
        // Resize runs on every state change, not only on the two states handled above.
        Resize();
    }
        
    public void Flash(Gradient gradient, float duration)
    {
        StopAllCoroutines();
        StartCoroutine(AnimateColor(gradient, duration));
    }

    private IEnumerator AnimateColor(Gradient gradient, float duration)
    {
        float startTime = Time.time;
        float endTime = startTime + duration;

        while(Time.time < endTime)
        {
            // The gradient position runs from 0 to 1 over the duration; e.g. with a 0.5 s
            // duration, 0.25 s after the start evaluates the gradient at 0.5.
            material.color = gradient.Evaluate((Time.time - startTime) / duration);
            yield return null;
        }

        material.color = Color.clear;
    }

    private void Resize()
    {
        // The viewport z is the distance from the camera, and the overlay's world z is passed as
        // that distance.
        float depth = transform.position.z;

        Vector3 max = uiCamera.ViewportToWorldPoint(new Vector3(1f, 1f, depth));
        Vector3 min = uiCamera.ViewportToWorldPoint(new Vector3(0f, 0f, depth));

        float w = Mathf.Abs(max.x - min.x);
        float h = Mathf.Abs(max.y - min.y);
        // This scales the quad 2% past the viewport on each axis.
        float fudgeFactor = 1.02f;

        transform.localScale = new Vector3(w * fudgeFactor, h * fudgeFactor, 1f);
    }
	
}
