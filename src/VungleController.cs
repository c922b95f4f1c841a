/*
 * Singleton wrapper around the Vungle SDK that plays a video ad and reports the outcome through an
 * AdController.VideoCallback. ShowAdvert stores the callback and displays an ad if one is
 * available; otherwise it reports failure right away. The SDK's started event sets isOpen and the
 * ended event clears it and reports success. While isOpen, Update counts down a timeout so the
 * caller still gets an answer if the end event never arrives. ProcessCallback clears the stored
 * callback before invoking it, so each request is answered at most once.
 */
using UnityEngine;

public class VungleController:MonoBehaviour {

    public string iosKey;
    public string androidKey;

    /// <summary>
    /// Set only by the ad-started event; it gates both the timeout countdown and the handling of
    /// the end event.
    /// </summary>
    bool isOpen = false;

    public static VungleController Instance { get; private set; }

    public bool canShowAdvert {
        get { return Vungle.isAdvertAvailable(); }
    }

    /// <summary>
    /// Seconds allowed between the ad starting and the end event arriving.
    /// </summary>
    float timeout = 8;
    float currTimeout;

    AdController.VideoCallback callback;

    public void ShowAdvert(AdController.VideoCallback c)
    {
        // A new request replaces any earlier callback that has not been answered.
        callback = c;
        if (canShowAdvert)
        {
            Debug.Log("Can show advert");
            // The timer is reset here, but the countdown only starts once the started event sets
            // isOpen.
            currTimeout = timeout;
            Vungle.displayAdvert(false);
        }
        else
        {
            Debug.LogWarning("Impact is no longer available");
            // An unavailable ad is reported as not successful and skipped.
            ProcessCallback(false, true);
        }
    }

    void ProcessCallback(bool success, bool skipped)
    {
        Debug.Log("Processing callback");
        if (callback != null)
        {
            var cb = callback;
            callback = null;
            Debug.Log("About to call callback");
            cb(success,skipped);
        }
    }


    void BindEvents()
    {
        Debug.Log("Binding Vungle events");
        Vungle.onAdStartedEvent += Vungle_onAdStartedEvent;
        Vungle.onAdEndedEvent += Vungle_onAdEndedEvent;
        Vungle.onAdViewedEvent += Vungle_onAdViewedEvent;
    }

    void UnbindEvents()
    {
        Debug.Log("Unbinding Vungle events");
        Vungle.onAdStartedEvent -= Vungle_onAdStartedEvent;
        Vungle.onAdEndedEvent -= Vungle_onAdEndedEvent;
        Vungle.onAdViewedEvent -= Vungle_onAdViewedEvent;
    }

    void OnDestroy()
    {
        if (Instance != this)
            return;

        Debug.Log("Destroying Everyplay");

        Instance = null;

        UnbindEvents();
    }

    void Awake()
    {
        if (Instance != null)
            return;

        Debug.Log("Starting Vungle");


        Instance = this;

        BindEvents();
        Vungle.init(androidKey, iosKey);

    }




    void Update()
    {

        if (isOpen)
        {
            // At 60 fps each frame takes about 0.0167 s, so the 8 second limit runs out after
            // roughly 480 frames and the caller gets (false, true).
            currTimeout -= Time.deltaTime;
            if (currTimeout <= 0)
            {
                Debug.LogWarning("Vungle timed out on sending the return event");
                isOpen = false;
                ProcessCallback(false, true);
            }
        }
    }

    void Vungle_onAdViewedEvent(double watched, double duration)
    {
        Debug.Log("Vungle video watched " + watched + " : " + duration);
    }

    void Vungle_onAdEndedEvent()
    {
        Debug.Log("Vungle video ended");
        // An end event with no started event before it, or one that arrives after the timeout, is
        // ignored.
        if (isOpen)
        {
            isOpen = false;
            ProcessCallback(true, false);
        }
    }

    void Vungle_onAdStartedEvent()
    {
        isOpen = true;
        Debug.Log("Vungle video started");
    }

    void OnVideoCompleted(string rewardKey, bool skipped)
    {
        Debug.Log("Everyplay Video Complete: " + (skipped ? "skipped" : "watched"));
        isOpen = false;
        ProcessCallback(true, skipped);
    }



}
