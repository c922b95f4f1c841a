using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Owns the intro and race cameras: plays the track's intro paths in order, lets the player skip
/// them, then switches to the race camera and opens the boost shop after countdownDelay
/// seconds; the shop's Race button sets the race to Countdown.
/// </summary>
public class CameraController : MonoBehaviour
{
	#region Properties

	/// <summary>
	/// The <see cref="CameraController"/> singleton instance.
	/// </summary>
	public static CameraController Instance { get; private set; }

	/// <summary>
	/// Gets the default post race camera path
	/// </summary>
	public FixedCameraPath defaultPath { get; private set; }

    /// <summary>
    /// The current active camera's transform. Used for getting eulerAngles.
    /// </summary>
    public Transform CurrentCameraTransform { get; private set; }

	#endregion // Properties

	#region Fields

	/// <summary>
	/// The <see cref="FixedCameraTarget"/> to use.
	/// </summary>
	public FixedCameraTarget fixedCameraTargetPrefab;

	/// <summary>
	/// The <see cref="RacerCamera"/> prefab: the active camera at runtime.
	/// </summary>
	[SerializeField]
	private RacerCamera raceCameraPrefab;
	/// <summary>
	/// Used instead of raceCameraPrefab when TailDriftOVRManager.IsVR is true.
	/// </summary>
	[SerializeField]
	private OVRRacerCamera OVRRaceCameraPrefab;
	/// <summary>
	/// The <see cref="UnityEngine.Camera"/> prefab: this will be the active camera at runtime.
	/// </summary>
   [SerializeField]
    public Camera levelCameraPrefab;
	/// <summary>
	/// Used instead of levelCameraPrefab in VR; its DummyCamera becomes levelCamera.
	/// </summary>
	[SerializeField]
	private OVRLevelCamera OVRLevelCameraPrefab;
	
	/// <summary>
	/// The <see cref="RacerCamera"/> instance in the scene.
	/// </summary>
	[HideInInspector]
	public RacerCamera raceCamera;

	/// <summary>
	/// The <see cref="UnityEngine.Camera"/> instance in the scene.
	/// </summary>
	[HideInInspector]
	public Camera levelCamera;
	
	/// <summary>
	/// The <see cref="MotionPath"/>s to play in sequence for the intro.
	/// </summary>
	private Queue<MotionPath> introPathQueue;
	
	/// <summary>
	/// The <see cref="MotionPath"/> currently playing.
	/// </summary>
	private MotionPath currentCameraPath;

	/// <summary>
	/// True if the intro is over.
	/// </summary>
	private bool introOver;
	/// <summary>
	/// True if the user can still skip the intro.
	/// </summary>
	private bool inputTrapOpen;
	
	/// <summary>
	/// The delay time between the end of the intro (either by user skip or natural end) and the countdown.
	/// </summary>
	public float countdownDelay = 2f;

	#endregion // Fields

	#region Events

	/// <summary>
	/// Called when a camera target changes.
	/// </summary>
	public static event CameraChangedEventHandler OnCameraChanged;

    /// <summary>
    /// Defines the event handler for <see cref="OnCameraChanged"/>.
    /// </summary>
    public delegate void CameraChangedEventHandler(Camera camera);

	#endregion // Events

	#region Methods

	#region MonoBehaviour Functions

	void Awake()
	{
		// The last CameraController to wake replaces any earlier Instance.
		Instance = this;
        
		// Removing before adding keeps a handler from being bound twice if Awake runs again on the
		// same static events.
		RaceController.OnRaceLoadComplete -= OnRaceLoadComplete;
		RaceController.OnRaceLoadComplete += OnRaceLoadComplete;

		RaceController.OnRaceStateChanged -= OnRaceStateChanged;
		RaceController.OnRaceStateChanged += OnRaceStateChanged;

		InputTrapUIController.onClickCallback -= Click_Skip;
		InputTrapUIController.onClickCallback += Click_Skip;
	}

	void Start()
	{
		// Both branches must set raceCamera and levelCamera, since everything after this point
		// assumes both exist.
		if(TailDriftOVRManager.IsVR){
			OVRRacerCamera OVRracerCamera = Instantiate(OVRRaceCameraPrefab) as OVRRacerCamera;
			raceCamera = OVRracerCamera.RacerCamera;
			
			OVRLevelCamera OVRLevelCamera = Instantiate(OVRLevelCameraPrefab) as OVRLevelCamera;
			levelCamera = OVRLevelCamera.DummyCamera;
		}
		else{
			raceCamera = Instantiate(raceCameraPrefab) as RacerCamera;
			levelCamera = Instantiate(levelCameraPrefab) as Camera;
			
		}
		// Both cameras start inactive; ActivateLevelCamera or ActivateRaceCamera turns on exactly
		// one of them.
		raceCamera.gameObject.SetActive(false);
		levelCamera.gameObject.SetActive(false);
		// Throws if the track has no post-race paths.
		defaultPath = Track.Instance.postRacePaths[0];
	}

	void OnDestroy()
	{
		OptionsManager.OnCameraModeChanged -= OnCameraModeChanged;

		RaceController.OnRaceStateChanged -= OnRaceStateChanged;

		RaceController.OnRaceLoadComplete -= OnRaceLoadComplete;

		InputTrapUIController.onClickCallback -= Click_Skip;
        
		AudioManager.ReleaseListener();
	}

	#endregion // MonoBehaviour Functions

	/// <summary>
	/// Called when a <see cref="RaceController"/> is completely loaded.
	/// </summary>
	private void OnRaceLoadComplete(RaceController rc)
	{
		// This only logs; StartLevelIntro checks the count again and goes straight to the
		// countdown when it is empty.
		if(Track.Instance.introPaths.Count <= 0)
		{
			Debug.LogError("No intro paths!");
		}

        StartLevelIntro();
	}

	/// <summary>
    /// Handles the <see cref="RaceController.OnRaceStateChanged"/> event.
	/// </summary>
    private void OnRaceStateChanged(
        RaceController raceController,
        RaceControllerState currentState)
	{
		// Once the countdown starts, a skip click has nothing left to skip, so the handler is
		// dropped and any open trap UI is closed.
		if(currentState == RaceControllerState.Countdown)
		{
            // Remove the trap listener
            InputTrapUIController.onClickCallback -= Click_Skip;

            if (inputTrapOpen)
            {
                inputTrapOpen = false;
                // The trap was opened with GlobalUI.InputTrap, so it is closed with a matching
                // Back.
                GlobalUI.Back(false);
            }
		}

		if (currentState == RaceControllerState.Finished)
        {
			// Remove the event binding on the passed OptionsManager Event
			OptionsManager.OnCameraModeChanged -= OnCameraModeChanged;
		}
	}

	/// <summary>
	/// Active the <see cref="RacerCamera"/>.
	/// </summary>
	/// <param name="target">The <see cref="Racer"/> target.</param>
	public void ActivateRaceCamera(Racer target)
	{
		levelCamera.gameObject.SetActive(false);

		raceCamera.gameObject.SetActive(true);
		// The camera target depends on the camera mode chosen in the options, so it is looked up
		// again on each activation.
		target.cameraTarget = target.modelController.GetCameraTarget(OptionsManager.GetCameraMode());
		raceCamera.SetTarget(target, true);

		AudioManager.AttachListener(raceCamera.transform);

		// Listeners receive the Camera component, not the RacerCamera wrapper.
		if (null != CameraController.OnCameraChanged)
		{
            CameraController.OnCameraChanged(raceCamera.camera);
		}
        CurrentCameraTransform = raceCamera.transform;
	}

	/// <summary>
	/// Activate the level intro camera.
	/// </summary>
	public void ActivateLevelCamera(Vector3 position, Quaternion rotation)
	{
		raceCamera.gameObject.SetActive(false);

		levelCamera.gameObject.SetActive(true);
		levelCamera.transform.position = position;
		levelCamera.transform.rotation = rotation;

		AudioManager.AttachListener(levelCamera.transform);

		// When the camera mode changes in the Options, update the camera modes of each racer
		OptionsManager.OnCameraModeChanged += OnCameraModeChanged;

        CurrentCameraTransform = levelCamera.transform;

		if (null != CameraController.OnCameraChanged)
		{
			CameraController.OnCameraChanged(levelCamera);
		}
	}

	/// <summary>
	/// Called when the camera mode is changed in the <see cref="OptionsManager"/>.
	/// </summary>
	/// <param name="mode">The <see cref="CameraTarget.Mode"/> specified in the <see cref="OptionsManager"/>.</param>
	private void OnCameraModeChanged(CameraTarget.Mode mode)
	{
		// Only the player's camera target changes; other racers are not affected.
		Racer racer = RaceController.Instance.Player;
		racer.cameraTarget = racer.modelController.GetCameraTarget(OptionsManager.GetCameraMode());
		// Snap jumps the camera to the new target at once instead of easing toward it.
		raceCamera.Snap();
	}

	/// <summary>
	/// Get the <see cref="MotionPath"/> objects in the levle and start the intro.
	/// </summary>
	public void StartLevelIntro()
	{
		// Make sure we got a couple camera paths
		if(Track.Instance.introPaths.Count <= 0)
		{
			Debug.Log("No intro paths, skipping intro");

			// Skip the intro
			EndIntro();

			return;
		}

		InitCameraPaths();

		// Must be cleared before any path plays, since EndIntro only acts while introOver is
		// false.
		introOver = false;

        // Open an ui trap
        this.inputTrapOpen = true;
        GlobalUI.InputTrap();

		// Each path calls PlayNextCameraPath when it finishes, so this first call starts the whole
		// chain.
		PlayNextCameraPath();
	}

	/// <summary>
	/// Plays the next <see cref="MotionPath"/> in the intro sequence.
	/// </summary>
	private void PlayNextCameraPath()
	{
		// Stop the current path
		if(currentCameraPath != null)
		{
			Debug.Log("Stopping camera");
			// Stopped before the next path starts, so two paths never drive levelCamera together.
			currentCameraPath.Stop();
		}
		if(introPathQueue.Count > 0)
		{
			// Play Next Path
			Debug.Log("Next path");
			currentCameraPath = introPathQueue.Dequeue();
			currentCameraPath.Play();
		}
		else
		{
			// Skip the intro
			Debug.Log("Skipping intro");
			// Reached when the queue is empty after the last path ends, which finishes the intro
			// the same way a skip does.
			EndIntro();
		}
	}

	/// <summary>
	/// Inits the camera paths.
	/// </summary>
	private void InitCameraPaths()
	{
		// Create an event for each path to play the next when the current is done
		foreach(MotionPath path in Track.Instance.introPaths)
		{
			// Set the camera
			path.targetTransform = levelCamera.transform;

			// Add an event on path end to play the next path
			MotionPathEvent endEvent = new MotionPathEvent();

			// End of path:
			endEvent.eventTime = 1f;

			// Add a callback
			endEvent.eventDelegates.Add(new EventDelegate(() =>
			{
				// Every intro path gets an end event that advances the queue, so a path that plays
				// again (for example on a second intro) fires it once for each time this method
				// has run.
				PlayNextCameraPath();
			}));

			// Store the event
			path.events.Add(endEvent);
		}

		// Stop the level camera at the position of the first path
		SimpleTransform simpleTransform = Track.Instance.introPaths[0].GetPointAtDistance(0);
		// The level camera is placed at the start of the first path before it plays, so the first
		// frame does not show a jump.
		this.ActivateLevelCamera(simpleTransform.position, simpleTransform.rotation);

		// Make a queue of all the paths for when we need them
		introPathQueue = new Queue<MotionPath>(Track.Instance.introPaths);
	}

	/// <summary>
    /// Called when the user clicks the skip intro button.
	/// </summary>
    private void Click_Skip()
	{
        // Cleared before EndIntro so EndIntro does not call GlobalUI.Back; the trap UI handles its
        // own closing when clicked.
        this.inputTrapOpen = false;
        this.EndIntro();
    }

	/// <summary>
	/// Ends the intro, playing the countdown.
	/// </summary>
    private void EndIntro()
	{
        // See if the input trap is still open, close if so
        if (this.inputTrapOpen)
        {
            this.inputTrapOpen = false;
            GlobalUI.Back(false);
        }
		
        // Guards against the skip button and the natural end of the intro both starting the
        // countdown.
        if (!this.introOver)
		{
			introOver = true;

            // Remove the trap listener
			InputTrapUIController.onClickCallback -= Click_Skip;

            StartCoroutine(this.SkipLevelIntro());
		}
	}

	/// <summary>
	/// Skips the level intro on a timer.
	/// </summary>
	private IEnumerator SkipLevelIntro()
	{
		// Stop the current camera path
		if (currentCameraPath != null)
		{
			currentCameraPath.Stop();
		}


		// Activate the race camera
		ActivateRaceCamera(RaceController.Instance.Player);
		
		// The race camera is already active during this delay, so the player sees their racer
		// before the countdown starts.
		yield return new WaitForSeconds(countdownDelay);

		// The boost shop comes before the countdown: its Race button starts the race (RaceController.StartRace).
		GlobalUI.BoostShop();
	}

	#endregion // Methods
}
