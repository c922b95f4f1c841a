/*
 * Drives a race scene as a state machine. One coroutine looks up the private method named after
 * the current RaceControllerState plus "State", runs it, and repeats, raising OnRaceStateChanged
 * on each entry. Each state method waits while state keeps its value and exits once something sets
 * a new one. The states run as Loading (waits for the HUD, spawns racers), PreStart (starts the
 * event, waits for StartRace), Countdown, Racing (ticks the event each frame), then Finished,
 * entered from the player's finish handler. The current AbstractEvent supplies the per-frame rules
 * and fills currentResult, while pause, quit and restart arrive through PauseUIController events.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;

public class RaceController : MonoBehaviour {
    public static event RaceControllerEventHandler OnRaceLoadStart;
    public static event RaceControllerEventHandler OnRaceLoadComplete;
    public static event RaceControllerEventHandler OnRaceStart;
    public static event RaceControllerEventHandler OnRaceEnd;
    public static event RacerEventHandler OnPlayerSpawned;
    public static event RacerEventHandler OnPlayerDestroyed;
    public static event RacerEventHandler OnAISpawned;
    public static event RacerEventHandler OnAIDestroyed;
    public static event RaceStateChangedEventHandler OnRaceStateChanged;

    public delegate void RaceControllerEventHandler (RaceController raceController);
    public delegate void RaceStateChangedEventHandler (RaceController raceController, RaceControllerState currentState);
    public delegate void RacerEventHandler (Racer racer);

    public AbstractEvent currentEvent;
	public EventResult currentResult;

    public Vehicle currentVehicle;
    public Racer racerPrefab;
    public RacerGhost ghostPrefab;
    public RacerCamera RacerCamera { get; private set; }
    public Racer Player { get; private set; }
    public RacerGhost RacerGhost { get; private set; }

    public RaceState raceState;
    public List<Racer> racers;

	public string trackName = "Track Name";

    public CollectionSpawner timeGates;
	public AIRaceScript aiRaceScript;

    /// <summary>
    /// Number of AI racers spawned; it also numbers their object names, and RacingState only
    /// updates the scripted AI when it is above zero.
    /// </summary>
    private int aiCounter;

	public RaceControllerState state = RaceControllerState.Loading;

    public string hudSceneName = "HUD";

    /// <summary>
    /// Set in Awake; the event classes reach the controller, its Player and its racers through
    /// this.
    /// </summary>
    public static RaceController Instance { get; set; }
    public bool IsPaused { get; private set; }

    void Awake ( ) {
        Instance = this;
        raceState = new RaceState();
        currentResult = null;

        //Activation race event toggles
        foreach (RaceEventToggle toggle in Track.Instance.toggles)
        {
            // Activating the toggles runs their Awake, which subscribes them to OnRaceStateChanged
            // before the state machine starts; their Start then hides them until their show state.
            toggle.gameObject.SetActive(true);
        }

        // The HUD scene loads alongside this one, and LoadingState waits until
        // HUDController.Instance exists before spawning racers.
        Application.LoadLevelAdditive(hudSceneName);

        // Propagate event
        if (OnRaceLoadStart != null) {
            OnRaceLoadStart(this);
        }

        // Subscribe Race Events
        Racer.OnFinishedRace += OnRacerFinishedRace;
        PauseUIController.OnQuit += OnPauseControllerQuit;
        PauseUIController.OnRestart += OnPauseControllerRestart;
        PauseUIController.OnResume += OnPauseControllerResume;

        aiRaceScript = new AIRaceScript();
    }

    void OnDestroy ( ) {
        if (ControlManager.Instance != null) {
            ControlManager.Instance.SetDeviceControlMode(ControlMode.None);
        }

        Racer.OnFinishedRace -= OnRacerFinishedRace;
        PauseUIController.OnQuit -= OnPauseControllerQuit;
        PauseUIController.OnRestart -= OnPauseControllerRestart;
        PauseUIController.OnResume -= OnPauseControllerResume;

        // A race quit or restarted mid-way still unsubscribes its event handlers; after
        // FinishedState they are already unsubscribed, and unsubscribing again does nothing.
        if (currentEvent != null) {
            currentEvent.FinishEvent();
        }

        PlayState.DetachEvents();
    }

    void Start ( ) {
        // Values from PlayState replace the inspector's event and vehicle, and with no event the
        // settings' default is used; currentEvent must be set before the state machine starts
        // because every state calls into it.
        if (PlayState.current != null) {

            if (PlayState.current.activeEvent != null) {
                this.currentEvent = PlayState.current.activeEvent;
            }

            if (PlayState.current.activeVehicle != null) {
				this.currentVehicle = PlayState.current.activeVehicle;
			}
        }

        if (currentEvent == null) {
            currentEvent = ServiceManager.Settings.defaultEvent;
        }
        StartCoroutine(StartStateMachine());
    }

    IEnumerator StartStateMachine ( ) {
        while (true) {
            if (OnRaceStateChanged != null) {
                OnRaceStateChanged(this, state);
            }
            // GetStateMethod returns null for a state with no matching method and Invoke then
            // throws, so every state that gets set needs a private instance method such as
            // CountdownState. If a state method returns without changing state, the same method
            // runs again on the next pass.
            yield return StartCoroutine((IEnumerator)GetStateMethod(state).Invoke(this, null));
        }
    }

    System.Reflection.MethodInfo GetStateMethod (RaceControllerState state) {
        // For example RaceControllerState.PostRace looks up "PostRaceState".
        string methodName = state.ToString() + "State";
        return GetType().GetMethod(methodName,
            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
    }

    IEnumerator LoadingState ( ) {
        Debug.Log("RC: Enter Loading State");

        while (state == RaceControllerState.Loading) {

            if (HUDController.Instance != null) {
                // Spawning happens once: setting PreStart ends this loop after the current frame's
                // yield.
                SpawnStartingRacers();

                state = RaceControllerState.PreStart;
            }
            yield return null;
        }

        if (OnRaceLoadComplete != null) {
            OnRaceLoadComplete(this);
        }
        GlobalUI.FadeIn(0.8f, 0.2f);

		Debug.Log("RC: Exit Loading State");
    }

    IEnumerator PreStartState ( ) {
        Debug.Log("RC: Enter PreRace State");

		// Start Analytics for Event
		AnalyticsController.Instance.StartEvent(PlayState.current.activeLeague, PlayState.current.activeEvent);

        // Enable Audio
        AudioManager.Instance.MuteRaceFX(false);
        AudioManager.Instance.LoadRaceMusic();

        // Hide HUD
        HUDController.Instance.HideControls();

        // Clear Boosts
        PlayState.current.ClearBoosts();

        // Start Event
        currentEvent.StartEvent();


        // StartEvent has already run above, after spawning, because ClassicRaceEvent reads the
        // player's position there; this wait holds until StartRace sets Countdown.
        while (state == RaceControllerState.PreStart) {
            yield return null;
        }

        // Do Control survey
        if (!ProfileManager.hasPlayedRace) {

            // Until ProfileManager.hasPlayedRace is set, a dialog asks for a control method; both
            // buttons store the choice and clear pauseState, so the Countdown state method does
            // not begin until one is picked, even though state already reads Countdown.
            var pauseState = true;
            DialogManager.Open(
                "Controls",
                "Select your control method",
                "Touch", () => {
				OptionsManager.SetControlMode(ControlMode.Tap);
				DialogManager.Dismiss(false);
                ProfileManager.hasPlayedRace = true;
                pauseState = false;
			},
                "Tilt",
                () => {
				OptionsManager.SetControlMode(ControlMode.Tilt);
				DialogManager.Dismiss(false);
                ProfileManager.hasPlayedRace = true;
                               pauseState = false;
			});

            while(pauseState)
            {
                yield return null;
            }
		}
            
		
		Debug.Log("RC: Exit Prerace State");
    }

	IEnumerator CountdownState ( ) {
		Debug.Log("RC: Enter Countdown State");

		// Start next songs
		AudioManager.Instance.NextTrack();

        // Start Scripted AI Racing
        aiRaceScript.Init(Player,racers);

        // Wait for start signal
        int count = 3;
        // The loop body runs once: it waits for the HUD countdown from 3, then moves to Racing.
        while (state == RaceControllerState.Countdown)
        {
			yield return StartCoroutine(HUDController.Instance.Countdown(count));

			state = RaceControllerState.Racing;
        }

        Debug.Log("RC: Exit Countdown State");
    }

	IEnumerator RacingState ( ) {
		Debug.Log("RC: Enter Racing State");

		// Enable player controls 
        ControlManager.Instance.SetDeviceControlMode(OptionsManager.GetControlMode());
		
        // Show Controls
		HUDController.Instance.RefreshControls();


        // Propogate event
        if (OnRaceStart != null) {
			OnRaceStart(this); // This controller started race
		}

		// The event's rules run once per frame; the loop ends when OnRacerFinishedRace sets
		// Finished after the player finishes, and OnRaceEnd is raised only after that.
		while(state == RaceControllerState.Racing) {
            currentEvent.UpdateEvent();

            // Scripted AI racing only runs when AI racers were spawned.
            if (aiCounter > 0) aiRaceScript.Update(Player,currentEvent);

		    yield return null;
		}


		Debug.Log("RC: Exit Racing State");
        if (OnRaceEnd != null) OnRaceEnd(this);
    }


	IEnumerator FinishedState ( ) {
		Debug.Log("RC: Enter Finished State");

		AudioManager.Instance.NextTrack();
		ControlManager.Instance.SetDeviceControlMode(ControlMode.None);


		// Racers still driving keep getting ranked while Finished lasts; the event's handlers are
		// detached only once state leaves Finished.
		while (state == RaceControllerState.Finished) {
            currentEvent.UpdatedFinishedEvent();

            yield return null;
		}
        currentEvent.FinishEvent();

		// currentResult is built by the current event's finish handler when the player finishes,
		// and its result picks whether analytics logs a failure or a win.
		if (currentResult.result == EventResultType.None) {
			// Failed Event
			AnalyticsController.Instance.FailEvent(PlayState.current.activeLeague, PlayState.current.activeEvent);
		} else {
			// Won Event
			AnalyticsController.Instance.WinEvent(PlayState.current.activeLeague, PlayState.current.activeEvent, currentResult.result);
		}

        Debug.Log("RC: Exit Finished State");
	}

    IEnumerator PostRaceState ( ) {
        Debug.Log("RC: Enter PostRace State");
        while (state == RaceControllerState.PostRace) {

            currentEvent.UpdatedFinishedEvent();

            yield return null;
        }
        Debug.Log("RC: Exit PostRace State");
    }

    // Triggers race starting
    public void StartRace() {
		// Moving to Countdown ends PreStartState's wait loop.
		state = RaceControllerState.Countdown;
    }

	/// <summary>
	/// Returns early while GlobalUI is open, so a pause is not stacked on an open menu; a timeScale
	/// of 0 stops scaled time until ResumePausedRace sets it back to 1.
	/// </summary>
	public void PauseRace ( ) {
        // Show Pause menu
        if (GlobalUI.isOpen)
            return;
		IsPaused = true;
		Time.timeScale = 0f;
        GlobalUI.Pause();
        AudioManager.Instance.MuteMusic(true);
        AudioManager.Instance.MuteRaceFX(true);
	}

	/// <summary>
	/// Restores only the pause flag and time scale; unmuting happens in OnPauseControllerResume.
	/// </summary>
	public void ResumePausedRace() {
		IsPaused = false;
		Time.timeScale = 1f;
	}

	private void OnPauseControllerQuit() {
		AnalyticsController.Instance.AbandonEvent(PlayState.current.activeLeague, PlayState.current.activeEvent);
		// Time scale goes back to 1 before leaving, otherwise whatever loads next would start
		// frozen by the pause.
		Time.timeScale = 1f;
		TitleUI.ReturnViaEvent(new EventResult{
			leagueEvent = PlayState.current.activeEvent,
			league = PlayState.current.activeLeague,
			wasQuit = true
		});
	}

	private void OnPauseControllerRestart() {
		AnalyticsController.Instance.AbandonAndRetryEvent(PlayState.current.activeLeague, PlayState.current.activeEvent);

        Time.timeScale = 1f;

		// The stored race result is cleared before TitleUI.LoadEvent loads the event again.
		PlayState.current.ClearRaceResult();

		TitleUI.LoadEvent();
	}

	private void OnPauseControllerResume() {


        AudioManager.Instance.MuteMusic(false);
        AudioManager.Instance.MuteRaceFX(false);
		ResumePausedRace();
	}

	public void SpawnStartingRacers () {
        // Seeding UnityEngine.Random from the event's seed makes the random draws that follow
        // repeat each time this event is loaded.
        UnityEngine.Random.seed = currentEvent.seed;
        Debug.Log("EVENT SEED = " + UnityEngine.Random.seed);
        racers = new List<Racer>();
		Track track = Track.Instance;
        RacerConfig playerConfig = RacerConfig.LoadPlayerConfig(currentVehicle);
        
		// Create queue of vehicles
		var vehiclesList = new List<Vehicle>();
        List<Vehicle> evtVehicles = currentEvent.aiLeauge.vehicleClass.vehicles;


        // Garantuee a minimum of vehicles racing
		// At least 1: under 2 AI (time trials and extensions have none) halves to 0, and Racer's FixedTick % 0 would throw.
		Racer.aiUpdateFrequency = Mathf.Max(1, Mathf.CeilToInt(currentEvent.aiCount / 2));
		// Enough copies for every AI: 5 AI with 2 vehicles gives 3, 1 AI with 2 vehicles gives 1; the
		// queue is refilled below when it runs dry.
		var iterations = Mathf.Ceil((float)currentEvent.aiCount/evtVehicles.Count);
		for (int count = 0; count < iterations; count++) {
            vehiclesList.AddRange(currentEvent.aiLeauge.vehicleClass.vehicles);

		}
		vehiclesList.Shuffle();


		// Vehicles are handed out from this queue in shuffled order; when it empties, a fresh
		// queue of the same shuffled list takes its place.
		var vehicles = new Queue<Vehicle>(vehiclesList);

        // Spawn points below aiCount get AI and playerSpawnIndex gets the player: with aiCount 5
        // and playerSpawnIndex 5, points 0-4 hold AI and point 5 the player. A playerSpawnIndex
        // below aiCount gives that slot to the player, leaving one AI fewer. Indexes past the
        // track's spawnPoints count are never filled.
        for (int i = 0; i < track.spawnPoints.Count; i++) {
			var isPlayer = i == currentEvent.playerSpawnIndex;
            if (i < currentEvent.aiCount || isPlayer) {


				if(vehicles.Count == 0)
				{
                    vehicles = new Queue<Vehicle>(vehiclesList);
				}


                if (isPlayer) {
					SpawnRacer (Track.Instance.spawnPoints[i], isPlayer, playerConfig);
				} else {
                    SpawnRacer(Track.Instance.spawnPoints[i], isPlayer, RacerConfig.GenerateAIConfig(i,currentEvent,vehicles));
				}
			}
        }
    }

    public void SpawnGhost(RacerGhost.HistoryStatic history, RacerConfig config) {
        // Place Down New
        if (RacerGhost != null && RacerGhost.gameObject != null) {
            GameObject.Destroy(RacerGhost.gameObject);
        }
        RacerGhost ghost = Instantiate(ghostPrefab) as RacerGhost;
        ghost.cachedTransform.position = history.position[0];
        ghost.cachedTransform.rotation = history.rotation[0];
        ghost.config = config;
        ghost.replayHistory = history;

        RacerGhost = ghost;
    }

    public void SpawnRacer (VectorTransform spawnPoint, bool asPlayer, RacerConfig config) {
        Racer racer = Instantiate(racerPrefab) as Racer;
        // Lifted by the track's spawnHeight along the spawn point's up vector and turned to face
        // its forward direction.
        racer.cachedTransform.position = spawnPoint.position + spawnPoint.up*Track.Instance.spawnHeight;
        racer.cachedTransform.rotation = Quaternion.LookRotation(spawnPoint.forward, spawnPoint.up);
        racer.config = config;
        racers.Add(racer);

        if (asPlayer) {

            racer.isPlayer = true;
            racer.gameObject.name = "Racer Player";

			// A second player spawn only logs an error; Player still switches to the new racer.
			if (Player != null) {
				Debug.LogError("Player Already exists!");
			} else {
				Debug.Log("Spawning player");
			}
			Player = racer;

            if (OnPlayerSpawned != null) {
                OnPlayerSpawned(racer);
            }
        }
        else {
            // The post-increment names AI racers from "Racer AI 0" upward.
            racer.gameObject.name = "Racer AI " + (aiCounter++);
			racer.FixedTick++;

            // AI Input
             racer.gameObject.AddComponent<AIControls>();

            if (OnAISpawned != null)
                OnAISpawned(racer);
        }
    }

	void OnRacerFinishedRace (Racer racer) {
		Debug.Log(racer.gameObject.name + " Finished Race! " + racer.PositionInRace);
		// Only the player's finish ends the race. The player's car is handed to AIControls so it
		// keeps driving, and setting Finished ends RacingState's loop on its next frame.
		if (racer.isPlayer) {
			Debug.Log(racer.gameObject.name + " Is a finished player racer!");
            // Hand player controls over to AI
			AIControls autoControls = Player.gameObject.AddComponent<AIControls>();
			autoControls.ForceStart(false);

            // Show End Race Dialog Automatically
            state = RaceControllerState.Finished;
		}
	}
}
