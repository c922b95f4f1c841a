/*
 * Asset for a one-shot race boost. Init subscribes to race state changes; when the new state
 * equals executionState, the boost unsubscribes and applies a new Ability built from abilityConfig
 * to the player.
 */
using UnityEngine;

public class RaceBoost : ScriptableObject
{
   	public string title;

	public PricingTier price;

	public bool earnWithVideo = false;

	public AbilityConfig abilityConfig;

	public RaceControllerState executionState;

	public void Init()
	{
		RaceController.OnRaceStateChanged += OnRaceStateChanged;
	}

	public void DetachEvents()
	{
		RaceController.OnRaceStateChanged -= OnRaceStateChanged;
	}

	void OnRaceStateChanged(RaceController rc, RaceControllerState state)
	{
		if (state == executionState)
		{
			// Unsubscribing before applying the ability means each Init yields at most one
			// application.
			DetachEvents();
			Debug.Log("EXECUTING RACE BOOST " + title + " ABILITY!");
			var ability = new Ability(abilityConfig);
			ability.ApplyEffect(rc.Player);
		}
	}
}
