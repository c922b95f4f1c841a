/*
 * Shows the pause button panel once a race finishes loading and hides it when the race ends, both
 * through the TweenToggle found in the children. PauseRace forwards a press to the race
 * controller. The subscriptions made in Awake are removed in OnDestroy.
 */
using UnityEngine;

public class PauseHUD : MonoBehaviour
{
    private TweenToggle toggle;

    private void Awake()
    {
        RaceController.OnRaceLoadComplete += OnRaceLoadComplete;
        RaceController.OnRaceEnd += OnRaceEnd;

        toggle = GetComponentInChildren<TweenToggle>();
    }

    private void OnDestroy()
    {
        RaceController.OnRaceLoadComplete -= OnRaceLoadComplete;
        RaceController.OnRaceEnd -= OnRaceEnd;
    }

    public void PauseRace()
    {
        RaceController.Instance.PauseRace();
    }

    private void OnRaceLoadComplete(RaceController raceController)
    {
        toggle.Show(false);
    }
    private void OnRaceEnd(RaceController raceController)
    {
        toggle.Hide(false);
    }
    
}
