/*
 * Shows the race's event details before the start and hides them when the countdown begins.
 * OnEnable subscribes to race state changes and fills the labels from the current event: classic
 * races use fixed language keys, time-extension events show star distances in metres, and
 * time-trial events show formatted star times. The state handler then shows the panel at PreStart
 * and hides it at Countdown through the TweenToggle.
 */
using UnityEngine;

/// <summary>
/// A UI that displays race info before and hides once the race has started.
/// </summary>
public class EventDetailsHUD : BaseHUD
{
	private TweenToggle toggle;

	public UILabel eventTypeLabel;
	public UILabel eventDescLabel;
	public UILabel oneStartLabel;
	public UILabel twoStartLabel;
	public UILabel threeStartLabel;
	public UILabel trackNameLabel;

	private void OnEnable()
	{
		RaceController.OnRaceStateChanged += OnRaceStateChanged;

		Debug.Log(RaceController.Instance);
		Debug.Log(RaceController.Instance.currentEvent);
		AbstractEvent e = RaceController.Instance.currentEvent;
		// An event type other than these three leaves the type, description and star labels
		// unchanged, but the track name is still set below.
		switch(e.EventType)
		{
			case RaceEventType.ClassicRace:
				eventTypeLabel.text = LanguageKeys.EventTypeClassic;
				eventDescLabel.text = LanguageKeys.EventDescClassic;
				oneStartLabel.text = LanguageKeys.EventOneStarClassic;
				twoStartLabel.text = LanguageKeys.EventTwoStarClassic;
				threeStartLabel.text = LanguageKeys.EventThreeStarClassic;
				break;
				
			case RaceEventType.TimeExtension:
				TimeExtensionEvent timeExtension = e.GetAsType<TimeExtensionEvent>();
				
				eventTypeLabel.text = LanguageKeys.EventTypeTimeExtension;
				eventDescLabel.text = LanguageKeys.EventDescTimeExtension;
				// The n0 format adds group separators and drops decimals, so a distance of 1500
				// shows as "1,500" in an English culture, with the unit wrapped in sub tags.
				oneStartLabel.text = string.Format("{0:n0}[sub]m[/sub]", timeExtension.distanceOneStar);
				twoStartLabel.text = string.Format("{0:n0}[sub]m[/sub]", timeExtension.distanceTwoStar);
				threeStartLabel.text = string.Format("{0:n0}[sub]m[/sub]", timeExtension.distanceThreeStar);
				break;
				
			case RaceEventType.TimeTrial:
				TimeTrialEvent timeTrial = e.GetAsType<TimeTrialEvent>();
				
				eventTypeLabel.text = LanguageKeys.EventTypeTimeTrial;
				eventDescLabel.text = LanguageKeys.EventDescTimeTrial;
				oneStartLabel.text = Utility.FormatTimeString(timeTrial.timeOneStar);
				twoStartLabel.text = Utility.FormatTimeString(timeTrial.timeTwoStar);
				threeStartLabel.text = Utility.FormatTimeString(timeTrial.timeThreeStar);
				break;
		}

		trackNameLabel.text = RaceController.Instance.trackName;
	}

	private void OnDisable()
	{
		// Removing the handler here pairs with the subscription in OnEnable, so repeated enable
		// and disable cycles don't stack handlers.
		RaceController.OnRaceStateChanged -= OnRaceStateChanged;
	}

	private void OnRaceStateChanged(RaceController raceController, RaceControllerState currentState)
	{
		if(currentState == RaceControllerState.PreStart)
		{
			Show();
		}
		else if(currentState == RaceControllerState.Countdown)
		{
			Hide();
		}
	}

	public override void Show()
	{
		// No other member assigns the toggle, so it is looked up on each call; the null check only
		// logs, and a missing TweenToggle still throws on the next line.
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

    private void OnRaceEnd(RaceController raceController)
    {
        Hide();
    }
}
