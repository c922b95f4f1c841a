/*
 * Drives one vehicle in a race. Each frame it sums the InputData of its registered controls,
 * clamps the result, passes it to its Engine, banks the art model and places a ground shadow. Each
 * physics tick it finds the nearest track point and runs Engine.Update. Awake builds the Engine;
 * Start instantiates the vehicle model and then calls Engine.ReloadConfig, which reads that model.
 * It also tracks checkpoints, laps, race position and timing, reports them through static events,
 * and records ghost history. As an IComparer, it ranks racers by RaceDistance, farthest first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Racer : MonoBehaviour, IComparer<Racer>
{
    public delegate void OnCheckPointHandler(Racer racer, CheckPoint checkPoint);

    public delegate void OnLapCompleteHandler(Racer racer, int nextLap);

    public delegate void OnPositionChangeHandler(Racer racer, int oldPositiion, int newPosition);

    public delegate void SimpleRacerDelegate(Racer racer);

    public delegate void CollectionHandler(Collectable collectable);

    public RacerConfig config;

    public bool isPlayer = false;

    public bool isGhost = false;

    [HideInInspector]
    public Transform cachedTransform;

    [HideInInspector]
    public Rigidbody cachedRigidbody;

    public float alignmentSmoothing = 3f;

    public float hoverHeight = 1f;

    /// <summary>
    /// The default damping is 20 at surface distance 0 and eases to 0 at distance 50.
    /// </summary>
    public AnimationCurve hoverDampingCurve = AnimationCurve.EaseInOut(0, 20, 50, 0);

    protected Track track;

    public List<BaseControls> controlInputs;

    public Transform artTransform;

    public Transform shadowTransform;

    public CameraTarget cameraTarget;

    public FixedCameraTarget fixedCameraTarget;

    public AnimationCurve inputBankingCurve = AnimationCurve.Linear(-1f, -1f, 1f, 1f);

    public float cockpitBankingFactor = 0.5f;

    public AnimationCurve inputTurningCurve = AnimationCurve.Linear(-1f, -1f, 1f, 1f);

    public AnimationCurve thrustAltitudeCurve;

    public AnimationCurve steerAltitudeCurve;

    public RacerGhost.HistoryLive historyCurrent;

    public RacerGhost.HistoryStatic historyBest;

    public AnimationCurve hoverPowerCurve;

    //Set this to something non-zero to ease
    //the transition into input
    public float inputBankingSmoothing = 0.2f;

    [HideInInspector]
    public float inputThrust;

    [HideInInspector]
    public float inputSteer;

    private float inputBankingVelocity;

    private float inputTurningVelocity;

    protected CheckPoint previousCheckPoint;

    protected CheckPoint currentCheckPoint;

    public RacerFXController fxController;

    [HideInInspector]
    public VehicleModelController modelController;

    public SphereCollider coinCollider;

    public LayerMask shadowCastMask;

    public Engine engine;

    [HideInInspector]
    public float turnSmooth;

    [HideInInspector]
    public bool abilityIsActive = false;

    [HideInInspector]
    public float abilityActivateTime = 0;

    public float coinCollectionRadius = 3f;

    protected RacerAudioController audioController;
	
	/// <summary>
	/// Racers the camera is not following run their engine only every 5th fixed tick, with a time
	/// step 5 times as long.
	/// </summary>
	public static int aiUpdateFrequency = 5;

    /// <summary>
    /// Multiplies each Engine.Update step. Change it through TimeScale so velocity and mass are
    /// rescaled with it.
    /// </summary>
    [HideInInspector]
    public float timeScale = 1f;

    public float abilityRechargeFactor = 1f;

    [HideInInspector]
    public Waypoint waypoint;

    public TrackPointInfo trackPointInfo;

    [HideInInspector]
    public TrackPointInfo previousTrackPointInfo;

    private float raceStartTime = -1f;

    private float raceEndTime = -1f;

    private int currentLap;

    private int positionInRace;

    private bool finishedRace;

    public float FinishDistance
    {
        get;
        private set;
    }

    public static event OnCheckPointHandler OnCheckPoint;

    public static event OnLapCompleteHandler OnLapComplete;

    public static event OnPositionChangeHandler OnPositionChange;

    public static event SimpleRacerDelegate OnFinishedRace;

    public event CollectionHandler OnCollect;

    public void ActivateAbility()
    {
        Ability ability = config.GetPowerupAbility();
        if (ability == null)
        {
            return;
        }

        if (ability.charges > 0)
        {
            if (ability.Activate(this, delegate () { return; }))
            {
            }
        }
    }

    public int FixedTick
    {
        get;
        set;
    }

    public float TimeScale
    {
        get
        {
            return timeScale;
        }

        // Scales velocity and mass by the ratio of the new value to the old one. For example,
        // going from 1 to 0.5 halves both, and going back to 1 doubles them again.
        set
        {
            float normal = value / timeScale;
            rigidbody.velocity *= normal;
            rigidbody.mass *= normal;

            timeScale = value;
        }
    }

    public bool RecordHistory
    {
        get;
        set;
    }

    public bool AutoDrive
    {
        get;
        set;
    }


    public int CurrentLap
    {
        get
        {
            return currentLap;
        }

        // Assigning a lap fires OnLapComplete with the new value, resets FixedTick and starts a
        // fresh ghost history for that lap.
        set
        {
            currentLap = value;

            if (OnLapComplete != null)
            {
                OnLapComplete(this, value);
            }

            FixedTick = 0;
            historyCurrent = new RacerGhost.HistoryLive();
        }
    }

    public int PositionInRace
    {
        get
        {
            return positionInRace;
        }

        set
        {
            // Listeners get the old and new positions before the stored value changes. After the
            // racer finishes, the position is frozen.
            if (value != positionInRace)
            {
                if (!finishedRace)
                {
                    if (OnPositionChange != null)
                    {
                        OnPositionChange(this, positionInRace, value);
                    }

                    positionInRace = value;
                }
            }
        }
    }

    public float RaceDistance
    {
        get
        {
            float distance = trackPointInfo.distance;

            // Just past the line, the current checkpoint is the first one, but the nearest track
            // point can still lie near the end of the lap. For example, with trackLength 1000, lap
            // 2 and distance 980: 980 - 1000 + 1000 = 980, not 1980. The result is clamped at 0.
            if (currentCheckPoint == track.checkPoints[0] && distance > track.trackLength * 0.75f)
            {
                distance -= track.trackLength;
            }

            distance += track.trackLength * (CurrentLap - 1);

            return Mathf.Max(0, distance);
        }
    }

    public bool FinishedRace
    {
        get
        {
            return finishedRace;
        }

        set
        {
            // Runs only on a change. Finishing records the end time, freezes FinishDistance,
            // raises OnFinishedRace and turns on rigidbody interpolation.
            if (finishedRace != value)
            {
                finishedRace = value;
                if (value)
                {
                    raceEndTime = Time.time;

                    FinishDistance = RaceDistance;

                    if (OnFinishedRace != null)
                    {
                        OnFinishedRace(this);
                    }

                    rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
                }
            }
        }
    }

    public float CurrentSpeed
    {
        get;
        set;
    }

    public float RaceTime
    {
        get
        {
            // After the race has both started and ended, the time is fixed; before that it keeps
            // running.
            if (raceStartTime > 0 && raceEndTime > 0)
            {
                return raceEndTime - raceStartTime;
            }

            return Time.time - raceStartTime;
        }
    }

    protected virtual void Awake()
    {
        if (coinCollider == null)
        {
            // A trigger sphere is added if none is assigned. Its radius is coinCollectionRadius.
            coinCollider = gameObject.AddComponent<SphereCollider>();
        }
        coinCollider.radius = coinCollectionRadius;
        coinCollider.isTrigger = true;
        cachedTransform = transform;
        cachedRigidbody = rigidbody;
        track = Track.Instance;

        controlInputs = new List<BaseControls>();

        // Engine's constructor reads cachedTransform and Track.Instance, so it is built after both
        // are set.
        engine = new Engine(this);

        audioController = GetComponent<RacerAudioController>();
        fxController = GetComponent<RacerFXController>();

        historyCurrent = new RacerGhost.HistoryLive();

        // A deep search finds the child camera target. SetRacer is called on it here so its follow
        // loop has a racer to read.
        fixedCameraTarget = this.FindComponentInChildren<FixedCameraTarget>(AMExtensions.SearchMode.Deep);
        fixedCameraTarget.SetRacer(this);

        RaceController.OnRaceStart += OnRaceStart;
    }

    private void OnRaceStart(RaceController raceController)
    {
        raceStartTime = Time.time;
    }

    protected virtual void Start()
    {
        // Every racer starts aiming at the first waypoint.
        waypoint = WaypointController.Instance.waypoints[0];

        VehicleModelController vehicleModel = config.vehicle.prefab;
        modelController = Instantiate(vehicleModel) as VehicleModelController;

        //Important. Allows the VehicelModelController to know where the racer is,
        //and also passes the config so the vehicle can reference it
        config = modelController.SetRaceContext(artTransform, config);

        //Apply the upgrades from the racer's config to the engine
        engine.ReloadConfig();

        //Scale the Art Transform
        artTransform.localScale = Vector3.one * modelController.raceScale;

        if (audioController != null)
        {
            audioController.ReloadConfig();
        }

        fxController.Init();
        HUDController.Instance.RegisterRacer(this);
    }

    protected virtual void Update()
    {
        //Gather the input signals from player controllers
        Vector2 input = Vector2.zero;
        // Inputs from all registered controls are added together, so two sources at full steer
        // give 2 before the clamp below.
        foreach (BaseControls baseInput in controlInputs)
        {
            input += baseInput.InputData;
        }

        inputSteer = input.x;
        inputThrust = input.y;

        //====Render shadow sprite========

        RaycastHit hit;
        // The shadow is placed where a 50-unit ray down the racer's own up axis hits
        // shadowCastMask, and hidden when nothing is hit.
        if (Physics.Raycast(cachedTransform.position, -transform.up, out hit, 50f, shadowCastMask))
        {
            if (!shadowTransform.gameObject.activeInHierarchy)
            {
                shadowTransform.gameObject.SetActive(true);
            }

            shadowTransform.position = hit.point;
            shadowTransform.rotation = Quaternion.LookRotation(hit.normal, transform.forward);
            // The shadow is widest when going straight: width 3 at turnSmooth 0, shrinking to 1 at
            // full steer.
            shadowTransform.localScale = new Vector3((1 - Mathf.Abs(turnSmooth)) * 2 + 1, 3f, 1f);
        }
        else
        {
            shadowTransform.gameObject.SetActive(false);
        }

        inputSteer = Mathf.Clamp(inputSteer, -1f, 1f);
        inputThrust = Mathf.Clamp(inputThrust, -1f, 1f);

		engine.SetInput(inputThrust, inputSteer);

		float targetSmoothing = Mathf.SmoothDampAngle(turnSmooth, inputSteer, ref inputBankingVelocity, inputBankingSmoothing);
        // A NaN from SmoothDampAngle is ignored, and the previous value is kept.
        turnSmooth = float.IsNaN(targetSmoothing) ? turnSmooth : targetSmoothing;

        Vector3 localEulers = artTransform.localEulerAngles;
        Quaternion localRotation = artTransform.localRotation;

        if (cameraTarget != null)
        {
            // The roll follows the smoothed steer through inputBankingCurve and is scaled by
            // engine.turnForce, so slow racers bank less. Cockpit view reduces it by
            // cockpitBankingFactor. Without a camera target, the current z angle is kept.
            localEulers.z = inputBankingCurve.Evaluate(turnSmooth) * engine.turnForce * (cameraTarget.mode == CameraTarget.Mode.Cockpit ? cockpitBankingFactor : 1f);
        }

        artTransform.localEulerAngles = localEulers;
    }

    protected virtual void FixedUpdate()
    {
        Vector3 position = cachedTransform.position;

        RacerCamera camera = RacerCamera.Instance;
        // Without a RacerCamera instance, no engine physics runs, but FixedTick still advances.
        if (camera != null)
        {
            if (camera.targetRacer == this)
            {
                trackPointInfo = track.FindNearestTrackPoint(position);
                engine.Update(trackPointInfo, Time.fixedDeltaTime);
            }
            else if (FixedTick % aiUpdateFrequency == 0)
            {
                trackPointInfo = track.FindNearestTrackPoint(position);
                engine.Update(trackPointInfo, Time.fixedDeltaTime * aiUpdateFrequency);
            }
        }

        FixedTick++;

        // Samples are recorded only from lap 1 onward; CurrentLap restarts the history each lap.
        if (RecordHistory && currentLap > 0)
        {
            historyCurrent.Add(cachedTransform.position, cachedTransform.rotation, inputSteer);
        }
    }

    /// <summary>
    /// Slerps from startRotation to endRotation over endTime - startTime seconds, advancing by
    /// frame time after each yield.
    /// </summary>
    private IEnumerator InterpolateRotation(float startTime, float endTime, Quaternion startRotation, Quaternion endRotation)
    {
        float elapsedTime = 0.0f;
        float duration = endTime - startTime;

        cachedTransform.rotation = startRotation;
        while (startTime + elapsedTime < endTime)
        {
            yield return null;
            elapsedTime += Time.deltaTime;
            cachedTransform.rotation = Quaternion.Slerp(startRotation, endRotation, elapsedTime / duration);
        }
    }

    public void Drive(float steer)
    {
        inputThrust = AutoDrive ? 0 : 1;
        inputSteer = steer;
    }

    public void Collect(Collectable collectable)
    {
        if (OnCollect != null)
        {
            OnCollect(collectable);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // The full relative speed raises stability, while only the part along the racer's forward
        // axis reduces engine power. For example, a 20 m/s impact along that axis costs 10 power.
        // Stability clamps to 1, so any impact above 1 m/s sets it to full.
        float collisionPower = collision.relativeVelocity.magnitude;

		float collisionDot = Vector3.Project(collision.relativeVelocity, -transform.forward).magnitude;

		engine.enginePower = Mathf.Max(0f, engine.enginePower - (collisionDot * 0.5f));

        if (isPlayer)
        {
            engine.SetStability(collisionPower);
        }
    }

    public virtual void PassCheckPoint(CheckPoint checkPoint)
    {
        Track track = Track.Instance;
        if (track)
        {
            if (!previousCheckPoint)
            {
                // On first use, the last two checkpoints are set as previous and current, so
                // checkpoint id 0 is accepted as the next one.
                previousCheckPoint = track.checkPoints[track.checkPoints.Count - 2];
                currentCheckPoint = track.checkPoints[track.checkPoints.Count - 1];
            }

            // Only the next id in sequence is accepted, or 0 when the current checkpoint is the
            // last in the list. Other checkpoints are ignored, which stops skipped or backward
            // passes from counting.
            if (checkPoint.id == currentCheckPoint.id + 1 || (checkPoint.id == 0 && currentCheckPoint.id == track.checkPoints[track.checkPoints.Count - 1].id))
            {
                previousCheckPoint = currentCheckPoint;
                currentCheckPoint = checkPoint;

                if (OnCheckPoint != null)
                {
                    OnCheckPoint(this, checkPoint);
                }
            }
        }
    }

    public void ApplyStun(float power)
    {
        fxController.ApplyStun(power);
    }

    public void ApplyShock(float duration, float power)
    {
        fxController.ApplyShock(duration, power);
    }

    public virtual void DeregisterInput(PlayerControls playerControls)
    {
        if (controlInputs.Contains(playerControls))
        {
            controlInputs.Remove(playerControls);
        }
    }

    /// <summary>
    /// Adds a control only if it is not already listed, so its input is summed at most once.
    /// </summary>
    public virtual void RegisterInput(PlayerControls playerControls)
    {
        if (!controlInputs.Contains(playerControls))
        {
            controlInputs.Add(playerControls);
        }
    }

    /// <summary>
    /// Sorts in descending order of RaceDistance, so the leader comes first. Only exactly equal
    /// distances compare as 0.
    /// </summary>
    public int Compare(Racer a, Racer b)
    {
        if (object.Equals(a.RaceDistance, b.RaceDistance))
        {
            return 0;
        }

        if (a.RaceDistance > b.RaceDistance)
        {
            return -1;
        }

        return 1;
    }
}
