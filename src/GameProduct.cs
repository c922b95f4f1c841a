/*
 * Asset data for a purchasable game item: a title, a description, a cost and the key it unlocks.
 */
using UnityEngine;

public class GameProduct : ScriptableObject
{
	public string title;

	public string description;
	public int    cost;

    public string unlockKey;
}
