/*
 * Animates a result bar that fills toward the player's normalised score and collects star markers
 * as it passes each tier. SetData resets the bar, places the three stars from the VictoryCondition
 * tiers and marks those already earned. Setting running starts the fill: Update sees it differ
 * from _running and records the start time. Complete jumps the fill to its end.
 */
using UnityEngine;

public class ScoreResultBar : MonoBehaviour
{
    public UISlider slider;
    public UILabel thumbText;
    public AnimationCurve progression;
	
	private EventSummaryUIController controller;
	
	public ScoreResultStar oneStar;
	public ScoreResultStar twoStars;
	public ScoreResultStar threeStars;
	
	private VictoryCondition activeVictory;
	private EventResult activeResult;
	private EventResultType previousResult;
	
	private float startTime;
	public float time;
	
	public bool running;
	private bool _running;
	
	void Awake()
	{
		controller = NGUITools.FindInParents<EventSummaryUIController>(gameObject);
		
		slider.value = 0;
		thumbText.text = null;
	}
	
	void Start()
	{
	}
	
	public void SetData(VictoryCondition victory, EventResult result, EventResultType prevResult)
	{
		_running = false;
		running = false;
		
		slider.value = 0;
		thumbText.text = null;
		
		activeVictory = victory;
		activeResult = result;
		previousResult = prevResult; 
		
		var oneStarTier = victory.GetTier(EventResultType.OneStar);
		var twoStarsTier = victory.GetTier(EventResultType.TwoStar);
		var threeStarsTier = victory.GetTier(EventResultType.ThreeStar);
		oneStar.Init(oneStarTier, previousResult >= EventResultType.OneStar);
		twoStars.Init(twoStarsTier, previousResult >= EventResultType.TwoStar);
		threeStars.Init(threeStarsTier, previousResult >= EventResultType.ThreeStar);
	}
	
	bool isStarCollected(EventResultType result)
	{
		switch(result)
		{
		    case EventResultType.None:
		        return true;
		    case EventResultType.OneStar:
			    return oneStar.collected;
			case EventResultType.TwoStar:
			    return twoStars.collected;
			case EventResultType.ThreeStar:
			    return threeStars.collected;
		}
		
		return false;
	}
	
	void Collect(EventResultType result)
	{
		switch(result)
		{
		    case EventResultType.None:
		        return;
		    case EventResultType.OneStar:
			    oneStar.Collect();
			    break;
			case EventResultType.TwoStar:
			    twoStars.Collect();
			    break;
			case EventResultType.ThreeStar:
			    threeStars.Collect();
			    break;
		}
	}
	
	void Update()
	{
		if(_running != running)
		{
			_running = running;
			
			startTime = Time.time;
		}
		
		if(running)
		{
			// A zero score has nothing to fill, so the run stops at once.
			if(activeResult.normal == 0)
			{
				running = false;
				_running = false;
				
				return;
			}
			
			// Duration scales with the score: with time 2 and normal 0.5 the fill takes 1 second.
			// The curve output is multiplied by normal, so p ends at normal when the curve ends at
			// 1.
			var t = (Time.time - startTime) / (time * activeResult.normal);
			
			var p = progression.Evaluate(t) * activeResult.normal;
			var tier = activeVictory.GetTier(p);
			
			thumbText.text = tier.thumbText;
			// Walks down from the tier reached, so reaching TwoStar also collects a OneStar that
			// was skipped over.
			for(var r = tier.result; r > EventResultType.None; r--)
			{
				if(!isStarCollected(r))
				{
				    Collect(r);
				}
			}
			
			slider.value = p;

            if(t >= 1f)
            {
				_running = false;
				
				running = false;
            }
		}
	}
	
	public void Complete()
	{
		if(_running)
		{
			// Backdates startTime so the next Update computes t of at least 1, draws the final
			// value and stops.
			startTime = Time.time - (time * activeResult.normal);
		}
	}
}
