/*
 * Plays a recorded run back as a ghost racer. HistoryLive collects position, rotation and banking
 * into parallel lists, one entry per tick, and GetStaticCopy turns them into arrays with a tick
 * count. When playing back, FixedUpdate moves FixedTick forward one recorded tick per physics step
 * and destroys the ghost after the last one. Update blends between the current tick and the next
 * one by the time that has passed since that step. The ghost is kinematic, ignores collisions,
 * coins, checkpoints and input, and shows its boost effect for its whole life.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody))]
public class RacerGhost : Racer, IComparer<Racer>
{
    public HistoryStatic replayHistory = null;

    public int previousHistory;
    public int nextHistory;

    public float previousHistoryTime;
    public float nextHistoryTime;

    /// <summary>
    /// The three lists stay the same length because Add appends to all of them together.
    /// </summary>
    public class HistoryLive
    {
        List<Vector3> positionList = new List<Vector3>();
        List<Quaternion> rotationList = new List<Quaternion>();
        List<float> bankingList = new List<float>();

        public void Add(Vector3 position, Quaternion rotation, float banking)
        {
            positionList.Add(position);
            rotationList.Add(rotation);
            bankingList.Add(banking);
        }

        public HistoryStatic GetStaticCopy()
        {
            return new HistoryStatic()
            {
                ticks = positionList.Count,
                position = positionList.ToArray(),
                rotation = rotationList.ToArray(),
                banking = bankingList.ToArray()
            };
        }
    }

    public class HistoryStatic
    {
        public int ticks;
        public Vector3[] position;
        public Quaternion[] rotation;
        public float[] banking;
    }

    protected override void Awake()
    {
        // Set before base.Awake so the base setup already sees this racer as a ghost.
        isGhost = true;
        base.Awake();
        coinCollider.enabled = false;
        controlInputs = new List<BaseControls>();
    }

    protected override void Start()
    {
        this.waypoint = WaypointController.Instance.waypoints[0];

        VehicleModelController vehicleModel = config.vehicle.prefab;
        modelController = Instantiate(vehicleModel) as VehicleModelController;

        int skinIndex = 0;
        // Picks the skin whose id is "ghost"; if several match, the last one wins.
        foreach (var skin in config.vehicle.skins)
        {
            if (skin.id == "ghost")
            {
                config.skinId = skinIndex;
            }
            skinIndex++;
        }

        // The skin has to be chosen before this call, because SetRaceContext receives the config
        // and returns the one the ghost keeps.
        config = modelController.SetRaceContext(this.artTransform, config);
        engine.ReloadConfig();
        this.artTransform.localScale = Vector3.one * modelController.raceScale;
        
        if (audioController != null)
        {
            audioController.ReloadConfig();
        }
        fxController.Init();
        // With its collider off and its rigidbody kinematic, the ghost is moved only by the
        // recorded transforms.
        modelController.vehicleCollider.enabled = false;
        cachedRigidbody.isKinematic = true;
        shadowTransform.gameObject.SetActive(false);

        // The boost effect stays on permanently, using the color of boost tier 2 and an effect
        // time of 0.5.
        fxController.ShowBoost();
        fxController.SetBoostColor(engine.GetBoost(2).fxColor);
        fxController.SetBoostTime(0.5f);
    }

    protected override void Update()
    {
        // The fraction of a physics step since the last tick. For example, 0.01 s after a 0.02 s
        // step gives 0.5, which is halfway to the next recorded pose.
        float lerp = (Time.time - previousHistoryTime) / Time.fixedDeltaTime;
        // On the last recorded tick, the next tick is the same one, so the ghost holds still
        // there.
        int nextTick = FixedTick< replayHistory.ticks-1 ? FixedTick + 1: FixedTick;
            
        // Lerp and Slerp clamp the fraction to 0..1, so a late frame cannot overshoot the next
        // pose.
        cachedTransform.position = Vector3.Lerp(replayHistory.position[FixedTick], replayHistory.position[nextTick], lerp);
        cachedTransform.rotation = Quaternion.Slerp(replayHistory.rotation[FixedTick], replayHistory.rotation[nextTick], lerp);
    }

    protected override void FixedUpdate()
    {
        // Needs replayHistory to be assigned and to hold at least one tick before the first
        // physics step.
        FixedTick++;
        // Running past the end pins the tick to the last index and destroys the ghost.
        if (FixedTick >= replayHistory.ticks)
        {
            FixedTick = replayHistory.ticks - 1;
            Destroy(this.gameObject);
            return;
        }

        previousHistoryTime = Time.time;
        nextHistoryTime = previousHistoryTime + Time.fixedDeltaTime;
    }

    /// <summary>
    /// The ghost does nothing for checkpoints or input registration.
    /// </summary>
    public override void PassCheckPoint(CheckPoint checkPoint)
    {
    }

    public override void DeregisterInput(PlayerControls playerControls)
    {
    }

    public override void RegisterInput(PlayerControls playerControls)
    {
    }
}
