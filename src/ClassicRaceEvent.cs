/*
 * Runs a lap race. The checkpoint handler counts laps and flags a racer finished once its lap
 * count passes laps. UpdateEvent re-ranks every racer each frame and turns the player's forward
 * distance into score. The finish handler turns the player's place into a star tier and a progress
 * normal on RaceController.currentResult. StartEvent must run after the racers exist, because it
 * reads the player's track position to set the scoring baseline. FinishEvent detaches the static
 * Racer handlers that StartEvent attached, and score lives in RaceState.current, with each change
 * raising OnScoreChanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClassicRaceEvent : AbstractEvent {

	public int laps = 3;

    /// <summary>
    /// Baseline for distance scoring: the track distance at which the player last earned points,
    /// shifted back by one track length when the player crosses the start line.
    /// </summary>
    private float previousPlayerDistance;
    /// <summary>
    /// Last control point index seen for the player, compared each frame to detect the start-line
    /// crossing and jumps of more than one point.
    /// </summary>
    private float previousPlayerIndex;

	public override int LapCount {
		get {
			return laps;
		}
	}

	public override RaceEventType EventType {
		get { return RaceEventType.ClassicRace; }
	}

	public override void StartEvent () {
        SubscribeEvents();

		RaceController raceController = RaceController.Instance;
		if (!raceController) {
			Debug.LogError("No valid RaceController Instance!");
		}

		Racer player = RaceController.Instance.Player;
		if (!player) {
			Debug.LogError("No valid player Instance!");
		}

		// Starting from the player's current position means the first UpdateEvent pays nothing for
		// where the player spawned.
		this.previousPlayerDistance = RaceController.Instance.Player.trackPointInfo.distance;
        this.previousPlayerIndex = player.trackPointInfo.index;

    }


	public override void FinishEvent () {
        UnsubscribeEvents();
	}

	protected override void SubscribeEvents () {
		Racer.OnCheckPoint += OnRacerCheckPoint;
		Racer.OnFinishedRace += OnRacerFinished;
        Racer.OnLapComplete += OnRacerLapComplete;
	}

	protected override void UnsubscribeEvents () {
		Racer.OnCheckPoint -= OnRacerCheckPoint;
		Racer.OnFinishedRace -= OnRacerFinished;
        Racer.OnLapComplete -= OnRacerLapComplete;
    }

	public override int GetCurrentScore ( ) {
		return RaceState.current.score;
	}

	public override void SetCurrentScore (int newScore) {
		RaceState.current.score = newScore;
		// No description is passed, so listeners receive null for a direct set.
		RaiseOnScoreChanged(RaceState.current.score);
	}

    public override void IncrementCurrentScore(int scoreIncrease, string description)
    {
        RaceState.current.score += scoreIncrease;
        RaiseOnScoreChanged(RaceState.current.score, description);
    }

	public override float GetResultNormal ( ) {
		Debug.LogError ("Impliment me!");
		return 0f;
	}

    public override float GetRaceProgress (Racer racer) {
        // The fraction of one lap covered is added to the lap count and divided by laps; for
        // example CurrentLap 1, halfway round, laps 3 gives (1 + 0.5) / 3 = 0.5.
        var distance = racer.trackPointInfo.distance / Track.Instance.trackLength;
        return (racer.CurrentLap + distance) / this.laps;
	}

	private void OnRacerCheckPoint (Racer racer, CheckPoint checkPoint) {
		// Checkpoint 0 is the start line, so each crossing counts a lap; with laps = 3 the racer
		// is flagged finished when the count reaches 4.
		if (checkPoint.id == 0) {
		    racer.CurrentLap++;
		}


		if (racer.CurrentLap > laps) {
		    // Player Finished Race
		    racer.FinishedRace = true;
		}
    }

    private void OnRacerLapComplete(Racer racer, int nextLap)
    {

        var settings = ServiceManager.Instance.settings;

        // Only the player scores here, and a nextLap of 1 or less earns nothing; only places 1 to
        // 3 add points, other places add nothing.
        if (racer.isPlayer && nextLap > 1)
        {
            switch (racer.PositionInRace)
            {
                case 1:
                    IncrementCurrentScore(settings.scoreLapEndPosiion1, RewardDescriptors.FirstPlace);
                    break;

                case 2:
                    IncrementCurrentScore(settings.scoreLapEndPosiion2, RewardDescriptors.SecondPlace);
                    break;

                case 3:
                    IncrementCurrentScore(settings.scoreLapEndPosiion3, RewardDescriptors.ThirdPlace);
                    break;
            }
        }
    }

    private void OnRacerFinished(Racer racer) {
		RaceController rc = RaceController.Instance;
		if (racer.isPlayer) {

            EventResultType starCount;
            switch(racer.PositionInRace)
            {
                case 1:
                    starCount = EventResultType.ThreeStar;
                    break;
                case 2:
                    starCount = EventResultType.TwoStar;
                    break;
                case 3:
                    starCount = EventResultType.OneStar;
                    break;
                default:
                    starCount = EventResultType.None;
                    break;
            }

			rc.currentResult = new EventResult();
			rc.currentResult.leagueEvent = PlayState.current.activeEvent;
			rc.currentResult.league = PlayState.current.activeLeague;
		    rc.currentResult.score = rc.currentEvent.GetCurrentScore();
            rc.currentResult.wasQuit = false;


            // Calculate how much progress should be awarded
            if(starCount > EventResultType.None)
            {
                Debug.Log("Got place " + starCount);
                // A podium finish takes the victory tier's value for that star count as the
                // progress normal.
                rc.currentResult.normal = rc.currentEvent.victory.GetTier(starCount).value;
            }
            else
            {
                Debug.Log("Did not win race");

                // Below the podium the OneStar value is split evenly among the non-podium racers,
                // and the player gets one share per racer behind them. With 8 racers in 5th place,
                // players = 5, losingRacers = 2 and playerAhead = 3, so normal = 3/5 of the
                // OneStar value; last place gets 0. With three racers or fewer, players is not
                // positive and normal keeps whatever the new EventResult started with.
                int players = rc.racers.Count;
                int losingRacers = racer.PositionInRace;

                players -= 3; // Removing winning racers
                losingRacers -= 3; // Removing winning racers
                Debug.Log("Losing racers: " + players);

                if (players > 0)
                {
                    float possibleRewardMax = rc.currentEvent.victory.GetTier(EventResultType.OneStar).value;
                    float rewardPerPlayer = possibleRewardMax / players;

                    int playerAhead = players - losingRacers;
                    rc.currentResult.normal = playerAhead * rewardPerPlayer;
                }

             }

		}

	}

	public override void UpdateEvent () {
        RaceController raceController = RaceController.Instance;
		if (!raceController) {
			Debug.LogError("Invalid Race Controller Instance!");
			return;
		}

		GameSettings settings = ServiceManager.Instance.settings;

		if (!settings) {
			Debug.LogError("Invalid Settings Instance!");
			return;
		}

        var player = raceController.Player;

        // Positions follow the list order after Utility.Sort, with 1 for the first element.
        Utility.Sort(raceController.racers, raceController.Player);
        for (int i = 0; i < raceController.racers.Count; i++)
        {
            raceController.racers[i].PositionInRace = i + 1;
        }

        var distance = player.trackPointInfo.distance;
        var index = player.trackPointInfo.index;

        if (index != previousPlayerIndex) {
            if (index < previousPlayerIndex) {
                // Track Looped
                if (index == 0 && previousPlayerIndex  == Track.Instance.controlPoints.Length -1) {
                    // Crossing from the last control point to 0 restarts distance near zero, so
                    // moving the baseline back one track length keeps the gain positive: with
                    // trackLength 1000, baseline 995 and new distance 5, the baseline becomes -5
                    // and the gain is 10 m.
                    previousPlayerDistance -= Track.Instance.trackLength;
                }
            } else {

                // A forward jump of more than one control point, such as stepping backward over
                // the start from 0 to the last point, resets the baseline to the current distance
                // so that jump earns nothing.
                if(Mathf.Abs(previousPlayerIndex - index) > 1f) {
                    // Track loop going wrong way
                    previousPlayerDistance = distance;
                }
            }
            previousPlayerIndex = index;
        }



        // Get player position info.        
        var amount = Mathf.FloorToInt((distance - previousPlayerDistance)* settings.scorePerMeter);
        // Points are floored, and the baseline only advances when at least one point is paid, so
        // fractions carry over: with scorePerMeter 0.5, 1 m pays nothing and 2 m pays 1. Moving
        // backward pays nothing, and the lost ground must be regained before scoring resumes.
        if(amount > 0) { 
            IncrementCurrentScore(amount,null);
            this.previousPlayerDistance = distance;
        }
    }

    public override void UpdatedFinishedEvent () {

        RaceController raceController = RaceController.Instance;
        if (!raceController) {
            Debug.LogError("Invalid Race Controller Instance!");
            return;
        }

        GameSettings settings = ServiceManager.Instance.settings;

        if (!settings) {
            Debug.LogError("Invalid Settings Instance!");
            return;
        }

        // Figure out who isn't finished yet
        List<Racer> unfinishedRacers = new List<Racer>();
        // Finished racers keep the places they already had; only the rest are re-ranked behind
        // them.
        int finishedRacers = 0;
        foreach (Racer r in raceController.racers)
        {
            if (!r.FinishedRace)
            {
                unfinishedRacers.Add(r);
            }
            else
            {
                finishedRacers ++;
            }
        }

        // Sort from last 
        if(unfinishedRacers.Count > 0)
        {
            // Sorted relative to the first unfinished racer, as UpdateEvent sorts relative to the
            // player.
            Utility.Sort(unfinishedRacers, AMExtensions.GetFirst(unfinishedRacers));
            for (int i = 0; i < unfinishedRacers.Count; i++) {
                // Unfinished racers are placed after the finished count: with 2 finished and 3
                // still running, they get places 3, 4 and 5.
                unfinishedRacers[i].PositionInRace = i + 1 + finishedRacers;
            }
        }
    }

    public override string iconSprite {
        get {
            return "UI_TourIcon_ClassicRace";
        }
    }

}
