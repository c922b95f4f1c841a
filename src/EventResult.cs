/*
 * Outcome of one league event. Its result and tier are looked up among the event's victory tiers
 * using the normal score.
 */
using UnityEngine;

public class EventResult
{
    public AbstractEvent leagueEvent;
    public League league;

    public bool wasQuit;

    public int score;

    public float normal;

    public EventResultType result
    {
        // A quit overrides the score-based tier.
        get { return wasQuit ? EventResultType.Quit : leagueEvent.victory.GetTier(normal).result; }
    }

	public VictoryCondition.ResultTier tier
	{
		get { return leagueEvent.victory.GetTier(normal); }
	}
}
