/*
 * Shows the end-of-event results. On open it reads the finished event's result from PlayState and
 * applies it to the profile against the previously stored result. It then picks lose, three-star
 * or win music and builds one score row per racer. After a short delay the coin ticker runs until
 * it stops or the player skips, and then the continue and replay buttons appear. With enableTest
 * set, opening does nothing and Start runs only the animation.
 */
using UnityEngine;
using System.Collections;

public class EventSummaryUIController : MonoBehaviour {
	public bool enableTest;
	public VictoryCondition testVictory;
	public int testCoins;
	public EventResultType testPreviousResult;
	public ValueTicker coinTicker;
	public TweenToggle continueButtonTween;
	public TweenToggle replayButtonTween;
	public UIGrid resultGrid;
	public UIClassicRacerScoreEntry resultEntryPrefab;
	public Color playerTextColor = Color.white;

	bool skipped;
	bool updateResultGrid = true;

	static string[] AINames = new string[] {"Avery", "Blake", "Casey", "Devon", "Emery", "Finley", "Harper", "Jordan"};

	void Awake() {
	}

	void OnPressAction() {
		Skip();
	}

	public void Skip() {
		skipped = true;
	}

	void OnMenuOpen() {
		if (enableTest) {
			return;
		}

		// A missing stored result counts as None, so a first attempt still gives Apply a previous
		// value.
		var previousResult = ProfileManager.GetEventResult(PlayState.current.activeLeague, PlayState.current.activeEvent) ?? EventResultType.None;
		var tier = PlayState.current.activeEventResult.tier;
		coinTicker.SetData(tier.coins, 0, false);
		ProfileManager.Apply(PlayState.current.activeEventResult, previousResult);

		if (tier.result == EventResultType.None) {
			AudioManager.Instance.LoadRaceOverLoseMusic();
		} else if (tier.result == EventResultType.ThreeStar) {
			AudioManager.Instance.LoadRaceOverSuperwinMusic();
		} else {
			AudioManager.Instance.LoadRaceOverWinMusic();
		}

		var race = RaceController.Instance;
		if (race == null) {
			Debug.LogError("NULL RACE CONTROLLER!!!");
			return;
		}

		foreach (Racer racer in race.racers) {
			var entry = Instantiate(resultEntryPrefab) as UIClassicRacerScoreEntry;
			entry.transform.parent = resultGrid.transform;
			entry.transform.localScale = Vector3.one;
			// Rows are placed by race position, one unit per place, before the grid repositions
			// them.
			entry.transform.localPosition = new Vector3(0f, 1f * racer.PositionInRace, 0f);

			var data = new DataClassRacerScoreEntry();
			data.racer = racer;
			// AI names are looked up by the racer's index in the list, so only indexes zero to
			// seven have a name.
			data.name = racer.isPlayer ? "Player" : AINames[race.racers.IndexOf(racer)];
			StartCoroutine(data.Update(entry.gameObject, entry.timeLabel, entry.positionLabel));
			entry.SetData(data);

			if (racer.isPlayer) {
				entry.nameLabel.color = playerTextColor;
				entry.positionLabel.color = playerTextColor;
				entry.timeLabel.color = playerTextColor;
			}
		}

		resultGrid.animateSmoothly = true;
		resultGrid.sorting = UIGrid.Sorting.Alphabetic;
		resultGrid.Reposition();
		StartCoroutine(Animate());
	}

	IEnumerator UpdateGrid() {
		resultGrid.Reposition();
		while (updateResultGrid) {
			yield return new WaitForSeconds(1f);
		}
	}

	void OnMenuClose() {
		continueButtonTween.Hide(true);
		replayButtonTween.Hide(true);
	}

	public void OnClick_Restart() {
		GlobalUI.Back(true);
		AnalyticsController.Instance.ReplayEvent(PlayState.current.activeLeague, PlayState.current.activeEvent);
		TitleUI.LoadEvent();
	}

	/// <summary>
	/// The work waits for the fade-out. Returning via the event happens only while a race
	/// controller still exists.
	/// </summary>
	public void OnClick_Exit() {
		GlobalUI.FadeOut(() => {
			GlobalUI.Back(true);
			AnalyticsController.Instance.LeaveEvent(PlayState.current.activeLeague, PlayState.current.activeEvent);
			RaceController target = RaceController.Instance;
			if (target) {
				TitleUI.ReturnViaEvent(PlayState.current.activeEventResult);
			}
		});
	}

	/// <summary>
	/// skipped is cleared only after the 0.6 second delay, so a press before then does not skip.
	/// Complete runs whether the ticker stopped by itself or was skipped.
	/// </summary>
	IEnumerator Animate() {
		yield return new WaitForSeconds(0.6f);

		skipped = false;
		coinTicker.running = true;
		while (coinTicker.running && !skipped) {
			yield return null;
		}
		coinTicker.Complete();

		continueButtonTween.Show(false);
		replayButtonTween.Show(false);
	}

	void Start() {
		if (enableTest) {
			StartCoroutine(Animate());
		}
	}

	void Update() {
	}
}
