/*
 * Coordinates the plane select menu by owning the carousel, the panels and the camera, and steers
 * navigation through a PlayMakerFSM using named events. Opening the menu enables the FSM, reloads
 * the carousel and refreshes every panel. Closing disables the FSM and hides the vehicle. A
 * carousel change sends the transition event, drops previews and refreshes the panels. Camera
 * drags pass through allowInput.
 */
using UnityEngine;

public class PlaneSelectController : MonoBehaviour {
	/// <summary>
	/// These names are sent to the PlayMakerFSM and must match its event names.
	/// </summary>
	private static class Events {
		public static readonly string SELECT = "SELECT";
		public static readonly string BACK = "BACK";
		public static readonly string TRANSITION = "TRANSITION";
		public static string UPGRADE = "UPGRADE";
		public static string SKINS = "SKINS";
	}
	
	public VehicleNameplatePanel nameplate;
	
	public PlaneCarrossel carrossel;
	public PlanePanelSelect select;
	public PlaneUpgradeMenu upgrades;
	public PlanePanelRoot root;
	public PlaneSkinMenu skins;
	public PlaneCameraManager cameraManager;
	private PlayMakerFSM fsm;
	
	public StatType? focusedUpgrade;
	
	[HideInInspector]
	public bool blockInput;
	
	public CurrencyPanel credits;
	
	public float analogRotationSpeed = 1;
	
	public VehicleHangerController currentVehicleController {
		get {
			return carrossel.current;
		}
	}
	
	public Vehicle currentVehicle {
		get {
			return PlayState.current.activeVehicle;
		}
	}
	
	public bool allowInput {
		get {
			// Input is refused while blockInput is set or while the carousel is still turning.
			return !blockInput && !carrossel.isTransitioning;
		}
	}
	
	void Awake() {
		fsm = GetComponent<PlayMakerFSM>();
	}
	
	public void Init() {
		Refresh();
	}
	
	private void OnMenuOpen() {
		fsm.enabled = true;
		carrossel.LoadData();
		carrossel.ShowCurrentVehicle(true);
		cameraManager.Reset(true);
		Refresh();
	}
	
	private void OnMenuClose() {
		// Disable the FSM
		fsm.enabled = false;
		carrossel.ShowCurrentVehicle(false);
	}
	
	void OnEnable() {
		// Subscribing in OnEnable and unsubscribing in OnDisable keeps exactly one handler per
		// enable cycle.
		carrossel.onChange += carrossel_onChange;
	}
	
	void OnDisable() {
		carrossel.onChange -= carrossel_onChange;
	}
	
	void carrossel_onChange () {
		BlockForCarrosselTransition();
		ClearPreviews();
		Refresh();
	}
	
	// Use this for initialization
	void Start () {
	}
	
	public void Refresh() {
		credits.Refresh();
		nameplate.Refresh();
		currentVehicleController.Refresh();
		select.Refresh();
	}
	
	public void ClearPreviews() {
		Debug.Log("Clearing previews");
		focusedUpgrade = null;
		currentVehicleController.ClearAllPreview();
		currentVehicleController.Refresh();
		// Calling Reset without immediate lets the camera ease back to its default view.
		cameraManager.Reset();
	}
	
	public void FocusUpgrade(StatType stat) {
		cameraManager.LookAt(currentVehicleController.getViewLocation(stat));
		focusedUpgrade = stat;
		currentVehicleController.ClearUpgradePreview();
		// Only a locked upgrade is shown as a preview; an unlocked one just receives the camera
		// focus.
		if(!ProfileManager.isUpgradeUnlocked(PlayState.current.activeVehicle, stat)) {
			currentVehicleController.SetPreviewUpgrade(stat);
		}
		currentVehicleController.Refresh();
		upgrades.Refresh();
	}
	
	public void SetPreviewSkin(Vehicle.Skin skin) {
		currentVehicleController.SetPreviewSkin(skin);
		currentVehicleController.Refresh();
	}
	
	internal void ApplyViewDrag (Vector2 delta)
	{
		if(!allowInput)
			return;
		cameraManager.DragView(delta);
	}
	
	void Update() {
		// Right-stick readings with a magnitude of 0.05 or less are ignored. Larger readings
		// become a drag scaled by frame time and analogRotationSpeed.
		if(ControlManager.AllowInput && ControlManager.Analog2.magnitude > 0.05f) {
			ApplyViewDrag(Time.deltaTime * analogRotationSpeed * ControlManager.Analog2);
		}
	}
	
	public void SetActivePlane(Vehicle vehicle) {
		PlayState.current.SetActiveVehicle(vehicle);
	}
	
	public void Select() {
		// The plane selected (or bought) is the one the carousel opens on next time.
		ProfileManager.SetCurrentVehicle(PlayState.current.activeLeague, currentVehicle);
		fsm.SendEvent(Events.SELECT);
	}
	
	public void Skins() {
		fsm.SendEvent(Events.SKINS);
	}
	
	public void Upgrade() {
		fsm.SendEvent(Events.UPGRADE);
	}
	
	public void Back() {
		fsm.SendEvent(Events.BACK);
	}
	
	void BlockForCarrosselTransition() {
		fsm.SendEvent(Events.TRANSITION);
	}
	
}
