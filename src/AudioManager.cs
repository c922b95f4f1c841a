/*
 * Central audio service that picks MasterAudio playlists for title, race and race-over screens,
 * keeps MasterAudio master and playlist volumes in line with the sound and music options, and owns
 * the scene's single AudioListener. The Instance getter finds an existing component or
 * instantiates one from ServiceManager's prefab that survives scene loads; Awake destroys any
 * second copy. OnEnable subscribes to OptionsManager's toggle events and OnDisable removes them,
 * each toggle calling Refresh. Every music change runs ChangePlaylistByName, then ResetPlaylist to
 * start the first clip at full playlist volume, then Refresh to reapply the options.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    static AudioManager _Instance;

    public static AudioManager Instance
    {
        get
        {
            // A copy already in the scene is preferred; a new one is built only when none exists,
            // which needs ServiceManager.Instance and its audioManagerPrefab to be set.
            if (_Instance == null)
            {
                var instance = FindObjectOfType<AudioManager>();

                if (instance == null)
                {
                    Debug.Log("Creating new Audio Manager Instance");
                    instance = Instantiate(ServiceManager.Instance.audioManagerPrefab) as AudioManager;
                    instance.transform.parent = ServiceManager.Instance.transform;
                    DontDestroyOnLoad(instance.gameObject);
                    instance.name = "Audio Manager";
                }

                _Instance = instance;
            }

            return _Instance;
        }
    }

    private static readonly string PlaylistTitle = "Title";
    private static readonly string PlaylistRaceGameplay = "Race Gameplay";
    private static readonly string PlaylistRaceOverLoss = "Race Over Loss";
    private static readonly string PlaylistRaceOverWin = "Race Over Win";
    private static readonly string PlaylistRaceOverSuperwin = "Race Over Superwin";

    public static readonly string BusRaceFX = "Race FX";

    public PlaylistController playlist;
    AudioListener listener;

    [Range(0, 1)]
    public float musicVolume = 0.5f;

    [Range(0, 1)]
    public float soundVolume = 1f;
    
    [Range(0, 1)]
    public float engineVolume = 0.8f;
    public float engineSoundMinDistance = 10f;
    public float engineSoundMaxDistance = 15f;

    void Awake()
    {
        // Reading Instance here also registers this component when it is the first one found, so a
        // later copy sees a different Instance and removes its whole GameObject.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        // Reuses any listener already in the scene, else creates one, then keeps it under this
        // object so it persists across loads with the manager.
        listener = FindObjectOfType<AudioListener>();
        if (listener == null)
        {
            listener = new GameObject().AddComponent<AudioListener>();
            listener.name = "Audio Listener";
        }
        DontDestroyOnLoad(listener);
        listener.transform.parent = this.transform;
    }

    void OptionsManager_OnSoundFXChanged(bool isEnabled)
    {
        Refresh();
    }

    void OptionsManager_OnMusicChanged(bool isEnabled)
    {
        Refresh();
    }

    private void Refresh()
    {
        // A disabled option forces the matching volume to 0 rather than muting, e.g. music off
        // gives PlaylistMasterVolume 0 while MasterVolumeLevel keeps soundVolume.
        MasterAudio.MasterVolumeLevel = OptionsManager.GetSoundFX() ? soundVolume : 0;
        MasterAudio.PlaylistMasterVolume = OptionsManager.GetMusic() ? musicVolume : 0;
    }

    void OnEnable()
    {
        OptionsManager.OnMusicChanged += OptionsManager_OnMusicChanged;
        OptionsManager.OnSoundFXChanged += OptionsManager_OnSoundFXChanged;
        Refresh();
    }

    void OnDisable()
    {
        OptionsManager.OnMusicChanged -= OptionsManager_OnMusicChanged;
        OptionsManager.OnSoundFXChanged -= OptionsManager_OnSoundFXChanged;
    }

    void OnDestroy()
    {
        if (_Instance == this)
        {
            Debug.Log("Clearing MasterAudio");
            _Instance = null;
        }
    }

    void Start()
    {
        // Only the surviving singleton applies volumes; a duplicate has already been sent to
        // Destroy by Awake.
        if (_Instance == this)
        {
            Refresh();
        }
    }

    /// <summary>
    /// Moves the listener under parent at its local origin so hearing follows that object; does
    /// nothing before an instance exists.
    /// </summary>
    public static void AttachListener(Transform parent)
    {
        if (_Instance != null)
        {
            if (Instance.listener == null)
                Debug.LogWarning("No listener found");

            Instance.listener.transform.parent = parent;
            Instance.listener.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Returns the listener to the manager after AttachListener, so destroying the previous parent
    /// does not take the listener with it.
    /// </summary>
    public static void ReleaseListener()
    {
        if (_Instance != null)
        {
            Instance.listener.transform.parent = Instance.transform;
            Instance.listener.transform.localPosition = Vector3.zero;
            DontDestroyOnLoad(Instance.listener);
        }
    }

    public void LoadRaceOverLoseMusic()
    {
        MasterAudio.ChangePlaylistByName(PlaylistRaceOverLoss, true);
        ResetPlaylist();

        Refresh();
    }

    public void LoadRaceOverWinMusic()
    {
        MasterAudio.ChangePlaylistByName(PlaylistRaceOverWin, true);
        ResetPlaylist();

        Refresh();
    }

    public void LoadRaceOverSuperwinMusic()
    {
        MasterAudio.ChangePlaylistByName(PlaylistRaceOverSuperwin, true);
        ResetPlaylist();

        Refresh();
    }

    public void LoadTitleMusic()
    {
        Debug.Log("Starting title music");
        MuteMusic(false);
        MasterAudio.ChangePlaylistByName(PlaylistTitle, true);
        ResetPlaylist();
        Refresh();
    }

    public void LoadRaceMusic()
    {
        Debug.Log("Starting race music");

        MasterAudio.ChangePlaylistByName(PlaylistRaceGameplay, true);

        ResetPlaylist();
        
        Refresh();
    }

    public void NextTrack()
    {
        MasterAudio.TriggerNextPlaylistClip();
    }

    public void StopMusic()
    {
        Debug.Log("Stopping race music");
        // Silences by playlist volume only; the next ResetPlaylist, run by every Load*Music
        // method, sets it back to 1.
        playlist.PlaylistVolume = 0;
    }

    public void MuteMusic(bool mute)
    {
        MasterAudio.PlaylistsMuted = mute;
    }

    public void MuteRaceFX(bool mute)
    {
        // Affects only the Race FX bus, leaving music and other buses as they are.
        if (mute)
            MasterAudio.MuteBus(BusRaceFX);
        else
            MasterAudio.UnmuteBus(BusRaceFX);
    }

    public void PlayPlaneImpact()
    {
        Instance.PlaySoundGroup("Plane Impact");
    }

    /// <summary>
    /// Needs playlist set and at least one entry in the current playlist's MusicSettings, since the
    /// clip is read at index 0; unmutes and restarts from that clip.
    /// </summary>
    private void ResetPlaylist()
    {
        Debug.Log("Resetting playlist controller - " 
            + playlist.name + ":" + playlist.CurrentPlaylist.MusicSettings[0].clip.name);
        MuteMusic(false);
        MasterAudio.TriggerPlaylistClip(playlist.CurrentPlaylist.MusicSettings[0].clip.name);
        playlist.PlaylistVolume = 1;
        
        Refresh();
    }

    public void PlaySoundGroup(string group)
    {
        MasterAudio.PlaySound(group);
    }
}
