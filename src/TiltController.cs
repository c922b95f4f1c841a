/*
 * Turns device tilt into a steering value in [-1, 1], read through the static
 * TiltController.value. Awake picks gyroscope mode when the device supports it and accelerometer
 * mode otherwise. While enabled, each Update smooths either the gravity x component or the frame's
 * time-weighted x acceleration with SmoothDamp, scales it by tiltSensativity and clamps it; when
 * disabled the value is 0. The static enabled and value properties forward to the single
 * registered Instance.
 */
using UnityEngine;

public class TiltController : MonoBehaviour {

    
    public enum TiltControlMode
    {
        Acceleration,
        Gyroscope
    }

    /// <summary>
    /// Static, so it is chosen by whichever instance registers first.
    /// </summary>
    private static TiltControlMode mode;


    /// <summary>
    /// The default of -1 flips the sign. A larger magnitude saturates sooner: a smoothed 0.3 gives
    /// -0.3 at -1 but clamps to -1 at -4.
    /// </summary>
    public float tiltSensativity = -1;

    /// <summary>
    /// SmoothDamp smoothing time in seconds; smaller values follow tilt faster.
    /// </summary>
    public float accelerationSmoothing = 0.2f;
    public float currentValue;

    public float gyroSmoothing = 0.1f;




    Gyroscope gyro;

    private float gyroSmoothingVelocity;
    private float currentGyro;

    private float accelerationSmoothingVelocity;
    private float currentAcceleration;


    /// <summary>
    /// With no instance the getter reports false, and the setter logs an error and does nothing.
    /// </summary>
    public static bool enabled {
        get { return Instance == null ? false : Instance.isEnabled; }
        set 
        {
            if (Instance == null)
            {
                Debug.LogError("TiltController has not been created");
                return;
            }
            Instance.isEnabled = value; 

        }
    }

    public static float value {
        get { return Instance == null ? 0 : (enabled ? Instance.currentValue : 0); }
    }

    static TiltController Instance { get; set; }

    bool _isEnabled;
    /// <summary>
    /// The setter activates the GameObject so that Update keeps running. In gyroscope mode it also
    /// switches Input.gyro on or off to match.
    /// </summary>
    public bool isEnabled {
        get { return _isEnabled; }
        set
        {
            Instance.gameObject.SetActive(true);
            _isEnabled = value;
            if (mode == TiltControlMode.Gyroscope)
            {
             Input.gyro.enabled = _isEnabled;
            }

        }
    }



    void OnDestroy()
    {
        if (Instance != this)
            return;

        Instance = null;
    }

    void Awake()
    {
        if (Instance != null)
            return;

        Instance = this;

        mode = SystemInfo.supportsGyroscope ? TiltControlMode.Gyroscope : TiltControlMode.Acceleration;

        if (mode == TiltControlMode.Gyroscope)
        {
            gyro = Input.gyro;

        }
    }

    void Update () {
        if (isEnabled)
        {
            switch (mode)
            {
                case TiltControlMode.Acceleration:
                    float targetAcceleration = 0;
                    float period = 0;
                    if (Input.accelerationEventCount > 0)
                    {
                        // Averages x acceleration over the frame's events, each weighted by its
                        // deltaTime. Two events of x=0.5 at 0.02 s give 0.5. With no events the
                        // target is 0 and the value eases back to centre.
                        foreach (var e in Input.accelerationEvents)
                        {
                            targetAcceleration += e.acceleration.x * e.deltaTime;
                            period += e.deltaTime;
                        }
                        // Guards against dividing by zero when every event reports a deltaTime of
                        // 0.
                        if (period > 0)
                        {
                            targetAcceleration /= period;
                        }
                    }
                    
                    
                    // The velocity field persists between frames because SmoothDamp needs it to
                    // carry momentum.
                    currentAcceleration = Mathf.SmoothDamp(currentAcceleration,targetAcceleration, ref accelerationSmoothingVelocity,accelerationSmoothing);
                    currentValue = Mathf.Clamp(currentAcceleration * tiltSensativity, -1, 1);
                    break;
                case TiltControlMode.Gyroscope:
                    float gv = gyro.gravity.x;
                    currentGyro = Mathf.SmoothDamp(currentGyro,gv, ref gyroSmoothingVelocity,gyroSmoothing);
                    currentValue = Mathf.Clamp(currentGyro * tiltSensativity, -1, 1);

                    break;
            }
           
        }
        else
        {
            // Only the output is reset. The smoothed state is kept, so on re-enabling, smoothing
            // resumes from the old reading rather than from 0.
            currentValue = 0;
        }
    }

}
