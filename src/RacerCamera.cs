/*
 * Positions the race camera on the target racer's current camera target every LateUpdate. It
 * either snaps there or moves by frame-rate-scaled Lerp and Slerp, then adds a random shake and
 * drives speed-line particles from engine values. Field of view and distance follow the boost
 * level, and a camera target may override both the FOV range and the shake powers. When the race
 * ends, the camera switches to a coroutine. That coroutine moves the player onto a fixed camera
 * path, then cycles through the other racers and through shuffled camera modes on a timer. The
 * snapFrames counter is shared by SetTarget, Snap, the fixed-camera event and the post-race loop,
 * and each of them forces hard cuts through it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Linq;

public class RacerCamera : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awoken instance is the one other code reaches.
    /// </summary>
    static public RacerCamera Instance { get; private set; }

    public Racer targetRacer { get; set; }

    public float distance = 10.0f;
    public float height = 10.0f;
    public float targetFrustumHeight = 5.0f;
    public float zoomSpeed = 2.0f;

    [HideInInspector]
    public Transform cachedTransform;

    private Vector3 targetPosition = Vector3.zero;

    public ParticleSystem speedParticle;

    public float distanceStart = 4.0f;
    public float distanceMax = 2.0f;

    public float shakePower;
    public AnimationCurve shakeCurve;
    public AnimationCurve shakeHeightDropoff;
    public float shakeDropoffDistance = 15;

    public Track track;
    int trackIndex = 0;
    float trackTime = 0.0f;

    int targetTrackIndex = 0;
    float targetTrackTime = 0.0f;

    private float zoomVelocity = 0;

    public float fovMin;
    public float fovMax;
    public AnimationCurve fovCurve;

    /// <summary>
    /// While above zero, each UpdatePosition call jumps straight to the target and uses up one
    /// frame. Snap adds one frame per call, so several calls stack up.
    /// </summary>
    int snapFrames = 0;

    void Awake()
    {
        Instance = this;
        cachedTransform = this.transform;

        track = FindObjectOfType<Track>();

        // Removing before adding makes sure a handler is never subscribed twice, even if Awake
        // runs again.
        OptionsManager.OnControlModeChange -= new OptionsManager.OnControlModeChangedHandler(OnControlModeChange);
        OptionsManager.OnControlModeChange += new OptionsManager.OnControlModeChangedHandler(OnControlModeChange);

        OptionsManager.OnCameraModeChanged -= new OptionsManager.OnCameraModeChangedHandler(OnCameraModeChanged);
        OptionsManager.OnCameraModeChanged += new OptionsManager.OnCameraModeChangedHandler(OnCameraModeChanged);

        FixedCameraTarget.OnFixedCameraChanged -= new FixedCameraTarget.OnFixedCameraChangedHandler(OnFixedCameraChanged);
        FixedCameraTarget.OnFixedCameraChanged += new FixedCameraTarget.OnFixedCameraChangedHandler(OnFixedCameraChanged);

        RaceController.OnRaceEnd -= new RaceController.RaceControllerEventHandler(OnRaceEnd);
        RaceController.OnRaceEnd += new RaceController.RaceControllerEventHandler(OnRaceEnd);

        seed = 0;
    }

    // Use this for initialization
    void Start()
    {
        // Assumes targetRacer has been assigned before Start runs.
        if (TaildriftKinectController.HasKinect)
        {
            targetRacer.cameraTarget = targetRacer.modelController.GetCameraTarget(CameraTarget.Mode.ChaseClose);
        }
    }

    void OnDestroy()
    {
        OptionsManager.OnControlModeChange -= new OptionsManager.OnControlModeChangedHandler(OnControlModeChange);
        OptionsManager.OnCameraModeChanged -= new OptionsManager.OnCameraModeChangedHandler(OnCameraModeChanged);

        FixedCameraTarget.OnFixedCameraChanged -= new FixedCameraTarget.OnFixedCameraChangedHandler(OnFixedCameraChanged);

        RaceController.OnRaceEnd -= new RaceController.RaceControllerEventHandler(OnRaceEnd);
        AudioManager.ReleaseListener();
    }

    public void Snap()
    {
        snapFrames++;
    }

    void OnControlModeChange(ControlMode mode)
    {
    }

    void OnCameraModeChanged(CameraTarget.Mode mode)
    {
    }

    public void SetTarget(Racer racer, bool snap = false)
    {
        targetRacer = racer;
        if (snap)
        {
            // Setting the counter to 1 and calling UpdatePosition at once makes the cut happen in
            // this frame; the call uses up the frame it just set.
            snapFrames = 1;
            UpdatePosition();
        }
    }

    void OnFixedCameraChanged(Racer racer, FixedCameraTarget target)
    {
        if (targetRacer == racer && racer.cameraTarget == target)
        {
            // A cut happens only when the event is about the racer being watched and about the
            // target that racer currently uses.
            snapFrames = 1;
        }
    }

    private void OnRaceEnd(RaceController raceController)
    {
        // The handler unsubscribes itself, so the race-end sequence runs at most once per camera.
        RaceController.OnRaceEnd -= new RaceController.RaceControllerEventHandler(OnRaceEnd);

        Racer player = raceController.Player;

        FixedCameraPath path = CameraController.Instance.defaultPath;
        path.gameObject.SetActive(true);
        StartCoroutine(DoRaceEnd(player, path));
    }

    IEnumerator DoRaceEnd(Racer racer, FixedCameraPath path)
    {
        // Waits one frame after the path object is activated before the racer starts following it.
        yield return null;

        racer.fixedCameraTarget.Follow(path);
        racer.cameraTarget = racer.fixedCameraTarget;

        StartCoroutine(UpdatePostRace());
    }

    IEnumerator UpdatePostRace()
    {
        // Reseeding from the shared counter ties the post-race timing and shuffles to the sequence
        // of seeds.
        Random.seed = seed++;
        lastChangeRacerTime = Time.time;
        changeRacerPeriod = Random.Range(changeRacerTimeMin, changeRacerTimeMax);

        // The queue holds shuffled racers other than the one being watched, and is rebuilt when it
        // runs dry.
        Queue<Racer> racerQueue = GetRacerQueue();
        // Lists every CameraTarget.Mode value and shuffles it, so modes are cycled in random order
        // without repeating within one pass.
        List<CameraTarget.Mode> modes = System.Enum.GetValues(typeof(CameraTarget.Mode)).Cast<CameraTarget.Mode>().ToList();
        modes.Shuffle();
        var modeEnumerator = modes.GetEnumerator();
        modeEnumerator.MoveNext();

        while(true)
        {
            if(Time.time > lastChangeRacerTime + changeRacerPeriod)
            {
                // Rebuilding excludes whoever is targeted at that moment, which stops the same
                // racer from being shown twice in a row whenever others exist.
                if (racerQueue.Count <= 0)
                {
                    racerQueue = GetRacerQueue();
                }

                targetRacer = racerQueue.Dequeue();
                
                // Once every mode has been used, the list is reshuffled and a fresh enumerator
                // starts a new pass.
                if (!modeEnumerator.MoveNext())
                {
                    modes.Shuffle();
                    modeEnumerator = modes.GetEnumerator();
                    modeEnumerator.MoveNext();
                }

                CameraTarget.Mode mode = modeEnumerator.Current;
                
                // Track mode uses the racer's fixed track camera; every other mode asks the model
                // controller for its matching target.
                if (mode == CameraTarget.Mode.Track)
                {
                    targetRacer.cameraTarget = targetRacer.fixedCameraTarget;
                }
                else
                {
                    targetRacer.cameraTarget = targetRacer.modelController.GetCameraTarget(mode);
                }
                
                // Each switch is a hard cut, and the next change is scheduled a new random period
                // later.
                snapFrames = 1;
                lastChangeRacerTime = Time.time;
                changeRacerPeriod = Random.Range(changeRacerTimeMin, changeRacerTimeMax);
            }
            yield return null;
        }
    }

    public void ShowNextPostRaceTarget()
    {
        // Moves the last change time back by one full period, so the timer check in UpdatePostRace
        // passes on its next frame.
        lastChangeRacerTime -= changeRacerPeriod;
    }

    Queue<Racer> GetRacerQueue()
    {
        // With a single racer who is also the current target, the filtered list is empty, so the
        // queue falls back to that one racer.
        List<Racer> tempRacers = RaceController.Instance.racers.Where(r => r != targetRacer).ToList();
        tempRacers.Shuffle();
        if (tempRacers.Count == 0)
        {
            tempRacers = new List<Racer>();
            tempRacers.Add(targetRacer);
        }

        return new Queue<Racer>(tempRacers);
    }

    int seed = 0;

    /// <summary>
    /// Random.Range on floats can return either bound; with both defaults at 4, targets change
    /// every 4 seconds.
    /// </summary>
    public float changeRacerTimeMin = 4;
    public float changeRacerTimeMax = 4;

    float lastChangeRacerTime;
    float changeRacerPeriod;

    // Update is called once per frame
    void LateUpdate()
    {
        UpdatePosition();
    }

    void UpdatePosition()
    {
        if (!targetRacer) return;

        Vector3 targetPosition = targetRacer.cameraTarget.cachedTransform.position;

        Quaternion rotation = this.cachedTransform.rotation;

        // Orientations not handled here keep the camera's current rotation as the goal. The
        // distance set for ObjectUp is then replaced by ApplySpeedPerspective.
        switch (targetRacer.cameraTarget.orientation)
        {
            case CameraTarget.Orientation.WorldUp:
                rotation = Quaternion.LookRotation(targetRacer.cameraTarget.cachedTransform.forward, Vector3.up);
                this.ApplySpeedPerspective();
                break;
            case CameraTarget.Orientation.ObjectUp:
                rotation = targetRacer.cameraTarget.cachedTransform.rotation;
                distance = distanceStart;
                this.ApplySpeedPerspective();
                break;
        }

        float deltaTime = Time.deltaTime;

        // A pending snap places the camera exactly on the target and skips smoothing for this
        // frame.
        if (snapFrames > 0)
        {
            snapFrames--;
            base.transform.position = targetPosition;
            base.transform.rotation = rotation;
        }
        else
        {
            // The interpolation factor is smoothing × deltaTime: with smoothing 5 at 0.02 s per
            // frame, the camera covers 10% of the remaining gap each frame. A value of 0 or less
            // means no smoothing.
            cachedTransform.position = (targetRacer.cameraTarget.positionSmoothing > 0 ? Vector3.Lerp(base.transform.position, targetPosition, targetRacer.cameraTarget.positionSmoothing*deltaTime) : targetPosition);
            cachedTransform.rotation = (targetRacer.cameraTarget.rotationSmoothing > 0 ? Quaternion.Slerp(base.transform.rotation, rotation, targetRacer.cameraTarget.rotationSmoothing*deltaTime) : rotation);
        }

        UpdateShake();
        this.UpdateSpeedLines();
    }

    void ApplySpeedPerspective()
    {
        // A camera target with overrideFOV supplies its own FOV range in place of the camera's
        // fovMin and fovMax.
        float fov_min = targetRacer.cameraTarget.overrideFOV ? targetRacer.cameraTarget.fovMin : fovMin;
        float fov_max = targetRacer.cameraTarget.overrideFOV ? targetRacer.cameraTarget.fovMax : fovMax;

        if (base.camera)
        {
            // The FOV is not clamped, so boostNormal can push it past the maximum. For example,
            // min 60, max 80 and boost 1.5 give 90.
            base.camera.fieldOfView = UnclampedLerp(fov_min, fov_max, targetRacer.engine.boostNormal);
        }
        // Distance uses Mathf.Lerp, which clamps, so it stays between distanceStart and
        // distanceMax.
        distance = Mathf.Lerp(distanceStart, distanceMax, targetRacer.engine.boostNormal);
    }
    void UpdateSpeedLines()
    {
        float percent = targetRacer.engine.overpowerNormal;

        // Outside the Racing state, the speed lines fade to fully transparent and stop emitting.
        if (RaceController.Instance.state != RaceControllerState.Racing)
        {
            percent = 0;
        }

        speedParticle.startColor = new Color(1, 1, 1, percent);
        // Mathf.Lerp clamps the factor, so the emission rate stays between 0 and 100.
        speedParticle.emissionRate = Mathf.Lerp(0, 100, percent);
    }

    void UpdateShake()
    {
        if (RaceController.Instance.IsPaused)
        {
        }

        // Advances the same seed counter that the post-race loop uses, giving a fresh but
        // reproducible sequence each frame.
        Random.seed = seed++;
        var normalShake = targetRacer.engine.stabilityNormal;

        if (RaceController.Instance.state != RaceControllerState.Racing)
        {
            normalShake = 0;
        }

        // The shake is added on top of the position just set, so the next frame's smoothing starts
        // from the shaken pose.
        Vector3 shakePos = base.transform.position;
        Vector3 shakeRot = base.transform.rotation.eulerAngles;
        float p = targetRacer.cameraTarget.overrideShake ? targetRacer.cameraTarget.shakePositionPower : shakePower;
        float r = targetRacer.cameraTarget.overrideShake ? targetRacer.cameraTarget.shakeRotationPower : shakePower;
        // The shake strength comes from the stability curve times a height falloff. The falloff is
        // read at surfaceDistance / shakeDropoffDistance; for example, 7.5 / 15 reads the falloff
        // curve at 0.5.
        float rNormal = shakeCurve.Evaluate(normalShake) * shakeHeightDropoff.Evaluate(targetRacer.engine.surfaceDistance / shakeDropoffDistance);
        var s = rNormal * p;
        // Rotation jitter is one fifth of the scaled power, applied in degrees, uniformly within
        // ±r2 on each Euler axis.
        var r2 = rNormal * r * 0.2f;
        base.transform.position = (shakePos + Random.insideUnitSphere * s);
        base.transform.rotation = Quaternion.Euler(shakeRot + new Vector3(Random.Range(-r2, r2), Random.Range(-r2, r2), Random.Range(-r2, r2)));
    }

    static float UnclampedLerp(float min, float max, float normal)
    {
        // Same as a linear interpolation but without clamping. For example, min 10, max 20 and
        // normal 1.5 give 25.
        var range = max - min;

        return min + range * (normal);
    }
}
