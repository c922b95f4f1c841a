/*
 * Holds one racer's handling stats and runs its hover-vehicle physics each tick. Racer creates it
 * in Awake. ReloadConfig then loads the vehicle's base stats and adds any owned upgrades.
 * Racer.Update passes clamped input through SetInput, and Racer.FixedUpdate calls Update with the
 * nearest track point. Update sums gravity, drag, thrust, boost, hover and steering forces into a
 * velocity change, turns the racer to match the track surface, and refreshes public readouts such
 * as engineNormal, overpowerNormal and boostNormal. SetBoost raises the boost stage, and Update
 * uses it up and expires it.
 */
using UnityEngine;

[System.Serializable]
public class Engine
{
	/// <summary>
	/// Quadratic drag on forward velocity. Together with baseEnginePower it sets maxSpeed, the
	/// speed at which drag velF² × linearDrag equals the engine power.
	/// </summary>
	public float linearDrag = 0.02f;

	/// <summary>
	/// Quadratic drag on sideways velocity; larger values stop sliding sooner.
	/// </summary>
	public float lateralDrag = 0.5f;

	public float gravityStrength = 30f;

	public float baseEnginePower = 45f;

	public float accelerationPower = 20f;

	public float decelerationPower = 10f;

	public float hoverStrength = 1f;

	public float turnSpeed = 150f;

	/// <summary>
	/// Amount stabilityNormal loses per scaled second. At 0.5, a value of 1 falls to 0 in 2 seconds
	/// unless SetStability raises it.
	/// </summary>
	public float stabilityDropoff = 0.5f;

	/// <summary>
	/// Speed ratio at which overpowerNormal reaches 1. At 1.3 it rises from 0 at maxSpeed to 1 at
	/// 130% of maxSpeed; values of 1 or less keep it at 0.
	/// </summary>
	public float overpowerLimit = 1.3f;

    /// <summary>
    /// Unit direction from the current track point toward the racer, rebuilt in every Update. The
    /// hover, alignment, steering and push-out steps all use it.
    /// </summary>
    public Vector3 trackSurfaceNormal = Vector3.zero;

    private Racer racer;

    private Track track;

    private Rigidbody rigidbody;

    private Transform transform;

    private TrackPointInfo currentPoint;

    public bool enableOverpowerTest;

    [Range(0, 1)]
    public float testOverpower;

    /// <summary>
    /// Cap on enginePower, eased each Update toward baseEnginePower adjusted for slope.
    /// </summary>
    public float maxEnginePower;

    public float enginePower;

    /// <summary>
    /// Thrust force is multiplied by (1 - shockPower), so a value of 1 cancels all thrust.
    /// </summary>
    public float shockPower;

    public float stunPower;

    public float turnForce;

    [Range(0, 1)]
    public float stabilityNormal;

    public float overpowerNormal;

    public float engineNormal;

    /// <summary>
    /// Gap above the hover height. A negative value means the racer sits closer than hoverHeight
    /// and gets pushed out.
    /// </summary>
    public float surfaceDistance;

    public float rotationNormal;

    public Quaternion targetRotation;

    //The current max speed in m/s
    public float maxSpeed;

    private Vector3 previousPosition;

    /// <summary>
    /// Scales gravity and thrust directly, and scales drag and the power ramps through speedNorm.
    /// </summary>
    public float speedMultiplier = 1f;

    private float gravityEnginePowerVelocity;

    /// <summary>
    /// Time.time when stage 1 of the current boost chain began.
    /// </summary>
    public float boostTime;

    public float boostLifetime;

    public int boostStage;

    public float boostPower;

    public float Thrust;

    public float Steer;
    private float boostNormalSmoothing = 0.33f;
    public float boostNormal;
    private float boostNormalVelocity;

    /// <summary>
    /// Level used when no boost is active. ReloadConfig fills it from level 2's settings, then sets
    /// speed 0 and hoverForceFactor 1.
    /// </summary>
    private VehicleStats.BoostLevel boost0;

    private VehicleStats.BoostLevel boost1;

    private VehicleStats.BoostLevel boost2;

    private VehicleStats.BoostLevel boost3;

    private float thrust;

    private float steer;

    private float ptsd;
									
    public bool thrustEnabled
    {
        get;
        set;
    }

    /// <summary>
    /// Reads racer.rigidbody and racer.cachedTransform, so the racer must set cachedTransform
    /// before it constructs the engine. Until ReloadConfig runs, maxSpeed comes from the field
    /// defaults: sqrt(45 / 0.02) ≈ 47.4 m/s.
    /// </summary>
    public Engine(Racer racer)
    {
        this.racer = racer;
        rigidbody = racer.rigidbody;
        transform = racer.cachedTransform;

        previousPosition = transform.position;
        maxSpeed = Mathf.Sqrt(baseEnginePower / linearDrag);
        thrustEnabled = true;

        track = Track.Instance;

        targetRotation = racer.transform.rotation;
    }

    /// <summary>
    /// LoadStats first replaces every stat with the vehicle defaults, then each owned upgrade adds
    /// its deltas, so repeated calls do not stack upgrades. With a null vehicle it logs an error
    /// and keeps the previous stats.
    /// </summary>
    public void ReloadConfig()
    {
        Vehicle vehicle = racer.modelController.vehicle;
        if (vehicle == null)
        {
            Debug.LogError("Null Vehicle!");
            return;
        }

        LoadStats(vehicle.defaultStats);

        if (racer.config.hasHandlingUpgrade)
        {
            ApplyUpgrade(vehicle.upgradeHandlingStats);
        }

        if (racer.config.hasAccelerationUpgrade)
        {
            ApplyUpgrade(vehicle.upgradeAccelerationStats);
        }

        if (racer.config.hasSpeedUpgrade)
        {
            ApplyUpgrade(vehicle.upgradeSpeedStats);
        }

        if (racer.config.hasBoostlUpgrade)
        {
            ApplyUpgrade(vehicle.upgradeBoostStats);
        }

        // Recomputed after the upgrades because they can change baseEnginePower or linearDrag.
        maxSpeed = Mathf.Sqrt(baseEnginePower / linearDrag);

        boost0 = boost2;
        boost0.hoverForceFactor = 1;
        boost0.speed = 0;
    }

	public void LoadStats(VehicleStats stats)
	{
		linearDrag = stats.linearDrag;
		lateralDrag = stats.lateralDrag;

		gravityStrength = stats.gravityStrength;
		baseEnginePower = stats.enginePower;
		accelerationPower = stats.accelerationPower;
		decelerationPower = stats.decelerationPower;

		hoverStrength = stats.hoverStrength;
		turnSpeed = stats.turnSpeed;

		boost1 = stats.boostLevel1;
		boost2 = stats.boostLevel2;
		boost3 = stats.boostLevel3;
	}

	public void ApplyUpgrade(VehicleStats upgrade)
	{
		linearDrag += upgrade.linearDrag;
		lateralDrag += upgrade.lateralDrag;

		gravityStrength += upgrade.gravityStrength;
		baseEnginePower += upgrade.enginePower;
		accelerationPower += upgrade.accelerationPower;
		decelerationPower += upgrade.decelerationPower;

		hoverStrength += upgrade.hoverStrength;
		turnSpeed += upgrade.turnSpeed;

		boost1 = boost1.Upgrade(upgrade.boostLevel1);
		boost2 = boost2.Upgrade(upgrade.boostLevel2);
		boost3 = boost3.Upgrade(upgrade.boostLevel3);
	}

	/// <summary>
	/// Only ever raises stabilityNormal. For example, at 0.6, SetStability(0.3) does nothing and
	/// SetStability(5) clamps to 1. The decay happens in Update.
	/// </summary>
	public void SetStability(float value)
	{
		value = Mathf.Clamp01(value);
		if (value > stabilityNormal)
		{
			stabilityNormal = value;
		}
	}

	/// <summary>
	/// Velocity-based values are taken at the start of the tick, so drag and engineNormal run one
	/// step behind this tick's forces. T divides by at least float.Epsilon, so a stopped racer gets
	/// a zero direction rather than NaN.
	/// </summary>
	public void Update(TrackPointInfo currentPoint, float deltaTime)
	{
        // deltaTime may already include aiUpdateFrequency. timeScale slows everything here,
        // including the boost countdown and the stability decay.
        deltaTime *= racer.timeScale;

		//Total force to apply
		Vector3 force = Vector3.zero;

		//Gather racer velocity
		Vector3 velocity = rigidbody.velocity;

		//Direction we are pointing
		Vector3 forward = transform.forward;

		//Direction we are slipping towards
		Vector3 right = transform.right;

		//Squared Racer speed
		float sqrSpeed = velocity.sqrMagnitude;

		//Start calculating the sqrt speed...
		float speed = Mathf.Sqrt(sqrSpeed);

		//Velocity direction
		Vector3 T = velocity / Mathf.Max(speed, float.Epsilon);

		//Velocity projected on forward direction
		Vector3 velF = Vector3.Project(velocity, forward);

		//Velocity projected on right direction
		Vector3 velR = Vector3.Project(velocity, right);

		//Velocity direction projected on forward direction
		Vector3 velDirF = Vector3.Project(T, forward);

		//Velocity direction projected on right direction
		Vector3 velDirR = Vector3.Project(T, right);

        TrackControlPoint tp0 = track.controlPoints[currentPoint.index];
        SoidArc surface = tp0.surface;

        //========================STABILITY DROPOFF CALC========================
		//Update our stability level over time
		stabilityNormal -= deltaTime * stabilityDropoff;

		//========================GRAVITY CALC========================
		//See how much our racer is pointing towards the ground
		float normalNorm = Vector3.Dot(Vector3.down, T);

		//Calculate gravity force
		Vector3 gravityForce = T * normalNorm * gravityStrength;

		//Calculate change in engine power due to gravity
		maxEnginePower = Mathf.SmoothDamp(maxEnginePower, baseEnginePower + (baseEnginePower * normalNorm * 0.1f), ref gravityEnginePowerVelocity, 0.5f);

		//========================DRAG CALC========================
		//Calculate linear drag force
		Vector3 linearDragForce = -velDirF * velF.sqrMagnitude * linearDrag;

		//Calculate lateral drag force
		Vector3 lateralDragForce = -velDirR * velR.sqrMagnitude * lateralDrag;

		//========================FINALIZE FORCES========================
		//Group all the passive forces together
		float speedNorm = (speedMultiplier * 0.15f) + 0.85f;

        //Only apply gravity when thrusting
        if (thrust > 0)
        {
            // gravityForce points along the velocity direction, scaled by dot(down, T): heading
            // straight down adds the full gravityStrength, level travel adds nothing, and climbing
            // subtracts. The same dot sets maxEnginePower's target, base × (1 + 0.1 × dot). With
            // base 45 this is 49.5 straight down or 40.5 straight up, reached over a 0.5 s
            // smoothing time.
            force += gravityForce * speedMultiplier;
        }

		// speedNorm = 0.85 + 0.15 × speedMultiplier: 1 at multiplier 1 and 1.15 at multiplier 2.
		// Each drag force opposes its own velocity component, quadratically.
		force += linearDragForce * speedNorm;

		force += lateralDragForce * speedNorm;

		//========================HOVERING========================
		//Calculate hover position
        Vector3 trackToRacer = currentPoint.position - transform.position;
		float racerDistance = trackToRacer.magnitude;
        // trackToRacer points from the racer toward the track point, so it is negated to get the
        // outward normal.
        trackSurfaceNormal = -trackToRacer / racerDistance;

        // For example, a racer 12 m from the point, with surface size 10 and hoverHeight 1, gives
        // surfaceDistance 1.
        surfaceDistance = racerDistance - track.controlPoints[currentPoint.index].surface.GetSize(currentPoint.time) - racer.hoverHeight;

		//Gather the normal value of how much we should roll the mesh on this track point
        rotationNormal = currentPoint.GetRotation(trackSurfaceNormal);

        Quaternion q0 = Quaternion.LookRotation(currentPoint.forward, trackSurfaceNormal);

        Quaternion q1 = Quaternion.Slerp(transform.rotation, q0, Time.deltaTime * racer.alignmentSmoothing);

        // For small angles, the sum of these cross products approximates the rotation axis times
        // the angle from the current axes to q1. Dividing by deltaTime gives the angular velocity
        // that reaches q1 in one step, which is then damped to 90%.
        Vector3 v0 = Vector3.Cross(transform.forward, q1 * Vector3.forward) + Vector3.Cross(transform.up, q1 * Vector3.up);

        rigidbody.angularVelocity = (v0 / deltaTime) * 0.9f;

		//========================THRUST========================
		//Updating our engine power value based on thrust and stats
		enginePower = Mathf.Max(0, enginePower - decelerationPower * speedNorm * deltaTime);
		// Power first decays by decelerationPower (floored at 0), then grows by thrust ×
		// accelerationPower up to maxEnginePower. With default stats, speedNorm 1, thrust 1 and
		// deltaTime 0.02, the net change is -0.2 + 0.4 = +0.2 per tick.
		enginePower = Mathf.Min(maxEnginePower, enginePower + thrust * accelerationPower * speedNorm * deltaTime);

        if (thrustEnabled)
        {
            Vector3 thrustForce = transform.forward * enginePower * racer.thrustAltitudeCurve.Evaluate(surfaceDistance);
            force += thrustForce * speedMultiplier * (1 - shockPower);
        }
			
		//========================BOOST========================
		float hoverForceFactor = 1f;

		boostLifetime -= deltaTime;
		if (boostLifetime > float.Epsilon)
		{
			float time = Time.time - boostTime;
			float duration = Mathf.Max(float.Epsilon, time + boostLifetime);
			// Progress through the whole boost chain, since SetBoost stamps boostTime only on
			// stage 1. For example, boostTime 10, Time.time 11 and 3 s left give 1 / (1 + 3) =
			// 0.25.
			float normal = time / duration;

			switch(boostStage)
			{
				case 0:
				{
					boostPower = 0;
					hoverForceFactor = 1;
					boostLifetime = 0;
					break;
				}
				case 1:
				{
                    boostPower = boost1.speed;
					hoverForceFactor = boost1.hoverForceFactor;
                    racer.fxController.SetBoostTime(normal);
                    break;
				}
				case 2:
				{
                    boostPower = boost2.speed;
					hoverForceFactor = boost2.hoverForceFactor;
                    racer.fxController.SetBoostTime(normal);
                    break;
				}
				case 3:
				{
                    boostPower = boost3.speed;
					hoverForceFactor = boost3.hoverForceFactor;
                    racer.fxController.SetBoostTime(normal);
                    break;
				}
			}

			force += forward * boostPower;
		}
		else
		{
			// Resetting the stage makes the next SetBoost start a fresh chain at stage 1.
			boostPower = 0;
			boostLifetime = 0;
			boostStage = 0;

            racer.fxController.HideBoost();
		}

		float boostNormalRaw = 0;
		if (boostPower > 0)
		{
			// For example, a stage-1 speed of 20 with a level-3 speed of 40 gives 0.5.
			boostNormalRaw = boostPower / boost3.speed;
		}

        boostNormal = Mathf.SmoothDamp(boostNormal, boostNormalRaw, ref boostNormalVelocity, boostNormalSmoothing);

        //========================HOVER ENGINE========================
        //Calculate hover force
        float hoverPower = racer.hoverPowerCurve.Evaluate(surfaceDistance) * hoverStrength;
        // The hover term is hoverPowerCurve × hoverStrength along the normal. The velocity
        // component along the normal times hoverDampingCurve is subtracted to damp bobbing. Both
        // curves are sampled at surfaceDistance.
        Vector3 hoverForce = trackSurfaceNormal * hoverPower - Vector3.Project(velocity, trackSurfaceNormal) * racer.hoverDampingCurve.Evaluate(surfaceDistance);

        force += hoverForce * hoverForceFactor;

		//========================TURNING========================
		turnForce = Mathf.Lerp(0.25f, 1f, speed / maxSpeed);
        // turnForce goes from 0.25 at rest to 1 at maxSpeed, and Lerp clamps it above that.
        // Cross(normal, forward) is the racer's right within the surface plane, so positive steer
        // pushes right.
        force += Vector3.Cross(trackSurfaceNormal, transform.forward) * steer * turnSpeed * racer.steerAltitudeCurve.Evaluate(surfaceDistance) * turnForce;

		//========================APPLY FORCES========================
		//Apply the current forces to our velocity
		rigidbody.velocity += force * deltaTime;

        // Velocity changes by force × deltaTime directly, ignoring the Rigidbody's mass. The
        // resulting speed is published for FixedCameraTarget to read.
        racer.CurrentSpeed = rigidbody.velocity.magnitude;

		if (surfaceDistance < 0)
		{
			// Moving out by -surfaceDistance along the normal puts the racer back exactly at
			// hoverHeight.
			transform.position -= trackSurfaceNormal * surfaceDistance;
		}

		//Update the racer's previous position so we can calculate velocity next tick
		previousPosition = transform.position;

		//========================UPDATE RACER STATS========================
		if (maxSpeed > 0)
		{
			engineNormal = speed / maxSpeed;

			if (engineNormal > 1 && overpowerLimit > 1)
			{
				// For example, overpowerLimit 1.3 and engineNormal 1.15 give 0.15 / 0.3 = 0.5.
				overpowerNormal = Mathf.Clamp01((engineNormal - 1) / (overpowerLimit - 1));
			}
			else
			{
				overpowerNormal = 0;
			}
		}

		if (enableOverpowerTest)
		{
			overpowerNormal = testOverpower;
		}

        // Stability therefore never ends a tick below boostNormal, so it decays only after the
        // boost fades.
        SetStability(boostNormal);
    }

	/// <summary>
	/// Each call climbs one stage, up to 3, and replaces the remaining lifetime with that level's
	/// duration instead of adding to it.
	/// </summary>
	public void SetBoost(float time)
	{
        boostStage++;
        if (boostStage > 3)
        {
            boostStage = 3;
        }

        if (boostStage == 1)
        {
            boostTime = Time.time;
        }

		VehicleStats.BoostLevel boost = GetBoost(boostStage);
		boostLifetime = boost.duration;

        racer.fxController.ShowBoost();
        racer.fxController.SetBoostColor(boost.fxColor);
	}

	/// <summary>
	/// Any level outside 1 to 3 returns boost0.
	/// </summary>
	public VehicleStats.BoostLevel GetBoost(int level)
	{
		switch(level)
		{
			case 0:
			{
				return boost0;
			}
			case 1:
			{
				return boost1;
			}
			case 2:
			{
				return boost2;
			}
			case 3:
			{
				return boost3;
			}
			default:
			{
				return boost0;
			}
		}
	}

	/// <summary>
	/// Only stores the values; they take effect in the next Update.
	/// </summary>
	public void SetInput(float thrust, float steer)
	{
		Vector2 input = new Vector2(steer, thrust);

		this.thrust = input.y;
		this.steer = input.x;
	}
}
