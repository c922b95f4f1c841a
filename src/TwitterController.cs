/*
 * Singleton MonoBehaviour for posting to Twitter. Post and Login first check connectivity through
 * Dialogs.CheckInternet and report false when offline. Post then continues at once if connected,
 * or else runs Login with a continuation. The login, request and tweet-sheet result handlers all
 * lead into CompleteModalRequest, which dismisses an open dialog and fires the callback stored by
 * StartModalRequest. BindEvents and UnbindEvents are paired with Awake and OnDestroy of the
 * registered instance.
 */
using UnityEngine;
using System;


public class TwitterController : MonoBehaviour
{
    public string twitterKey = "YOUR_TWITTER_CONSUMER_KEY";
    public string twitterSecret = "YOUR_TWITTER_CONSUMER_SECRET";

    /// <summary>
    /// Holds one pending request; StartModalRequest overwrites any earlier one.
    /// </summary>
    private Action<bool> activeCallback;

    public static TwitterController Instance { get; private set; }

    void Init()
    {
    }


    void OnDestroy()
    {
        if (Instance != this)
            return;

        Instance = null;
        UnbindEvents();
    }


    void Awake()
    {
        if (Instance != null)
            return;

        Instance = this;
        BindEvents();

        Init();
    }

    /// <summary>
    /// The nullable caches the answer after the first read; as the getter shows, it resolves to
    /// false.
    /// </summary>
    bool? _canUseTweetSheet;

    bool canUseTweetSheet
    {
        get
        {
            if (_canUseTweetSheet.HasValue)
                return _canUseTweetSheet.Value;
            _canUseTweetSheet = false;
            return _canUseTweetSheet.Value;
        }
    }

    public void Post(string message, Action<bool> callback = null)
    {
        if (!Dialogs.CheckInternet())
        {
            if (callback != null)
                callback(false);
            return;
        }

        // The continuation passed to Login. When it gets false, the caller's callback is told
        // false, as happens when Login finds no internet connection.
        Action<bool> action = (ok) =>
        {
            if (ok)
            {
            }
            else
            {
                if (callback != null)
                    callback(false);
            }
        };


        if (isConnected)
        {
            action(true);
            return;
        }
        else
        {
            Login(action);
        }

    }

    void BindEvents()
    {


    }

    void UnbindEvents()
    {
    }

    public bool isConnected
    {
        get
        {
            // Because this returns false, Post always goes through Login.
            return false;

        }

    }

    void TwitterManager_tweetSheetCompletedEvent(bool result)
    {
        CompleteModalRequest(result);
        Debug.Log("Tweet Sheet Completed - " + result);
    }

    void TwitterManager_requestDidFailEvent(string error)
    {
        CompleteModalRequest(false);
        Debug.LogError("Twitter Request Failed: " + error);
    }

    void TwitterManager_requestDidFinishEvent(object result)
    {
        CompleteModalRequest(true);
        Debug.Log("Twitter Request OK - " + (result == null ? "NULL" : result.ToString()));
    }

    void TwitterManager_loginFailedEvent(string error)
    {
        CompleteModalRequest(false);


        Debug.LogError("Twitter Login Failed: " + error);
    }

    void TwitterManager_loginSucceededEvent(object result)
    {
        CompleteModalRequest(true);
        Debug.Log("Twitter Login OK - " + (result == null ? "NULL" : result.ToString()));
    }


    public void Login(Action<bool> callback = null)
    {
        if (!Dialogs.CheckInternet())
        {
            if (callback != null)
                callback(false);
            return;
        }



    }

    public void Logout(Action<bool> callback = null)
    {

        // Reports success without any check.
        if (callback != null)
            callback(true);


    }



    void CompleteModalRequest(bool success)
    {

        if (DialogManager.isOpen)
            DialogManager.Dismiss(false);
        if (activeCallback != null)
        {
            // The field is cleared before invoking, so each request completes at most once, and a
            // callback that starts a new request does not have that request wiped.
            var cb = activeCallback;
            activeCallback = null;
            cb(success);
        }
    }

    void StartModalRequest(Action<bool> callback)
    {

        // Shows a waiting dialog, which CompleteModalRequest dismisses when the result arrives.
        Dialogs.PleaseWait();

        activeCallback = callback;
    }

}
