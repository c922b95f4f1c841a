/*
 * Shows or hides its object as the race controller changes state, but only for events whose type
 * is set in eventMask. It subscribes in Awake and unsubscribes in OnDestroy, not on enable or
 * disable, so it keeps listening while hidden. Start hides it at first.
 */
using UnityEngine;

/// <summary>
/// Shows or hides the gameobject based on the current Race State.
/// </summary>
public class RaceEventToggle : MonoBehaviour {

    public RaceControllerState showState;
    public RaceControllerState hideState;

    [EnumFlags]
    public RaceEventType eventMask = RaceEventType.ClassicRace;

    public void Awake () {
        RaceController.OnRaceStateChanged += OnRaceStateChanged;
    }

    public void Start () {
        gameObject.SetActive(false);
    }

    public void OnDestroy () {
        RaceController.OnRaceStateChanged -= OnRaceStateChanged;
    }

    void OnRaceStateChanged (RaceController raceController, RaceControllerState currentState) {
        Debug.Log("Race State Changed "+name);
        if (eventMask.HasFlag(raceController.currentEvent.EventType)) {
            if (currentState == showState) {
                Debug.Log("Showing "+name);
                gameObject.SetActive(true);
            }
            if (currentState == hideState) {
                Debug.Log("Hiding "+name);
                gameObject.SetActive(false);
            }
        }
    }
}
