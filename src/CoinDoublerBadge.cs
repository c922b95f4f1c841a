/*
 * Pulses the badge's scale while attract is set: Update starts a forward tween whenever the
 * TweenScale is idle, and OnTweenComplete alternates forward and reverse plays using tweenIn.
 */
using UnityEngine;

public class CoinDoublerBadge : MonoBehaviour
{
	private bool tweenIn;
	
	private TweenScale tweenScale; 
	
	public bool attract;
	
	void Awake()
	{
		tweenScale = GetComponent<TweenScale>();
	}
	
	public void OnTweenComplete()
	{
		if(tweenIn)
		{
			tweenIn = false;
			tweenScale.PlayReverse();
		}
		else if(attract)
		{
			tweenIn = true;
			tweenScale.PlayForward();
		}
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(attract && !tweenScale.enabled)
		{
			tweenIn = true;
			tweenScale.PlayForward();
		}
	}
}
