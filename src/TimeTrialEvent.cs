/*
 * Runs a lap-timed event for a set number of laps. It counts a lap when a racer passes checkpoint
 * 0 and times the current lap. It keeps the best lap time, copies that lap's history to spawn a
 * ghost, and finishes the racer after the last lap. StartEvent subscribes the handlers and
 * FinishEvent removes them, and the star rating compares the best lap with three thresholds.
 */
using UnityEngine;

public class TimeTrialEvent : AbstractEvent  
{
	public int laps = 3;
	public float timeOneStar = 60f;
	public float timeTwoStar = 50f;
	public float timeThreeStar = 40f;

	static string timeLeft = "TIME_LEFT";

	public override int LapCount
	{
		get
		{
			return laps;
		}
	}

	public override void StartEvent ()
	{
		SubscribeEvents();

		RaceState.current.currentLapTime = 0;

		RaceController.Instance.Player.RecordHistory = true;
	}
	
	public override void UpdateEvent()
	{
		// Timing only runs once the first lap has started.
		if(RaceController.Instance.Player.CurrentLap > 0)
			RaceState.current.currentLapTime = Time.time - RaceState.current.lapStartTime;
	}

	public override void UpdatedFinishedEvent ()
	{
	}

	public override void FinishEvent ()
	{
		UnsubscribeEvents();
	}
	
	public override RaceEventType EventType
	{
		get { return RaceEventType.TimeTrial; }
	}
	
	public override float GetResultNormal ()
	{
		var state = RaceController.Instance.raceState;
		
		// Thresholds are checked fastest first: with the defaults, a best lap of 45 is under 50
		// but not under 40, which gives .66.
		if(state.bestLapTime < timeThreeStar)
		{
			return 1f;
		}
		else if(state.bestLapTime < timeTwoStar)
		{
			return .66f;
		}
		else if(state.bestLapTime < timeOneStar)
		{
			return .33f;
		}
		else 
		{
			return 0f;
		}
	}

	public override int GetCurrentScore()
	{
		return RaceState.current.score;
	}

	public override void SetCurrentScore(int score)
	{
		RaceState.current.score = score;
		RaiseOnScoreChanged(RaceState.current.score, null);
	}

	public override void IncrementCurrentScore(int scoreIncrease, string description)
	{
		RaceState.current.score += scoreIncrease;
		RaiseOnScoreChanged(RaceState.current.score, null);
	}

	protected override void SubscribeEvents()
	{
		RaceController.OnRaceStart += OnRaceStart;
		Racer.OnCheckPoint += OnRacerCheckPoint;
		Racer.OnFinishedRace += OnRacerFinished;
		Racer.OnLapComplete += OnRacerLapComplete;
	}

	protected override void UnsubscribeEvents()
	{
		RaceController.OnRaceStart -= OnRaceStart;
		Racer.OnCheckPoint -= OnRacerCheckPoint;
		Racer.OnFinishedRace -= OnRacerFinished;
		Racer.OnLapComplete -= OnRacerLapComplete;
	}
	
	public override float GetRaceProgress(Racer racer)
	{
		// Progress counts completed laps plus the fraction of the current one: lap 1 at half
		// distance over 3 laps gives (1 + 0.5) / 3 = 0.5.
		float d = racer.trackPointInfo.distance / Track.Instance.trackLength;
		return (racer.CurrentLap + d) / laps;
	}

	void OnRaceStart(RaceController rc)
	{
		if(rc == null)
		{
			Debug.LogError("Null Race Controller");
			return;
		}
		
		var state = RaceState.current;
		if(state == null)
		{
			Debug.LogError("Null Race State");
			return;
		}
		
		state.currentLapTime = 0;
		state.lapStartTime = Time.time;
		// -1 marks that no lap has been timed yet.
		state.bestLapTime = -1;
	}
	
	void OnRacerCheckPoint(Racer racer, CheckPoint checkPoint)
	{
		//Add Lap on Check Point 0 
		if(checkPoint.id == 0)
		{
			racer.CurrentLap++;
		}
	}
	
	void OnRacerLapComplete(Racer racer, int nextLap)
	{
		var state = RaceState.current;
		
		if(state == null)
		{
			Debug.LogError("Null State");
			return;
		}
	
		// The crossing that begins lap 1 is not a completed lap, so it is not timed.
		if(nextLap != 1)
		{
			float time = state.currentLapTime;
			// A faster lap, or the first timed one, becomes the best, and its recorded history is
			// copied and replayed as a ghost.
			if(time < state.bestLapTime || state.bestLapTime < 0)
			{
				state.bestLapTime = time;
				racer.historyBest = racer.historyCurrent.GetStaticCopy();
				RaceController.Instance.SpawnGhost(racer.historyBest, racer.config);
			}
			
			state.lapStartTime = Time.time;
			state.currentLapTime = 0;
		}
		
		// Passing the line after the last lap, for example nextLap 4 with 3 laps, ends the race
		// for that racer.
		if(nextLap > laps)
		{
			racer.FinishedRace = true;
		}
	}

	void OnRacerFinished(Racer racer)
	{
		var rc = RaceController.Instance;

		if(racer.isPlayer)
		{
			// Only the player's finish produces an event result.
			rc.currentResult = new EventResult();
			rc.currentResult.leagueEvent = PlayState.current.activeEvent;
			rc.currentResult.league = PlayState.current.activeLeague;
			rc.currentResult.score = rc.currentEvent.GetCurrentScore();
			rc.currentResult.normal = GetResultNormal();
			rc.currentResult.wasQuit = false;
		}
	}

	public override string iconSprite 
	{
		get
		{
			return "UI_TourIcon_TimeTrial";
		}
	}
}
