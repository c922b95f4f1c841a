/*
 * Shows the current event's score as a ticker that eases toward the latest value. Race start shows
 * the panel and subscribes to the event's score changes, and race end unsubscribes and hides it.
 * Update smooths the displayed value with SmoothDamp, reaching the target in roughly
 * scoreTickerTime seconds, and shows the floor of the result.
 */
using UnityEngine;

public class ScoreHUD : MonoBehaviour 
{
	
    public UILabel label;
    
    private TweenToggle toggle;
    private bool hideInProgress = false;
    private bool cancelHide = false;

    private float currentScore;
    private float targetScore;

    public float scoreTickerTime = 1f;
    private float scoreVelocity;

	private void Awake()
    {
        toggle = GetComponent<TweenToggle>();
        RaceController.OnRaceStart += OnRaceStart;
        RaceController.OnRaceEnd += OnRaceEnd;
        currentScore = 0;
    }

    private void OnDestroy()
    {
        RaceController.OnRaceStart -= OnRaceStart; 
        RaceController.OnRaceEnd -= OnRaceEnd;
    }

    private void OnRaceStart(RaceController raceController)
    {        
        toggle.Show(false);
        raceController.currentEvent.OnScoreChanged += OnScoreChanged;
    }
    private void OnRaceEnd(RaceController raceController)
    {                
        raceController.currentEvent.OnScoreChanged -= OnScoreChanged;
        toggle.Hide(false);
    }

    /// <summary>
    /// Only the target changes here; the description is not shown.
    /// </summary>
    private void OnScoreChanged(int score, string descrption)
    {
        targetScore = score;
    }
	
	private void Update()
    {
        currentScore = Mathf.SmoothDamp(currentScore, targetScore, ref scoreVelocity, scoreTickerTime);
        label.text = Mathf.FloorToInt(currentScore).ToString();
	}
}
