/*
 * Asset describing a reward: an id, a soft-currency amount, a boost flag and an unlock key.
 */
using UnityEngine;

public class Reward : ScriptableObject
{
    public string rewardId;
	public int    softCurrency;
	public bool   boost;
	public string unlockKey;
}
