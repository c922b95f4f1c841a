/*
 * Base class for player input sources. Each stays inactive until the race starts, registers with
 * the player Racer while enabled, and deregisters on disable or when the player is destroyed.
 * Subclasses fill inputSteer and inputThrust in UpdateInput, and Update clamps both values.
 */
using UnityEngine;

public abstract class PlayerControls : BaseControls
{
	protected Racer player;

	protected virtual void OnAwake()
	{
	}
	
	private void Awake()
	{
		// Disabled at wake so no input is read before the race starts; OnRaceStart activates and
		// re-enables it.
		gameObject.SetActive(false);
		enabled = false;

		RaceController.OnRaceStart += OnRaceStart;

		OnAwake();
	}
	
	protected abstract void UpdateInput();
	
	private void OnDestroy()
	{
		RaceController.OnRaceStart -= OnRaceStart;
	}
	
	private void OnRaceStart(RaceController raceController)
	{
		gameObject.SetActive(true);
		enabled = true;
	}
	
	private void OnEnable()
	{
		RaceController.OnPlayerSpawned += OnPlayerSpawned;
		RaceController.OnPlayerDestroyed += OnPlayerDestroyed;
		// If the player already exists, the spawn event has already fired, so registration happens
		// here directly.
		if (RaceController.Instance.Player)
		{
			OnPlayerSpawned(RaceController.Instance.Player);
		}
	}
	
	private void OnDisable()
	{
		RaceController.OnPlayerSpawned -= OnPlayerSpawned;
		RaceController.OnPlayerDestroyed -= OnPlayerDestroyed;
		// Removing itself here stops a disabled control from still adding input to the racer.
		if (player != null)
		{
			player.DeregisterInput(this);
		}
	}
	
	private void OnPlayerSpawned(Racer racer)
	{
		player = racer;
		player.RegisterInput(this);
	}
	
	private void OnPlayerDestroyed(Racer racer)
	{
		if (player != null)
		{
			player.DeregisterInput(this);
		}
		player = null;
	}
	
	private void Update()
	{
		if (RaceController.Instance.IsPaused)
		{
			return;
		}

        UpdateInput();

        // Clamped after UpdateInput so subclasses may write values out of range. Nothing is read
        // while paused.
        inputSteer = Mathf.Clamp(inputSteer, -1f, 1f);
		inputThrust = Mathf.Clamp(inputThrust, -1f, 1f);
	}

    public void ActivateAbility()
    {
        player.ActivateAbility();
    }
}
