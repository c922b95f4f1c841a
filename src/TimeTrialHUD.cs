/*
 * The HUD for a time-trial event. Each frame it shows the running lap time, along with the best
 * lap time and up to three goal stars rated on that best time against the event's thresholds.
 * OnEnable takes the race state, player and event from the race controller. Show and every lap
 * completion restart UpdateBestLapTime, which waits one frame before reading the best time.
 */
using System;
using System.Collections;
using UnityEngine;

public class TimeTrialHUD : BaseHUD
{
    public UILabel bestTimeField;
    public UILabel currentTimeField;    
    public UILabel goalTimeField;

    public UISprite goalStar1;
    public UISprite goalStar2;
    public UISprite goalStar3;


    private TweenToggle toggle;
    private RaceState raceState;
    private Racer player;
    private Track track;
    private TimeTrialEvent raceEvent;
    private RaceController raceController;

    private void OnEnable()
    {
        track = Track.Instance; 
        Racer.OnLapComplete += OnLapComplete;

        if (RaceController.Instance != null)
        {
            raceController = RaceController.Instance;
            player = RaceController.Instance.Player;
            raceEvent = raceController.currentEvent as TimeTrialEvent;
            raceState = raceController.raceState;
        }
    }

    private void OnDisable()
    {
        Racer.OnLapComplete -= OnLapComplete;

        // With the state cleared, Update skips the lap-time label until OnEnable sets the state
        // again.
        raceState = null;
    }

    public override void Show()
    {
        toggle = GetComponent<TweenToggle>();

        if (toggle == null)
        {
            Debug.LogError("Null Toggle");
        }        
        toggle.Show(false);


        StartCoroutine(UpdateBestLapTime());
    }
    public override void Hide()
    {
        toggle = GetComponent<TweenToggle>();

        if (toggle == null)
        {
            Debug.LogError("Null Toggle");
        }
        toggle.Hide(false);
    }

    private void Update()
    {
        if (raceState != null)
        {            
            SetLabelTime(currentTimeField, raceState.currentLapTime);
        }
    }

    private void OnLapComplete(Racer racer, int nextLap)
    {
        // Runs for every racer's lap, not only the player's.
        StartCoroutine(UpdateBestLapTime());
    }

    private IEnumerator UpdateBestLapTime()
    {
        yield return null; //hack to get around 1 frame input lag            

        // bestTime is the value rated for stars below; lower is better and each comparison is
        // strict, so a best lap equal to a threshold earns the next lower rating.
        var bestTime = raceState.bestLapTime;
        // A negative best time means none is recorded, so the label shows dashes and bestTime
        // becomes infinity, which meets no star threshold.
        if (raceState.bestLapTime < 0)
        {            
            bestTimeField.text = "-:--:--";
            bestTime = Mathf.Infinity;
        }
        else
        {
            SetLabelTime(bestTimeField, raceState.bestLapTime);
        }

        //update stars        
        if (bestTime < raceEvent.timeThreeStar)
        {
            goalStar1.enabled = true;
            goalStar2.enabled = true;
            goalStar3.enabled = true;            
        }
        else if (bestTime < raceEvent.timeTwoStar)
        {
            goalStar1.enabled = true;
            goalStar2.enabled = true;
            goalStar3.enabled = false;            
        }
        else if (bestTime < raceEvent.timeOneStar)
        {
            goalStar1.enabled = true;
            goalStar2.enabled = false;
            goalStar3.enabled = false;            
        }
        else
        {
            goalStar1.enabled = false;
            goalStar2.enabled = false;
            goalStar3.enabled = false;            
        }
    }

    private void SetLabelTime(UILabel label, float time)
    {
        // e.g. 83.456 s gives 1:23:45: minutes, two-digit seconds and two-digit hundredths, with
        // the hundredths truncated from the milliseconds.
        var t = System.TimeSpan.FromSeconds(time);
        var min = t.Minutes;
        var sec = t.Seconds;
        var hundredths = t.Milliseconds / 10;

        if (hundredths >= 100)
        {
            sec++;
            hundredths = 0;
        }

        label.text = string.Format("{0}:{1:00}:{2:00}", min, sec, hundredths);
    }
}
