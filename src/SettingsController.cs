/*
 * Static music, sound and control type settings stored in PlayerPrefs under SETTINGS_ keys,
 * separate from the keys OptionsManager uses.
 */
using UnityEngine;

public class SettingsController : MonoBehaviour {
    void Awake () {
    }

    public static bool enableMusic {
        get {return GetBool("SETTINGS_ENABLE_MUSIC");}
        set {SetBool("SETTINGS_ENABLE_MUSIC", value);}
    }

    public static bool enableSound {
        get {return GetBool("SETTINGS_ENABLE_SOUND");}
        set {SetBool("SETTINGS_ENABLE_SOUND", value);}
    }
    
    public static ControlType controlType {
        // A missing key gives null, which ?? turns into control type 0.
        get {return (ControlType)(GetInt("SETTINGS_CONTROL_TYPE") ?? 0);}
        set {SetInt("SETTINGS_CONTROL_TYPE", (int)value);}
    }

    // BOOLS
    static bool GetBool (string key) {
        // Only a stored 1 reads true, and a missing key reads false, so music and sound start
        // disabled.
        if(PlayerPrefs.HasKey(key)) {
            return PlayerPrefs.GetInt(key) == 1;
        }

        return false;
    }

    static void SetBool (string key, bool value) {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    // INTS
    static int? GetInt (string key) {
        if (PlayerPrefs.HasKey(key)) {
            return PlayerPrefs.GetInt(key);
        }

        return null;
    }
    
    static void SetInt (string key, int value) {
        PlayerPrefs.SetInt(key, value);
    }
}
