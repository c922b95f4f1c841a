/*
 * Shows the player's current lap out of the event's lap total. Show reads the total from the
 * running event and resets the current-lap label to 1. Lap-complete events then update the current
 * lap, clamped to that total, but only redraw the label for the player's racer. Race end hides the
 * counter through the same TweenToggle path as Hide.
 */
using UnityEngine;

public class LapCountHUD: BaseHUD
{
    public UILabel lapCurrent;
    public UILabel lapCount;
    private TweenToggle toggle;        
    private int maxLaps = 1;
    private int currentLap = 1;
    private void OnEnable()
    {
        Racer.OnLapComplete += OnLapComplete;
        RaceController.OnRaceEnd += OnRaceEnd;   
    }
    private void OnDisable()
    {
        Racer.OnLapComplete -= OnLapComplete;
        RaceController.OnRaceEnd -= OnRaceEnd;
    }
    public override void Show()
    {
        //display lap counter        
        toggle = GetComponent<TweenToggle>();

        if (toggle == null)
        {
            Debug.LogError("Null Toggle");
        }
        toggle.Show(false);

        maxLaps = RaceController.Instance.currentEvent.LapCount;
        lapCurrent.text = "1";
        lapCount.text = maxLaps.ToString();
    }
    public override void Hide()
    {
        //hide lap counter        
        toggle = GetComponent<TweenToggle>();

        if (toggle == null)
        {
            Debug.LogError("Null Toggle");
        }
        toggle.Hide(false);
    }
    private void OnLapComplete(Racer racer, int nextLap)
    {            
        currentLap = nextLap;

        // Clamping keeps the label at the total when the reported lap runs past it; e.g. with 3
        // laps, a nextLap of 4 still shows 3.
        if (currentLap > maxLaps)
        {
            currentLap = maxLaps;
        }
        if (racer.isPlayer)
        {
            UpdateLabel();
        }
    }
    private void UpdateLabel()
    {
        // A zero or negative lap blanks the label instead of showing a number.
        if (currentLap > 0)
        {
            lapCurrent.text = currentLap.ToString();
        }
        else
        {
            lapCurrent.text = string.Empty;
        }
    }
    private void OnRaceEnd(RaceController raceController)
    {
        Hide();
    }
}
