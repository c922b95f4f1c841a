/*
 * Holds two integer segment counts that Unity can serialize.
 */
using UnityEngine;

[System.Serializable]
public class DetailLevel
{
	public int xSegments;
	public int ySegments;

	public DetailLevel()
	{
	}
}
