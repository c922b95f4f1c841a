/*
 * Central input hub built on InControl. A single instance attaches keyboard, soft-button and tilt
 * profiles as devices, polls InputManager each frame and copies the active device's state into
 * static fields that the UI and gameplay read. Each button gets a one-frame pressed edge and a
 * held level, and the left stick also yields thresholded analog direction edges and a Turn value.
 * Everything reads as released while BlockInput calls outnumber ReleaseInput calls. Device attach,
 * detach and active-device changes are turned into ControlMode values and static events, and the
 * NGUI control scheme switches between controller and touch.
 */
using UnityEngine;
using System;
using InControl;

public class ControlManager : MonoBehaviour {

	public enum SoftControlDevice {
		Tilt,
		Tap
	}

	public enum SoftControlType {
		Left = 1,
		Right = 2,
		Action = 3,
	}

	/// <summary>
	/// Static events keep their subscribers until they are removed, so each listener must
	/// unsubscribe, as ControlButton does in OnDestroy.
	/// </summary>
	public static event Action OnControllerDetatched;
	public static event Action OnControllerAttatched;
	public static event Action<ControlMode> OnActiveDeviceChanged;
	public static event Action<bool> OnActionPress;

	/// <summary>
	/// Blocks nest: after two BlockInput calls and one ReleaseInput, blockCount is 1 and input
	/// stays blocked.
	/// </summary>
	private static int blockCount = 0;

	public static bool AllowInput {
		get {
			return blockCount == 0;
		}
	}

	public static void BlockInput() {
		blockCount++;
	}

	public static void ReleaseInput() {
		blockCount--;
		// Extra releases are clamped to zero so that the next BlockInput still blocks.
		if(blockCount < 0) {
			Debug.LogWarning ("Input block count cannot be less than zero");
			blockCount = 0;
		}
	}

	public static ControlManager Instance { get; private set; }

	public AndroidProfile android;
	public KeyboardProfile keyboard;
	public SoftButtonProfile softButtons; 
	public TiltProfile tilt;

	/// <summary>
	/// A stick axis must pass this magnitude to count as a direction; for example x = -0.3 reads as
	/// left, x = -0.1 does not.
	/// </summary>
	public float AnalogDirectionThreshold = 0.2f;

	public ControlMode activeControlMode = ControlMode.None;

	public void OnPressChanged(SoftControlDevice device, SoftControlType control, bool isDown) {

		// Maps a device and control pair to a soft source. Tilt only maps Action, so tilt Left or
		// Right leave source null and are ignored.
		SoftControlSource source = null;
		switch(device) {
			case SoftControlDevice.Tilt:
				switch(control) {
					case SoftControlType.Action:
						source = tilt.action;
						break;
				}
				break;
			case SoftControlDevice.Tap:
				switch(control) {
					case SoftControlType.Action:
						source = softButtons.action;
						break;
					case SoftControlType.Left:
						source = softButtons.left;
						break;
					case SoftControlType.Right:
						source = softButtons.right;
						break;
				}
				break;
		}
		if(source != null) {
			if(isDown){
				source.Press();
			} else {
				source.Release();
			}
		}
	}

	public void SetDeviceControlMode(ControlMode mode) {
		// Tilt is enabled in every listed mode except None; soft buttons are enabled only in Tap.
		switch(mode) {
			case ControlMode.Tap:
				softButtons.Enable(true);
				tilt.Enable(true);
				break;
			case ControlMode.Tilt:
				softButtons.Enable(false);
				tilt.Enable(true);
				break;
			case ControlMode.Controller:
				softButtons.Enable(false);
				tilt.Enable(true);
				break;
			case ControlMode.None:
				softButtons.Enable(false);
				tilt.Enable(false);
				break;
			default:
				Debug.LogError ("Unsupported mode type " + mode);
				break;
		}
	}

	// Use this for initialization
	void Start () {
		Debug.Log ("Starting control manager");
		AttachEvents();
		InControl.InputManager.Setup();

		// The profiles are created here, replacing any values assigned in the inspector; the
		// Android profile is created but not attached as a device.
		keyboard = new KeyboardProfile();
		softButtons = new SoftButtonProfile();
		tilt = new TiltProfile();
		android = new AndroidProfile();

		InControl.InputManager.AttachDevice(new UnityInputDevice(keyboard));
		InControl.InputManager.AttachDevice(new UnityInputDevice(softButtons));
		InControl.InputManager.AttachDevice(new UnityInputDevice(tilt));

		// The initial mode and UI scheme come from whatever device is active once setup finishes.
		activeControlMode = GetControlMode (InControl.InputManager.ActiveDevice);
		RefreshUIControlScheme();
	}

	void Awake() {
		if(Instance != null) {
			// Only the duplicate component is destroyed. Its OnDestroy sees Instance != this, so
			// the live instance and its event hooks stay intact.
			DestroyImmediate(this);
			return;
		}
		Instance = this;
	}

	void OnDestroy() {
		if(Instance == this) {
			Instance = null;
			DetatchEvents();
		}
	}

	void AttachEvents() {
		InControl.InputManager.OnDeviceAttached += InputManager_OnDeviceAttached;
		InControl.InputManager.OnDeviceDetached += InputManager_OnDeviceDetached;
		InControl.InputManager.OnActiveDeviceChanged += InputManager_OnActiveDeviceChanged;
	}

	void DetatchEvents() {
		InControl.InputManager.OnDeviceAttached -= InputManager_OnDeviceAttached;
		InControl.InputManager.OnDeviceDetached -= InputManager_OnDeviceDetached;
		InControl.InputManager.OnActiveDeviceChanged -= InputManager_OnActiveDeviceChanged;
	}

	/// <summary>
	/// Tilt profile gives Tilt, soft buttons give Tap, InputDevice.Null gives None, and anything
	/// else gives Controller, including keyboard and Android profile devices.
	/// </summary>
	private ControlMode GetControlMode(InputDevice device) {
		ControlMode? mode = null;

		if(device is UnityInputDevice) {
			var unityDevice = device as UnityInputDevice;
			if(unityDevice.Profile is TiltProfile) {
				mode = ControlMode.Tilt;
			} else if(unityDevice.Profile is SoftButtonProfile) {
				mode = ControlMode.Tap;
			}
		}

		if(!mode.HasValue) {
			if(device == InputDevice.Null) {
				mode = ControlMode.None;
			} else {
				mode = ControlMode.Controller;
			}
		}
		return mode.Value;
	}

	private void RefreshUIControlScheme() {
		// The scheme follows controllerConnected rather than activeControlMode, so an active
		// keyboard still yields the Touch scheme.
		UICamera.currentScheme = controllerConnected ? UICamera.ControlScheme.Controller : UICamera.ControlScheme.Touch;
	}

	void InputManager_OnActiveDeviceChanged (InputDevice device)
	{
		activeControlMode = GetControlMode(device);
		RefreshUIControlScheme();
		Debug.Log("Active device changed to " + device.Name + "(" + activeControlMode + ")");

		if(OnActiveDeviceChanged != null) {
			OnActiveDeviceChanged(activeControlMode);
		}
	}

	void InputManager_OnDeviceDetached (InputDevice device)
	{
		Debug.Log ("Input Device Disconnected: " + device.Name);
		RefreshUIControlScheme();

		// GetControlMode classes keyboard-profile devices as Controller, so they raise these
		// events too, even though controllerConnected ignores them.
		if(GetControlMode (device) == ControlMode.Controller) { 
			if (OnControllerDetatched != null) {
				OnControllerDetatched ();
			}
		}
	}

	void InputManager_OnDeviceAttached (InputDevice device)
	{
		Debug.Log ("Input Device Connected: " + device.Name);
		if(GetControlMode(device) == ControlMode.Controller) {
			if (OnControllerAttatched != null) {
				OnControllerAttatched ();
			}
		}
		RefreshUIControlScheme();
	}

	private static bool isUnityProfile<TProfile>(InputDevice device) where TProfile : UnityInputDeviceProfile {
		return device is UnityInputDevice && (device as UnityInputDevice).Profile is TProfile;
	}

	public static bool controllerConnected {
		get {
			foreach (var device in InputManager.Devices) {
				// Any device besides tilt, tap, keyboard and Android profiles counts: the keyboard device
				// is attached on every device, so it is no controller.
				if(!isUnityProfile<TiltProfile>(device) && !isUnityProfile<AndroidProfile>(device) && !isUnityProfile<SoftButtonProfile>(device) && !isUnityProfile<KeyboardProfile>(device)) {
					return true;
				}
			}
			return false;
		}
	}

	public bool wasPressed(ControlInput input) {
		// Returns the one-frame edge for the input; values that are not listed return false.
		switch(input) {
			case ControlInput.Back:
				return BackPressed;
			case ControlInput.Start:
				return StartPressed;
			case ControlInput.Left:
				return LeftPressed;
			case ControlInput.Right:
				return RightPressed;
			case ControlInput.Up:
				return UpPressed;
			case ControlInput.Down:
				return DownPressed;
			case ControlInput.Action:
				return ActionPressed;
			case ControlInput.Action2:
				return Action2Pressed;
			default:
				return false;
		}
	}
	// Update is called once per frame
	void Update () {

		// Only the registered instance polls, so InputManager.Update runs once per frame.
		if(Instance == this) {
			InputManager.Update();
			ReadInput();
		}
	}

	/// <summary>
	/// Each pair holds a one-frame edge (X Pressed, true only on the frame of the press) and a held
	/// level (isXPressed).
	/// </summary>
	public static bool StartPressed, isStartPressed;
	public static bool BackPressed, isBackPressed;
	public static bool ActionPressed, isActionPressed;
	public static bool Action2Pressed, isAction2Pressed;
	public static bool LeftPressed, isLeftPressed;
	public static bool RightPressed, isRightPressed;
	public static bool UpPressed, isUpPressed;
	public static bool DownPressed, isDownPressed;
	public static Vector2 Analog;
	public static Vector2 Analog2;

	public static float Turn;

	public static bool AnalogLeftPressed, isAnalogLeftPressed;
	public static bool AnalogRightPressed, isAnalogRightPressed;
	public static bool AnalogUpPressed, isAnalogUpPressed;
	public static bool AnalogDownPressed, isAnalogDownPressed;
	
	private void ReadInput() {
		var allowInput = AllowInput;
		var device = InputManager.ActiveDevice;

		// The previous level is kept so that OnActionPress fires only on a change. Blocking input
		// while action is held reads as a release and fires OnActionPress(false).
		var wasActionPressed = isActionPressed;

		ActionPressed = allowInput && device.Action1.WasPressed;
		isActionPressed = allowInput && device.Action1.IsPressed;

		if(OnActionPress != null && wasActionPressed != isActionPressed) {
			OnActionPress(isActionPressed);
		}

		Action2Pressed = allowInput && device.Action2.WasPressed;
		isAction2Pressed = allowInput && device.Action2.IsPressed;
	
		StartPressed = allowInput && device.GetControl(InputControlType.Start).WasPressed;
		isStartPressed = allowInput && device.GetControl(InputControlType.Start).IsPressed;

		BackPressed = allowInput && device.GetControl(InputControlType.Back).WasPressed;
		isBackPressed = allowInput && device.GetControl(InputControlType.Back).IsPressed;

		LeftPressed = allowInput && device.DPadLeft.WasPressed;
		isLeftPressed = allowInput && device.DPadLeft.IsPressed;

		RightPressed = allowInput && device.DPadRight.WasPressed;
		isRightPressed = allowInput && device.DPadRight.IsPressed;

		UpPressed = allowInput && device.DPadUp.WasPressed;
		isUpPressed = allowInput && device.DPadUp.IsPressed;

		DownPressed = allowInput && device.DPadDown.WasPressed;
		isDownPressed = allowInput && device.DPadDown.IsPressed;

		Turn = allowInput ? device.LeftStickX.Value : 0f;
		// When the stick X is exactly 0, the D-pad steers instead: left gives -1 and right gives
		// 1; left wins when both are held.
		if(allowInput && Turn == 0) {
			if(isLeftPressed) {
				Turn = -1f;
			} else if(isRightPressed) {
				Turn = 1f;
			}
		}

		Analog = allowInput ? device.LeftStick.Vector : Vector2.zero;
		Analog2 = allowInput ? device.RightStick.Vector : Vector2.zero;

		var wasDown = isAnalogDownPressed;
		var wasUp = isAnalogUpPressed;
		var wasLeft = isAnalogLeftPressed;
		var wasRight = isAnalogRightPressed;

		// These levels come from Analog, which is zero while input is blocked, so blocking clears
		// them too.
		isAnalogDownPressed = Analog.y < -AnalogDirectionThreshold;
		isAnalogUpPressed = Analog.y > AnalogDirectionThreshold;
		isAnalogLeftPressed = Analog.x < -AnalogDirectionThreshold;
		isAnalogRightPressed  = Analog.x > AnalogDirectionThreshold;

		// Edges fire only on the frame a direction starts: if y goes from -0.1 to -0.5,
		// AnalogDownPressed is true for that frame and false while the stick is held.
		AnalogDownPressed = !wasDown && isAnalogDownPressed;
		AnalogUpPressed = !wasUp && isAnalogUpPressed;
		AnalogLeftPressed = !wasLeft && isAnalogLeftPressed;
		AnalogRightPressed = !wasRight && isAnalogRightPressed;
	}
}
