/*
 * Runs a timed drive. StartEvent places the first gate and OnRaceStart sets the timer; each gate
 * hit adds time, and every gate event places the next gate further ahead. UpdateEvent drains the
 * timer each frame, and once it reaches zero and the engine has nearly stopped, it marks the
 * player finished. The finish handler then grades FinishDistance against three distance thresholds
 * into currentResult. Handlers attach in StartEvent, before the Racing state raises OnRaceStart,
 * which lets OnRaceStart set the starting time.
 */
using UnityEngine;

public class TimeExtensionEvent : AbstractEvent {

	public GameObject timeGatePrefab;
    public float distanceOneStar = 2000;
    public float distanceTwoStar = 3000;
    public float distanceThreeStar = 3500;
	public float startTime = 45;
	public float timePerGate = 15;
	public float gateSpacing = 150;
	public float gateSpacingIncriment = 15;

	private static string timeLeft = "TIME_LEFT";

	public override void StartEvent () {
        SubscribeEvents();

		// The first gate goes at absolute track distance gateSpacing, 150 by default.
		SpawnTimeGate(gateSpacing);
    }

	public override void UpdateEvent () {
		RaceState.current.timeLeft -= Time.deltaTime;

		bool isTimerActive = RaceState.current.timeLeft > 0;

		Racer player = RaceController.Instance.Player;

        if(player == null)
        {
            Debug.LogError("Null Player!");
            return;
        }

        // Thrust is cut the moment the timer reaches zero, and timeLeft is then held at 0 rather
        // than going negative.
        player.engine.thrustEnabled = isTimerActive;

        if (!isTimerActive) {
			RaceState.current.timeLeft = 0;

            // The run ends only once the coasting car's engineNormal falls below 0.2, and thrust
            // is switched back on at that point.
            if (player.engine.engineNormal < 0.2f) {
				player.FinishedRace = true;
                player.engine.thrustEnabled = true;
			}
		}
    }

    public override void UpdatedFinishedEvent() {
	}

	public override void FinishEvent () {
		UnsubscribeEvents();
    }

	public override RaceEventType EventType {
		get { return RaceEventType.TimeExtension; }
	}

	public override float GetResultNormal ( ) {

		// Figure out normal between gold, silver, bronze
		Racer player = RaceController.Instance.Player;

		float distance = player.FinishDistance;
        // Thresholds are strict: 3200 gives 0.66, exactly 3000 gives only 0.33, and 2000 or less
        // gives 0.
        if (distance > distanceThreeStar) {
            return 1f;
		} else if (distance > distanceTwoStar) {
			return 0.66f;
        } else if (distance > distanceOneStar) {
            return 0.33f;
		}

		return 0;
	}

	public override int GetCurrentScore ( ) {
		return RaceState.current.score;
	}

	public override void SetCurrentScore (int score) {
		RaceState.current.score = score;
		RaiseOnScoreChanged(RaceState.current.score);
	}

    public override void IncrementCurrentScore(int scoreIncrease, string description) {
        RaceState.current.score += scoreIncrease;
        // The description is not forwarded, so listeners get null here.
        RaiseOnScoreChanged(RaceState.current.score);
    }

    protected override void SubscribeEvents () {
        RaceController.OnRaceStart += OnRaceStart;
        Racer.OnCheckPoint += OnRacerCheckPoint;
        Racer.OnFinishedRace += OnRacerFinished;
        TimeGate.OnGatePassed += OnGatePassed;
        Racer.OnLapComplete += OnRacerLapComplete;
    }

	protected override void UnsubscribeEvents () {
        RaceController.OnRaceStart -= OnRaceStart;
        Racer.OnCheckPoint -= OnRacerCheckPoint;
        Racer.OnFinishedRace -= OnRacerFinished;
        TimeGate.OnGatePassed -= OnGatePassed;
        Racer.OnLapComplete -= OnRacerLapComplete;
	}

    public override float GetRaceProgress (Racer racer) {
		return 0f;
    }

	void OnRaceStart (RaceController rc) {
		if (rc == null) {
			return;
		}

		RaceState raceState = RaceState.current;
		if (raceState == null) {
			return;
		}

		raceState.timeLeft = startTime;
    }

	void OnGatePassed (bool gatePassed) {
		// A missed gate still places the next one; only a hit adds timePerGate seconds and raises
		// the hit count that widens the spacing.
		if (gatePassed) {
            RaceState.current.timeGatesHit++;
			RaceState.current.timeLeft += timePerGate;
		}
        SpawnNextGate();
	}

	void SpawnNextGate ( ) {
		Racer player = RaceController.Instance.Player;

        if(player == null)
        {
            Debug.LogError("Null Player!");
            return;
        }

        // Place Down Next Gate
        var gateDistance = player.trackPointInfo.distance + gateSpacing + gateSpacingIncriment * RaceState.current.timeGatesHit;

		// The next gate sits gateSpacing plus gateSpacingIncriment per gate hit ahead of the
		// player: with 4 hits and the defaults, 150 + 15 × 4 = 210 m ahead.
		SpawnTimeGate(gateDistance);
	}

	void SpawnTimeGate (float distance) {
		Racer player = RaceController.Instance.Player;
        Track track = Track.Instance;
        WaypointController waypointController = WaypointController.Instance;

		if (player == null) {
			Debug.LogError("Null Player!");
			return;
		}

        if(track == null)
        {
            Debug.LogError("Null Track!");
            return;
        }

        if(waypointController == null)
        {
            Debug.LogError("Null Waypoint Controller!");
            return;
        }

		Waypoint prevWaypoint;
		Waypoint nextWaypoint;

		waypointController.GetPrevNext(distance, out prevWaypoint, out nextWaypoint);
        // When the next waypoint's distance is below the previous one, the segment crosses the
        // start line, so a track length is added: with trackLength 1000, previous 950 and next 50,
        // the segment is 100, and distance 975 gives amount 0.25.
        var segmentLength = nextWaypoint.point.distance < prevWaypoint.point.distance ? 
            nextWaypoint.point.distance + track.trackLength - prevWaypoint.point.distance : 
            nextWaypoint.point.distance - prevWaypoint.point.distance;
        var amount = (distance - prevWaypoint.point.distance) / segmentLength;

		// The interpolated waypoint only supplies the rotation used to orient the transform taken
		// at that distance.
		Waypoint visualWaypoint = Waypoint.Lerp(track, prevWaypoint, nextWaypoint, amount);

		VectorTransform spawnPoint = track.GetTransformAtDistance(
			distance,
			visualWaypoint.GetRotation(player),
			false
		);

		// Spawn Time Gate
		GameObject go = Instantiate(timeGatePrefab) as GameObject;
		TimeGate gate = go.GetComponent<TimeGate>();
		gate.transform.position = spawnPoint.position;
		gate.transform.rotation = Quaternion.LookRotation(spawnPoint.forward, spawnPoint.up);
    }

	void OnRacerCheckPoint (Racer racer, CheckPoint checkPoint) {
		// Laps are counted, but nothing in this event finishes the race on lap count; it ends
		// through the timer in UpdateEvent.
		if (checkPoint.id == 0) {
		    racer.CurrentLap++;
		}
    }

    private void OnRacerLapComplete(Racer racer, int nextLap)
    {
    }

    void OnRacerFinished (Racer racer) {
		RaceController rc = RaceController.Instance;
		if (racer.isPlayer) {
			rc.currentResult = new EventResult();
			rc.currentResult.leagueEvent = PlayState.current.activeEvent;
			rc.currentResult.league = PlayState.current.activeLeague;
            rc.currentResult.score = rc.currentEvent.GetCurrentScore();
			rc.currentResult.normal = GetResultNormal();
            rc.currentResult.wasQuit = false;
        }
	}

    public override string iconSprite {
        get {
            return "UI_TourIcon_TimeExtension";
        }
    }
}
