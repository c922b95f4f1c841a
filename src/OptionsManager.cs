/*
 * Stores player options in PlayerPrefs and notifies listeners when one changes. Each setter first
 * reads the current value, using a built-in default when no key is stored. It writes and raises
 * its event only when the new value differs, so subscribers see real changes only. Control mode,
 * camera mode and tilt sensitivity have their own keys, while the music, sound effect and reminder
 * flags go through GetOption and SetOption as 0/1 integers. The social connection methods keep no
 * state and pass straight to the Facebook and Twitter controllers.
 */
using UnityEngine;

public static class OptionsManager
{
	public delegate void OnControlModeChangedHandler(ControlMode mode);
	public static event OnControlModeChangedHandler OnControlModeChange;

    public delegate void OnCameraModeChangedHandler(CameraTarget.Mode mode);
    public static event OnCameraModeChangedHandler OnCameraModeChanged;

	public delegate void OnTiltSensativityChangedHandler(float value);
    public static event OnTiltSensativityChangedHandler OnTiltSensativityChanged;

	public delegate void OnOptionChangedHandler(bool isEnabled);
	public static event OnOptionChangedHandler OnRemindersChanged;
	public static event OnOptionChangedHandler OnMusicChanged;
	public static event OnOptionChangedHandler OnSoundFXChanged;

    /// <summary>
    /// Enum options are stored as their integer value, and the getters cast the stored int back
    /// without any range check.
    /// </summary>
    private static readonly ControlMode DefaultControlMode = ControlMode.Tap;
	private static readonly string OPTION_CONTROL_MODE = "OPTIONS_CONTROL_MODE";

    private static readonly CameraTarget.Mode DefaultCameraMode = CameraTarget.Mode.ChaseFar;
    private static readonly string OPTION_CAMERA_MODE = "OPTIONS_CAMERA_MODE";

    private static readonly float DefaultTiltSensativity = 1f;
	private static readonly string OPTIONS_TILT_SENSITIVITY = "OPTIONS_TILT_SENSITIVITY";

	private static readonly string OPTION_SOUND_FX = "OPTIONS_SOUNDS_FX";
	private static readonly string OPTION_MUSIC = "OPTIONS_MUSIC";

	private static readonly string OPTION_REMINDERS = "OPTIONS_REMINDERS";

	static void BindEvents() {
	}

	static OptionsManager() {
		BindEvents();
	}

	/// <summary>
	/// The comparison goes through GetControlMode, so setting Tap on a fresh install matches the
	/// default, writes nothing and raises no event.
	/// </summary>
	public static void SetControlMode(ControlMode mode) {
		Debug.Log("Setting control mode to " + mode);
		ControlMode existingMode = GetControlMode();
		if (existingMode != mode) {
			// The key is written before the event fires, so a handler that reads the option back
			// already gets the new mode.
			PlayerPrefs.SetInt(OPTION_CONTROL_MODE, (int)mode);
			if(OnControlModeChange != null) {
				OnControlModeChange(mode);
			}
		}
    }

    public static ControlMode GetControlMode() {
        if (PlayerPrefs.HasKey(OPTION_CONTROL_MODE)) {
            return (ControlMode)PlayerPrefs.GetInt(OPTION_CONTROL_MODE);
        }

        return DefaultControlMode;
    }

    public static float GetTiltSensativity() {
        if (PlayerPrefs.HasKey(OPTIONS_TILT_SENSITIVITY)) {
            return PlayerPrefs.GetFloat(OPTIONS_TILT_SENSITIVITY);
        }
        return DefaultTiltSensativity;
    }
    
    /// <summary>
    /// The comparison is an exact float compare, so a value equal to the stored one, or to the
    /// default 1 when none is stored, leaves PlayerPrefs untouched.
    /// </summary>
    public static void SetTiltSensativity(float value) {
        if (GetTiltSensativity() != value) {
            PlayerPrefs.SetFloat(OPTIONS_TILT_SENSITIVITY, value);
            if (OnTiltSensativityChanged != null) {
                OnTiltSensativityChanged(value);
            }
        }
    }

    public static void SetCameraMode(CameraTarget.Mode mode) {
        Debug.Log("Setting Camera mode to " + mode);
        CameraTarget.Mode existingMode = GetCameraMode();
        if (existingMode != mode) {
            PlayerPrefs.SetInt(OPTION_CAMERA_MODE, (int)mode);
            if (OnCameraModeChanged != null) {
                OnCameraModeChanged(mode);
            }
        }
    }

    public static CameraTarget.Mode GetCameraMode() {
        if (PlayerPrefs.HasKey(OPTION_CAMERA_MODE)) {
            return (CameraTarget.Mode)PlayerPrefs.GetInt(OPTION_CAMERA_MODE);
        }

        return DefaultCameraMode;
    }

    /// <summary>
    /// Steps from ChaseFar to ChaseClose to Cockpit and back to ChaseFar, and any other mode
    /// restarts at ChaseFar. Because the default is ChaseFar, the first call on a fresh install
    /// selects ChaseClose.
    /// </summary>
    public static void CycleCameraMode() {
        CameraTarget.Mode mode = GetCameraMode();
        switch (mode) {
            case CameraTarget.Mode.ChaseClose:          { SetCameraMode(CameraTarget.Mode.Cockpit);     break; }
            case CameraTarget.Mode.ChaseFar:            { SetCameraMode(CameraTarget.Mode.ChaseClose);  break; }
            case CameraTarget.Mode.Cockpit:             { SetCameraMode(CameraTarget.Mode.ChaseFar);    break; }
            default:                                    { SetCameraMode(CameraTarget.Mode.ChaseFar);    break; }
        }
    }

	public static bool GetMusic() {
		return GetOption(OPTION_MUSIC, true);
	}

	/// <summary>
	/// On a fresh install GetMusic returns the default true, so SetMusic(true) does nothing and
	/// only SetMusic(false) stores a key.
	/// </summary>
	public static void SetMusic(bool value) {
		bool previousValue = GetMusic();
		if (previousValue != value) {
			SetOption(OPTION_MUSIC, value);

			if (OnMusicChanged != null) {
				OnMusicChanged(value);
			}
		}
	}

    public static bool GetSoundFX() {
		return GetOption(OPTION_SOUND_FX, true);
    }

	public static void SetSoundFX(bool value) {
		bool previousValue = GetSoundFX();
		if (previousValue != value) {
			SetOption(OPTION_SOUND_FX, value);
			
			if (OnSoundFXChanged != null) {
				OnSoundFXChanged (value);
			}
		}
	}

	public static bool GetFacebookConnected()
	{
		return FacebookController.Instance.isConnected;
	}

	/// <summary>
	/// Nothing is stored here; any outcome is reported only through the optional callback handed to
	/// the controller.
	/// </summary>
	public static void SetFacebookConnected(bool value, System.Action<bool> callback = null)
	{
		if (!value)
		{
			FacebookController.Instance.Logout(callback);
		}
		else
		{
			FacebookController.Instance.Login(callback);
		}
	}

	public static bool GetTwitterConnected()
	{
		return TwitterController.Instance.isConnected;
	}

	public static void SetTwitterConnected(bool value, System.Action<bool> callback = null)
	{
		if (!value)
		{
			TwitterController.Instance.Logout(callback);
		}
		else
		{
			TwitterController.Instance.Login(callback);
		}
	}

	public static bool GetReminders()
	{
		return GetOption(OPTION_REMINDERS, true);
	}

	public static void SetReminders(bool value)
	{
		bool previousValue = GetReminders();
		if (previousValue != value)
		{
			SetOption(OPTION_REMINDERS, value);
			
			if (OnRemindersChanged != null)
			{
				OnRemindersChanged (value);
			}
		}
	}

	/// <summary>
	/// A missing key returns the caller's default, and any stored non-zero integer reads as true,
	/// not only 1.
	/// </summary>
	static bool GetOption(string key, bool defaultValue)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			return defaultValue;
		}
		
		return PlayerPrefs.GetInt(key) != 0;
	}
	
	static void SetOption(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
}
