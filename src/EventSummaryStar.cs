/*
 * Shows the star icon's GameObject only while the star counts as collected.
 */
using UnityEngine;

public class EventSummaryStar : MonoBehaviour
{
	public UISprite starIcon;

	public void SetCollected(bool collected)
	{
		starIcon.gameObject.SetActive(collected);
	}

	void Start()
	{

	}

	void Update()
	{

	}
}
