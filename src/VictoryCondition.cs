/*
 * Asset listing result tiers, each with a threshold value, a result type, a coin count and thumb
 * text, plus two ways to look a tier up.
 */
using System.Collections.Generic;
using UnityEngine;

public class VictoryCondition : ScriptableObject
{
	[System.Serializable]
	public class ResultTier
	{
		public string thumbText;
		public float value;
		
		public EventResultType result;

		public int coins;
	}

	public List<ResultTier> resultTiers = new List<ResultTier>();

	public ResultTier GetTier(float value)
	{
		if (resultTiers.Count > 0)
		{
			// Scans from the end and returns the first tier whose threshold is at or below the
			// input, so the tiers must be in ascending order; e.g. thresholds 0, 0.5 and 0.8 with
			// an input of 0.6 give the 0.5 tier. An input below every threshold gives null.
			for (int i = resultTiers.Count - 1; i >= 0; i--)
			{
				if (value >= resultTiers[i].value)
				{
					return resultTiers[i];
				}
			}
		}

		return null;
	}

	public ResultTier GetTier(EventResultType eventResultType)
	{
		// Returns the first tier with that result type, or null if there is none.
		foreach ( ResultTier resultTier in resultTiers )
		{
			if ( resultTier.result == eventResultType )
			{
				return resultTier;
			}
		}

		return null;
	}
}
