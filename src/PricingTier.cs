/*
 * Asset wrapping one price value; a value of 0 counts as free.
 */
using UnityEngine;

public class PricingTier : ScriptableObject
{
	public int value;

	public bool isFree
	{
		get{return value == 0;}
	}
}
