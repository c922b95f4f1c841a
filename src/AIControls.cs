/*
 * Drives a racer by computer. Once the race starts, a per-frame coroutine draws a random offset
 * every tickInterval seconds, uses held power-ups on a timed schedule and calls Drive. Drive sets
 * thrust, an engine speed multiplier from the race's skill value, and steering aimed at a point
 * blended between the waypoints around the racer. The component adds itself to the racer's
 * controlInputs list and removes itself when destroyed.
 */
using UnityEngine;
using System.Collections;

public class AIControls : BaseControls  
{
	public Racer racer;
	public Track track;
	public float turnVelocity;

	public float speed = 1f;
	public float raceSpeed = 1f;
	public float postRaceSpeed = 1f;
	public float updateInterval = .5f;
	public float currentSpeed = 1f;
	
	float pathingSkill = 1f;
	
	float turningSpeed = 1f;
	public float targetRotation;
	float opponents;

	float currentSpeedVelocity;
	
	float steerDelta;

	public float skillNormal = 1f;

	public float steerDamping = 150f;
	public float steerPower = 8f;

	float previousSteerTarget;
	public float steerVelocity;

	void Awake()
	{
		racer = GetComponent<Racer>();

		// Only one AIControls may stay on a racer, so any duplicates on the same object are
		// destroyed.
		var controls = GetComponents<AIControls>();
		foreach(var c in controls)
		{
			if(c != this)
				Destroy(c);
		}

		RaceController.OnRaceStart += OnRaceStart;
		Racer.OnFinishedRace += OnFinishedRace;
		racer.controlInputs.Add(this);

		// Joining a race that is already underway would miss the start event, so the start handler
		// is called directly.
		if(RaceController.Instance.state == RaceControllerState.Racing)
			OnRaceStart(RaceController.Instance);

	}

	float aiOffset, aiOffsetTarget, aiOffsetChangeVelocity;
	float tickInterval = 15f;
	
	float powerupInterval;
	float nextOffsetTargetTick;
	float nextPowerupTick;

	Waypoint wpPrev, wpNext;

	void OnDestroy()
	{
		RaceController.OnRaceStart -= OnRaceStart;
		Racer.OnFinishedRace -= OnFinishedRace;
		racer.controlInputs.Remove(this);

		StopAllCoroutines();
		CancelInvoke();
	}

	void OnRaceStart(RaceController rc)
	{
		speed = raceSpeed + Random.Range(-.2f, .1f);
		track = Track.Instance;

		opponents = rc.racers.Count * .4f;

		StartCoroutine(Tick());
	}
	
	/// <summary>
	/// Starts driving outside the normal start event. The randomised speed from OnRaceStart is then
	/// replaced by raceSpeed, or by postRaceSpeed when preFinish is false.
	/// </summary>
	public void ForceStart(bool preFinish = true)
	{
		OnRaceStart(RaceController.Instance);
		speed = preFinish ? raceSpeed : postRaceSpeed;
	}
	
	void OnFinishedRace(Racer racer)
	{
		if(racer == this.racer)
			speed = postRaceSpeed;
	}
	
	IEnumerator Tick()
	{
		var rc = RaceController.Instance;
		var wpController = WaypointController.Instance;
		// Power-ups are checked from the race's start, not from the game's launch.
		nextPowerupTick = Time.time;

		while(rc != null && wpController != null)
		{
			float time = Time.time;

			if(time > nextOffsetTargetTick)
			{
				// A new target in [-1, 0] is drawn every tickInterval seconds, and adding the
				// interval keeps the schedule on fixed steps.
				aiOffsetTarget = Random.Range(-1f, 0f);
				nextOffsetTargetTick += tickInterval;
			}
			
			if(time > nextPowerupTick)
			{
				nextPowerupTick += UpdatePowerup();
			}
			
			Drive(rc, wpController);
			yield return null;
		}
	}
	
	/// <summary>
	/// Uses a held power-up, if there is one, and returns the seconds to wait before the next
	/// check: a random value between that power-up's aiTimeoutMin and aiTimeoutMax, or
	/// AbilityConfig.aiTimeoutDefault when nothing is held.
	/// </summary>
	float UpdatePowerup()
	{
		if(racer.config.HasPowerup)
		{
			var powerup = racer.config.GetPowerupAbility();
			powerup.Activate(racer, null);
	
			return Random.Range(powerup.config.aiTimeoutMin, powerup.config.aiTimeoutMax);
		}
		
		return AbilityConfig.aiTimeoutDefault;
	}
	
	void Drive (RaceController rc, WaypointController wpController)
	{
		//Reaction Time
		aiOffset = Mathf.SmoothDamp(aiOffset, aiOffsetTarget, ref aiOffsetChangeVelocity, tickInterval);
		
		//Decay AI Skill over Race
		skillNormal = rc.aiRaceScript.GetTargetNormal(racer, 0f);
		
		if(racer.isPlayer)
			skillNormal = 1f;
			
		//Set Speed from Skill and Last Place Controller
		float targetSpeed = Mathf.Lerp(.6f, 1.2f, (skillNormal+1f)*.5f);
		// A skill in [-1, 1] maps to a target speed of 0.6 to 1.2, so skill 0 gives 0.9 and a
		// player's forced 1 gives 1.2; the speed moves toward that target over about three
		// seconds.
		currentSpeed = Mathf.SmoothDamp(currentSpeed, targetSpeed, ref speedChangeVelocity, 3f);
		
		racer.engine.speedMultiplier = (currentSpeed * rc.currentEvent.aiDifficulty);

		inputThrust = 1f;

		//Get Prev / Next Waypoint from Track Controller
		var trackInfo = racer.trackPointInfo;
		wpController.GetPrevNext(trackInfo.distance, out wpPrev, out wpNext);

		// This is the path length between the two waypoints. When the next waypoint lies past the
		// lap line, its distance is smaller, so one track length is added: track 1000, previous
		// 950 and next 50 give 100.
		float totalDistance = (wpNext.point.distance < wpPrev.point.distance) ? 
			wpNext.point.distance + track.trackLength - wpPrev.point.distance :
			wpNext.point.distance - wpPrev.point.distance;
		
		// Likewise the racer's distance once it has crossed the lap line after the previous waypoint.
		float distance = (trackInfo.distance + (trackInfo.distance < wpPrev.point.distance ? track.trackLength : 0f) - wpPrev.point.distance) / totalDistance;
		
		// With the racer at 20 on that span, its normalised position is (20 + 1000 - 950) / 100 =
		// 0.7, and the two waypoints are blended at that fraction.
		Waypoint wpLerp = Waypoint.Lerp(track, wpPrev, wpNext, distance);

		float steerTarget = wpLerp.GetRotation(racer) - racer.engine.rotationNormal;
		// The rotation difference is wrapped into [-0.5, 0.5] turns so the racer steers the short
		// way round: a target of 0.9 against a current 0.1 gives 0.8, which wraps to -0.2.
		steerTarget += steerTarget > .5f ? -1f : steerTarget < -.5f ? 1f : 0f;
		steerTarget *= steerPower;
		
		// This is the frame-to-frame change of the target. Subtracting it, scaled by steerDamping
		// and the smoothed frame time, damps swings: a change of 0.1 at 150 and 0.016 s removes
		// 0.24.
		steerVelocity = steerTarget - previousSteerTarget;
		previousSteerTarget = steerTarget;

		steerDelta = steerTarget - steerVelocity * steerDamping * Time.smoothDeltaTime;
		inputSteer = Mathf.Clamp(steerDelta * racer.engine.engineNormal, -1f, 1f) * turningSpeed;
	}

	float speedChangeVelocity;

	public static float GetAngle(Vector3 p1, Vector3 p2)
	{
		float x = p2.x - p1.x;
		float z = p2.y - p1.y;
		
		return Mathf.Atan2(z, x) * Mathf.Rad2Deg;
	}

	void SetWaypoint(Waypoint waypoint)
	{
		if(racer.waypoint != waypoint)
		{
			racer.waypoint = waypoint;
			float rotationError = Random.Range(-waypoint.rotationError, waypoint.rotationError) * pathingSkill;
			targetRotation = (waypoint.rotation * 360f + rotationError * 360f) % 360f / 360f;
		}
	}
}
