/*
 * Drives a racer's three looping engine sounds (idle, engine, turn) from its engine and steering
 * state. ReloadConfig must run first: it sets the loaded flag and makes RefreshData create or
 * reuse one AudioSource per vehicle clip. Until then, Update returns at once. After that, each
 * frame splits one unit of volume among the three sources by speed and bank, scales it by the
 * mixer and race-FX bus levels, and gives all three the same pitch.
 */
using UnityEngine;

[RequireComponent(typeof(Racer))]
public class RacerAudioController : MonoBehaviour
{
    /// <summary>
    /// Read through the racer's model controller on each access, so it follows whichever model is
    /// currently assigned.
    /// </summary>
    public Vehicle vehicle
    {
        get
        {
            return racer.modelController.vehicle;
        }
    }
    /// <summary>
    /// These stay null until ReloadConfig runs, and Update relies on the loaded flag to avoid
    /// touching them earlier.
    /// </summary>
    AudioSource idle;
    AudioSource engine;
    AudioSource turn;

    public float baseEngingPitch = 1;
    public float maxEnginePitch = 3;
    public AnimationCurve enginePitchCurve;

    [Range(0, 1)]
    public float speed;
    [Range(0, 1)]
    public float bank;
    [Range(0, 1)]
    public float testPitch;
    [Range(0, 1)]
    public float testEngine;
    [Range(0, 1)]
    public float testBank;
    [Range(0, 1)]
    public float testIdle;

    float masterVolume;
    Racer racer;

    /// <summary>
    /// Set by ReloadConfig before RefreshData runs, and never cleared.
    /// </summary>
    bool configLoaded = false;

    void Awake()
    {
        racer = GetComponent<Racer>();
    }

    void RefreshData()
    {
        idle = UpdateSource(vehicle.idleSound, idle);
        engine = UpdateSource(vehicle.engineSound, engine);
        turn = UpdateSource(vehicle.turnSound, turn);
    }

    /// <summary>
    /// Reuses an existing source, so reloading does not pile up components; a null source gets a
    /// new AudioSource added to this GameObject.
    /// </summary>
    AudioSource UpdateSource(AudioClip clip, AudioSource source)
    {
        if(source == null)
        {
            source = this.gameObject.AddComponent<AudioSource>();
        }

        source.clip = clip;
        source.loop = true;
        source.playOnAwake = false;
        source.Play();

        source.minDistance = AudioManager.Instance.engineSoundMinDistance;
        source.maxDistance = AudioManager.Instance.engineSoundMaxDistance;

        // This starting volume only lasts until the next Update, which recomputes each source's
        // volume every frame.
        source.volume = AudioManager.Instance.engineVolume;

        return source;
    }

    private GroupBus sourceBus;

    void Start()
    {
        // The bus is looked up once in Start, which runs before the first Update, so the muted and
        // volume reads in Update can use it.
        sourceBus = MasterAudio.GrabBusByName(AudioManager.BusRaceFX);
    }

    void OnCollisionEnter(Collision collision)
    {
        Racer racer = this.GetComponent<Racer>();

        // Impact sounds play only for the player's racer, and only while the race state is Racing.
        if (racer.isPlayer && RaceController.Instance.state == RaceControllerState.Racing)
        {
            AudioManager.Instance.PlayPlaneImpact();
        }
    }

    public void OnDestroy()
    {
        if (GetComponent<Racer>().isPlayer)
        {
            AudioManager.ReleaseListener();
        }
    }

    void Update()
    {
        // Stops Update from touching the sources before ReloadConfig has created them.
        if(!configLoaded)
        {
            return;
        }

        bool masterMuted = MasterAudio.MixerMuted;
        bool channelMuted = sourceBus.isMuted;
        float masterLevel = MasterAudio.MasterVolumeLevel;
        float sourceLevel = sourceBus.volume;

        // A muted mixer or a muted bus forces 0; otherwise the master level is scaled by the bus
        // volume, for example 0.8 × 0.5 = 0.4.
        masterVolume = ((masterMuted || channelMuted) ? 0 : masterLevel) * sourceLevel;

        // The curve reads the raw engineNormal, while speed below is clamped to 0..1.
        float pitchAdd = Mathf.Lerp(baseEngingPitch, maxEnginePitch, enginePitchCurve.Evaluate(racer.engine.engineNormal));
        speed = Mathf.Clamp01(racer.engine.engineNormal);
        bank = Mathf.Clamp01(Mathf.Abs(racer.turnSmooth));

        // The three volumes always add up to 1 before the master scaling: idle = 1 − s, turn =
        // b·s, engine = s·(1 − b). For s = 0.8 and b = 0.5 this gives 0.2, 0.4 and 0.4.
        idle.volume = 1 - speed;
        turn.volume = bank * (1 - idle.volume);
        engine.volume = speed * (1 - bank);

        // All three sources share the same pitch, so the crossfade keeps them in tune with each
        // other.
        idle.pitch = pitchAdd;
        idle.volume *= masterVolume;

        engine.pitch = pitchAdd;
        engine.volume *= masterVolume;

        turn.pitch = pitchAdd;
        turn.volume *= masterVolume;

        // Copies the final values into the inspector sliders so they can be watched at runtime.
        testEngine = engine.volume;
        testIdle = idle.volume;
        testBank = turn.volume;
        testPitch = pitchAdd;
    }

    public void ReloadConfig()
    {
        configLoaded = true;

        RefreshData();
    }
}
