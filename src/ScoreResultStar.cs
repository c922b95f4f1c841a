/*
 * A star marker on a score slider. Init moves it horizontally to result.value's fraction between
 * two corners of the slider background. Collect hides the uncollected icon and also marks the
 * linked summary star.
 */
using UnityEngine;

public class ScoreResultStar : MonoBehaviour
{
	public UISprite icon;
	public UISlider slider;
	public EventSummaryStar target;

	public bool collected
	{
		get; 
		private set;
	}

	void Start()
	{

	}

	void Update()
	{

	}

	public void SetCollected(bool value)
	{
		icon.gameObject.SetActive(!value);
		collected = value;
	}

	public void Collect()
	{
		SetCollected(true);
		target.SetCollected(true);
	}

	public void Init(VictoryCondition.ResultTier result, bool collected)
	{
		var p = Vector3.Lerp(
			slider.backgroundWidget.worldCorners[0],
			slider.backgroundWidget.worldCorners[3],
			result.value
		);
		transform.position = new Vector3(p.x, transform.position.y, transform.position.z);

		SetCollected(collected);
	}
}
