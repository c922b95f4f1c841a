/*
 * Shows a star cost as text and shows or hides itself through a TweenToggle on the same
 * GameObject.
 */
using UnityEngine;

public class LeagueStarCost : MonoBehaviour
{
	public UILabel value;
	
	void Start()
	{
		
	}
	
	public void SetCost(int cost)
	{
		value.text = cost.ToString();
	}
	
	public void Show(bool show, bool immediate = false)
	{
		if(show)
		{
			GetComponent<TweenToggle>().Show(immediate);
		}
		else
		{
			GetComponent<TweenToggle>().Hide(immediate);
		}
	}
}
