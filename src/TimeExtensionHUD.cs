/*
 * The HUD for a time-extension event. It shows the time left, the player's distance, and up to
 * three goal stars awarded by the current event's distance thresholds. OnEnable picks up the race
 * state, player, event and track, and subscribes to gate-passed events, which replay a scale tween
 * on the time label. Update redraws everything each frame until the player finishes or the state
 * is cleared on disable.
 */
using System.Collections;
using UnityEngine;

public class TimeExtensionHUD : BaseHUD
{

    public UILabel timeLeftDisplay;
    public UILabel distanceDisplay;
    public UILabel goalDisplay;

    public UISprite goalStar1;
    public UISprite goalStar2;
    public UISprite goalStar3;

    public Color limitedTimeColor;
    public TweenScale timeLeftTween;

    private TweenToggle toggle;
    /// <summary>
    /// Taken from RaceState.current on enable and set to null on disable; Update does nothing while
    /// it is null.
    /// </summary>
    private RaceState raceState;
    private Racer player;
    private Track track;
    private RaceController raceController;
    private TimeExtensionEvent raceEvent;

    void OnEnable()
    {
        raceState = RaceState.current;
        if (RaceController.Instance != null)
        {
            raceController = RaceController.Instance;
            player = RaceController.Instance.Player;
            raceEvent = raceController.currentEvent as TimeExtensionEvent;
        }

        track = Track.Instance;

        TimeGate.OnGatePassed += OnGatePassed;
    }

    private void OnDisable()
    {
        raceState = null;

        TimeGate.OnGatePassed -= OnGatePassed;
    }

    private void OnGatePassed(bool gatePassed)
    {
        if (gatePassed)
        {
            //animate time
            timeLeftTween.ResetToBeginning();
            timeLeftTween.PlayForward();
        }
    }

    public override void Show()
    {
        toggle = GetComponent<TweenToggle>();

        if (toggle == null)
        {
            Debug.LogError("Null Toggle");
        }
        toggle.Show(false);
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

    void Update()
    {
        if (player.FinishedRace == false &&  raceState != null)
        {
            // Minutes, seconds and hundredths come from the TimeSpan parts; e.g. 65.437 s gives 1,
            // 5 and 43.
            var t = System.TimeSpan.FromSeconds(raceState.timeLeft);
            var min = t.Minutes;
            var sec = t.Seconds;
            var hundredths = t.Milliseconds / 10;

            if (hundredths >= 100)
            {
                sec++;
                hundredths = 0;
            }


            // Thresholds are checked from three stars down and the comparisons are strict, so a
            // distance equal to a threshold earns the lower rating.
            if (player.RaceDistance > raceEvent.distanceThreeStar)
            {
                Debug.Log("Three Star");
                goalStar1.enabled = true;
                goalStar2.enabled = true;
                goalStar3.enabled = true;

            }
            else if (player.RaceDistance > raceEvent.distanceTwoStar)
            {
                Debug.Log("Two Star");
                goalStar1.enabled = true;
                goalStar2.enabled = true;
                goalStar3.enabled = false;
            }
            else if (player.RaceDistance > raceEvent.distanceOneStar)
            {
                Debug.Log("One Star");
                goalStar1.enabled = true;
                goalStar2.enabled = false;
                goalStar3.enabled = false;
            }
            else
            {
                Debug.Log("No Star - 1=" + raceEvent.distanceOneStar + " 2=" + raceEvent.distanceTwoStar + "3=" + raceEvent.distanceThreeStar);
                goalStar1.enabled = false;
                goalStar2.enabled = false;
                goalStar3.enabled = false;
            }


            // The time turns limitedTimeColor at 5 seconds or less.
            var labelColor = (min == 0 && sec <= 5) ? limitedTimeColor : Color.white;
            var encodedColor = "[" + NGUIText.EncodeColor(labelColor) + "]";
            // e.g. 65.437 s left shows 1:05:43 in white; the minute part is not padded.
            timeLeftDisplay.text = encodedColor + string.Format("{0}:{1:00}:{2:00}", min, sec, hundredths);
            // The n0 format adds group separators and no decimals, e.g. 12345.6 shows as 12,346 in
            // an English culture.
            distanceDisplay.text = string.Format("{0:n0}[sup]m[/sup]", player.RaceDistance);
        }
    }

    /// <summary>
    /// Writes minutes and seconds only, one frame after the coroutine starts.
    /// </summary>
    private IEnumerator UpdateLabels()
    {
       
        yield return null;
            
        var t = System.TimeSpan.FromSeconds(RaceState.current.timeLeft);

        timeLeftDisplay.text = string.Format("{0}:{1:00}", t.Minutes, t.Seconds);
    }
}
