/*
 * Feeds the throttle and steering axes to the player's racer once the race has started. It stays
 * disabled until the start event, then attaches to the current player or the next one spawned.
 * Each frame it writes both axes and turns off the racer's AutoDrive.
 */
using UnityEngine;

public class DefaultControls : BaseControls 
{
	public string throttleAxis = "Vertical";
	public string steeringAxis = "Horizontal";
	public string turboButton = "Fire";

	public Racer player;
	
	void Awake()
	{
		// Starting disabled means no input is read before the race begins. OnRaceStart enables the
		// component, which runs OnEnable.
		this.enabled = false;
		RaceController.OnRaceStart += OnRaceStart;
	}
	
	void OnDestroy()
	{
		RaceController.OnRaceStart -= OnRaceStart;
	}
	
	void OnRaceStart (RaceController raceController)
	{
		this.enabled = true;
	}
	
	void OnEnable()
	{
		RaceController.OnPlayerSpawned += OnPlayerSpawned;
		RaceController.OnPlayerDestroyed += OnPlayerDestroyed;
		
		// Catches a player that was spawned before this script became enabled, or that it detached
		// from when it was disabled.
		if(RaceController.Instance.Player)
		{
			OnPlayerSpawned(RaceController.Instance.Player);
		}
	}
	
	void OnDisable()
	{
		RaceController.OnPlayerSpawned -= OnPlayerSpawned;
		RaceController.OnPlayerDestroyed -= OnPlayerDestroyed;
	
		if(player)
		{
			player.controlInputs.Remove(this);
		}
	}

	void OnPlayerSpawned(Racer racer)
	{
		player = racer;
		player.controlInputs.Add(this);
	}
	
	void OnPlayerDestroyed(Racer racer)
	{
		player.controlInputs.Remove(this);
		player = null;
	}

	void LateUpdate ()
	{
		if(player)
		{
			player.AutoDrive = false;

			inputThrust = Input.GetAxis(throttleAxis);
			inputSteer = Input.GetAxis(steeringAxis);
		}
	}
}
