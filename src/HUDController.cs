using System.Collections;
using UnityEngine;

/// <summary>
/// Controller class for managing the HUD (race ui).
/// 
/// Example Usage:
/// 
/// CountdownHUD countdownHud = HUDController.Instance.GetComponentInChildren<CountdownHUD>();
/// countdownHUD.Show();
/// 
/// </summary>
public class HUDController : MonoBehaviour
{
	#region Vars
	/// <summary>
	/// Singleton instance of the HUDController.
	/// </summary>
	public static HUDController Instance { get; set; }
	/// <summary>
	/// The <see cref="Camera"/> used to render the HUD.
	/// </summary>
	public Camera uiCamera;
    /// <summary>
    /// Looked up in Awake; nothing in this class reads it.
    /// </summary>
    private RaceOverMenu raceOverMenu;
    /// <summary>
    /// A <see cref="TweenToggle"/> used to hide/show the post race menu.
    /// </summary>
    public TweenToggle postRaceMenu;
	/// <summary>
	/// The rotation arrows left and right.
	/// </summary>
	public GameObject rotationArrows;
	/// <summary>
	/// The active rotation arrows sprites
	/// </summary>
	public UISprite[] rotationArrowsSolid;
	/// <summary>
	/// The <see cref="MessageController.MessageAnimationData"/> data set.
	/// </summary>
	public MessageController.MessageAnimationData finalLapAnimationData;
	/// <summary>
	/// The <see cref="MessageController.MessageAnimationData"/> data set.
	/// </summary>
	public MessageController.MessageAnimationData timeGateUIAnimationData;
	#endregion

	#region PRIVATE VARS
	/// <summary>
	/// A component in the hud for device controls.
	/// </summary>
	private DeviceControls deviceControls;

	/// <summary>
	/// The control group of the game.
	/// </summary>
	private ControlGroup controlGroup;

	/// <summary>
	/// UI content for default controls.
	/// </summary>
	private DefaultControls defaultControls;
	/// <summary>
	/// A <see cref="SpeedHUD"/> controller.
	/// </summary>
	private SpeedHUD speedHUD;
	/// <summary>
	/// A <see cref="CountdownHUD"/> controller.
	/// </summary>
	private CountdownHUD countdownHUD;
	/// <summary>
	/// A <see cref="CoinCountHUD"/> controller.
	/// </summary>
	private CoinCountHUD coinCountHUD;
	/// <summary>
	/// A <see cref="LapCountHUD"/> controller.
	/// </summary>
	private LapCountHUD lapCountHUD;
	/// <summary>
	/// A <see cref="RacePositionHUD"/> controller.
	/// </summary>
	private RacePositionHUD positionHUD;
	/// <summary>
	/// A <see cref="RaceProgressHUD"/> controller.
	/// </summary>
	private RaceProgressHUD progressHUD;
	/// <summary>
	/// A <see cref="TimeExtensionHUD"/> controller.
	/// </summary>
	private TimeExtensionHUD timeExtensionHUD;
	/// <summary>
	/// A <see cref="TimeTrialHUD"/> controller.
	/// </summary>
	private TimeTrialHUD timeTrialHUD;
	/// <summary>
	/// A <see cref="MessageHUD"/> controller.
	/// </summary>
	private MessageHUD messageHUD;

	/// <summary>
	/// A <see cref="AbilityHUD"/> controller.
	/// </summary>
	[HideInInspector]
	public AbilityHUD abilityHUD;

	/// <summary>
	/// Found in Awake and hidden in Start; from then on it shows and hides itself based on race
	/// state.
	/// </summary>
	private EventDetailsHUD eventDetailsHUD;

	/// <summary>
	/// A <see cref="PlacementMarkerManager"/> controller.
	/// </summary>
	private PlacementMarkerManager placementMarkerManager;

	/// <summary>
	/// The active <see cref="ClassicRaceEvent"/> for the current <see cref="RaceController"/>.
	/// </summary>
	private ClassicRaceEvent classicRaceEvent;
	/// <summary>
	/// The active <see cref="TimeTrialEvent"/> for the current <see cref="RaceController"/>.
	/// </summary>
	private TimeTrialEvent timeTrialEvent;
	/// <summary>
	/// The active <see cref="TimeExtensionEvent"/> for the current <see cref="RaceController"/>.
	/// </summary>
	private TimeExtensionEvent timeExtensionEvent;
	#endregion

	#region MonoBehaviour Functions
	void Awake()
	{
		// Static events: every subscription made here is removed in OnDestroy so the destroyed HUD
		// is not called later.
		Racer.OnLapComplete += OnLapComplete;
		Instance = this;

		controlGroup = GetComponent<ControlGroup>();
		// A Deep search looks through all descendants. A child that is missing leaves its field
		// null, which fails later when it is used.
		countdownHUD = this.FindComponentInChildren<CountdownHUD>(AMExtensions.SearchMode.Deep);
		lapCountHUD = this.FindComponentInChildren<LapCountHUD>(AMExtensions.SearchMode.Deep);
		positionHUD = this.FindComponentInChildren<RacePositionHUD>(AMExtensions.SearchMode.Deep);
        raceOverMenu = this.FindComponentInChildren<RaceOverMenu>(AMExtensions.SearchMode.Deep);
		progressHUD = this.FindComponentInChildren<RaceProgressHUD>(AMExtensions.SearchMode.Deep);
		timeExtensionHUD = this.FindComponentInChildren<TimeExtensionHUD>(AMExtensions.SearchMode.Deep);
		timeTrialHUD = this.FindComponentInChildren<TimeTrialHUD>(AMExtensions.SearchMode.Deep);
		coinCountHUD = this.FindComponentInChildren<CoinCountHUD>(AMExtensions.SearchMode.Deep);
        abilityHUD = this.FindComponentInChildren<AbilityHUD>(AMExtensions.SearchMode.Deep);
        speedHUD = this.FindComponentInChildren<SpeedHUD>(AMExtensions.SearchMode.Deep);
		messageHUD = this.FindComponentInChildren<MessageHUD>(AMExtensions.SearchMode.Deep);
		deviceControls = this.FindComponentInChildren<DeviceControls>(AMExtensions.SearchMode.Deep);
		eventDetailsHUD = this.FindComponentInChildren<EventDetailsHUD>(AMExtensions.SearchMode.Deep);
		placementMarkerManager = this.FindComponentInChildren<PlacementMarkerManager>(AMExtensions.SearchMode.Deep);
		

		RaceController.OnRaceStart += OnRaceStart;
		RaceController.OnRaceEnd += OnRaceEnd;
		OptionsManager.OnControlModeChange += OnChangeControlMode;
		ControlManager.OnControllerDetatched += OnControllerDetatched;
		ControlManager.OnActiveDeviceChanged += OnActiveDeviceChanged;

		TimeGate.OnGatePassed += OnTimeGatePassed;

		// Countdown must be active from the start; it turns itself off when it finishes.
		countdownHUD.Show();

		Debug.Log("HUD LOADED");
	}

	void Start()
	{
		// Called in Start, not Awake, so that this runs after the child's own OnEnable.
		eventDetailsHUD.Hide();
	}

	private void OnLapComplete(Racer racer, int nextLap)
	{
		// Check to see if this is the final lap for the active event.
		if (racer.isPlayer && racer.CurrentLap == RaceController.Instance.currentEvent.LapCount)
		{
			// The check runs after the lap has been counted, so CurrentLap equal to LapCount means
			// the player has started the final lap.
			messageHUD.upperMessage.DisplayMessage("FINAL LAP", 50, finalLapAnimationData);
		}
	}

	void OnDestroy()
	{
		RaceController.OnRaceStart -= OnRaceStart;
		RaceController.OnRaceEnd -= OnRaceEnd;
		OptionsManager.OnControlModeChange -= OnChangeControlMode;
		ControlManager.OnControllerDetatched -= OnControllerDetatched;
		ControlManager.OnActiveDeviceChanged -= OnActiveDeviceChanged;
		TimeGate.OnGatePassed -= OnTimeGatePassed;

		Racer.OnLapComplete -= OnLapComplete;
	}
	#endregion MonoBehaviour Functions

	#region HANDLERS
	/// <summary>
	/// Handler for Back
	/// </summary>
	private void OnPressBack()
    {
        RaceController.Instance.PauseRace();
    }

	/// <summary>
	/// Handler for Action2. Basically pause the race
	/// </summary>
	private void OnPressAction2()
    {
        RaceController.Instance.PauseRace();
    }
	#endregion HANDLERS
	
	/// <summary>
	/// Event for when the <see cref="RaceController"/> starts.
	/// </summary>
	/// <param name="raceController">The active <see cref="RaceController"/>.</param>
	private void OnRaceStart(RaceController raceController)
	{
		controlGroup.Focus();
		AbstractEvent raceEvent = raceController.currentEvent;
		
		
		// Player input turns on only when the race starts and turns off at the race end.
		EnabledPlayerInput(true);
		switch (raceEvent.EventType)
		{
			case RaceEventType.ClassicRace:
				// A direct cast: EventType must match the event's real class, or this throws.
				classicRaceEvent = (ClassicRaceEvent)raceEvent;
				lapCountHUD.Show();
				positionHUD.Show();
				progressHUD.Show();
				abilityHUD.Show();
				break;
			
			case RaceEventType.TimeExtension:
				timeExtensionEvent = (TimeExtensionEvent)raceEvent;
				timeExtensionHUD.Show();
				break;
			
			case RaceEventType.TimeTrial:
				timeTrialEvent = (TimeTrialEvent)raceEvent;
				lapCountHUD.Show();
				timeTrialHUD.Show();
				break;

			default:
				break;
		}

		// These HUDs are shown for every event type.
		coinCountHUD.Show();
		speedHUD.Show();
		messageHUD.Show();
	}

	private void EnabledPlayerInput(bool value)
	{
		deviceControls.gameObject.SetActive(value);
	}
	/// <summary>
	/// Event for when the <see cref="RaceController"/> ends.
	/// </summary>
	/// <param name="raceController">The active <see cref="RaceController"/>.</param>
	private void OnRaceEnd(RaceController raceController)
	{
		EnabledPlayerInput(false);
	}
	
	/// <summary>
	/// Called when the player changes the ControlMode in the <see cref="OptionsManager"/>.
	/// </summary>
	/// <param name="mode"></param>
	private void OnChangeControlMode(ControlMode mode)
	{
		RefreshControls();
	}
	#region PUBLIC FUNCTIONS

	/// <summary>
	/// The seconds argument is ignored; the countdown length is fixed inside CountdownHUD.
	/// </summary>
	public IEnumerator Countdown(int seconds)
	{
		yield return StartCoroutine(this.countdownHUD.StartCountdown());
	}

	public void RegisterRacer(Racer racer)
	{
		placementMarkerManager.AttachMarker(racer);
	}

	/// <summary>
	/// Called when the player reaches a time gate.
	/// </summary>
	/// <param name="gatePassed">true means the player reached the gate before time ran out. false means time ran out.</param>
	private void OnTimeGatePassed(bool gatePassed)
    {
		// If the player successfully passed through the gate
		if (gatePassed && timeExtensionEvent != null)
		{
			// A failed gate shows nothing, and so does any event that is not a time-extension
			// event.
			messageHUD.upperMessage.DisplayMessage("+" + timeExtensionEvent.timePerGate + " Seconds", 30, timeGateUIAnimationData);
		}
	
	}

	/// <summary>
	/// Called when the active input device getting controls changes from a <see cref="ControlMode"/> to another.
	/// If the new mode is a <see cref="ControllerBase"/>, than disable any additional UI to provide player with instructions on how to play using the input device.
	/// </summary>
	/// <param name="mode"></param>
	void OnActiveDeviceChanged(ControlMode mode)
	{
		RefreshControls();
	}

	void OnControllerDetatched()
	{
		RefreshControls();
	}

	/// <summary>
	/// Hides the controls from the ui.
	/// </summary>
	public void HideControls()
	{
		rotationArrows.SetActive(false);
	}

	/// <summary>
	/// Refreshes the controls in the ui.
	/// </summary>
	public void RefreshControls()
	{
		ControlMode mode = OptionsManager.GetControlMode();
		// True only when no controller is connected and the tap control
		// mode is selected, the one case where the on-screen arrows are needed.
		bool showArrows = !ControlManager.controllerConnected && mode == ControlMode.Tap;
		rotationArrows.SetActive(showArrows);
		if (showArrows)
		{
			// Started by its string name so that it can be stopped by name; restarting resets the
			// 10-second wait and the fade.
			StopCoroutine("FadeOutInputArrows");
			StartCoroutine("FadeOutInputArrows");
		}
	}
	/// <summary>
	/// Waits a configured time and than fades the input arrows hud until fully transparent.
	/// </summary>
	/// <returns>The out input arrows coroutine.</returns>
	IEnumerator FadeOutInputArrows()
	{
		float fadeOutDelay = 10;
		float fadeOutTime = 5f;

		rotationArrowsSolid[0].enabled = true;
		rotationArrowsSolid[1].enabled = true;

		rotationArrowsSolid[0].color = Color.white;
		rotationArrowsSolid[1].color = Color.white;

		yield return new WaitForSeconds(fadeOutDelay);

		float t = Time.time;
		float endTime = t + fadeOutTime;

		// The fade stops early if the arrows are hidden, and the solid sprites are still turned
		// off afterward.
		while (rotationArrows.activeInHierarchy && Time.time < endTime)
		{
			if (rotationArrows.activeInHierarchy)
			{
				// Gives the fraction of the fade time that is left. For example, with 2 of 5
				// seconds left, alpha is 0.4.
				float alpha = (endTime - Time.time) .PercentageOf(fadeOutTime);
				Color c = Color.white.WithAlpha(alpha);
				rotationArrowsSolid[0].color = c;
				rotationArrowsSolid[1].color = c;
			}
			yield return null;
		}

		rotationArrowsSolid[0].enabled = false;
		rotationArrowsSolid[1].enabled = false;
	}
	#endregion PUBLIC FUNCTIONS
}
