/*
 * Singleton wrapper for social login and posting, built around one pending modal request.
 * StartModalRequest shows a please-wait dialog and stores a callback; CompleteModalRequest
 * dismisses any open dialog and hands the stored callback a success flag once. The
 * FacebookManager_ handler methods map each success or failure report onto CompleteModalRequest,
 * and the login success handler also raises the static onConnection delegate. isConnected and
 * hasPermission return false in the code shown, so hasExtendedPersmissions is false and
 * PostMessage routes through Login.
 */
using UnityEngine;
using System.Collections.Generic;

using Prime31;

public class FacebookController : MonoBehaviour
{
	public delegate void OnConnectionHandler(bool isConnected);
	/// <summary>
	/// Static, so subscribers hear it whichever component raised it; raised with true by the login
	/// success handler.
	/// </summary>
	public static OnConnectionHandler onConnection;

	static readonly string Permission_PublishActions = "publish_actions";
	static readonly string Permission_PublishStream = "publish_stream";


	/// <summary>
	/// Holds at most one pending request's callback; a second StartModalRequest overwrites the
	/// first without calling it.
	/// </summary>
	System.Action<bool> activeCallback;

	public bool isConnected
	{
		get
		{
			return false;
		}
	}

	public bool hasExtendedPersmissions
	{
		get
		{
            return hasPermission(Permission_PublishActions) && hasPermission(Permission_PublishStream);
		}
	}

	static bool hasPermission(string permission)
	{
        return false;
	}

	/// <summary>
	/// Null means not yet computed; the first read stores false and logs it, later reads return the
	/// cached value without logging.
	/// </summary>
	private bool? _canUsePostComposer;
	private bool canUsePostComposer
	{
		get
		{
			if (_canUsePostComposer != null)
				return _canUsePostComposer.Value;

			_canUsePostComposer = false;
			Debug.Log(string.Concat("Can use facebook post composer: ", _canUsePostComposer.Value));
			return _canUsePostComposer.Value;
		}
	}


	void Init()
	{
	}
	
	public static FacebookController Instance { get; private set; }

	void Awake()
	{
		// Later components neither bind events nor initialise, and are never exposed through
		// Instance.
		if (Instance != null)
		{
			return;
		}
	
		Instance = this;

		BindEvents();

		Init();
	}


	void OnDestroy()
	{
		if (Instance != this)
		{
			return;
		}

		UnbindEvents();

		Instance = null;
	}

	void UnbindEvents()
	{
	}

	void BindEvents()
	{
	}

	void CompleteModalRequest(bool success)
	{
		if (DialogManager.isOpen)
		{
			DialogManager.Dismiss(false);
		}

		if (activeCallback != null)
		{
			// Clears the field before invoking, so each callback fires at most once and a callback
			// that starts a new request keeps that new callback.
			var callback = activeCallback;
			activeCallback = null;
			callback(success);
		}
	}

	void StartModalRequest(System.Action<bool> callback)
	{
        Dialogs.PleaseWait();
		activeCallback = callback;
	}

	public void Logout(System.Action<bool> callback = null)
	{
		// Reports success immediately.
		if (callback != null) { callback (true); }
	}

	public void Login(System.Action<bool> callback = null)
	{
		// Without internet the caller gets false at once and no request starts.
		if (!Dialogs.CheckInternet())
		{
			if (callback != null) callback(false);
			return;
		}
	}

	public void RequestExtendedPermissions(System.Action<bool> callback = null)
	{
	}

	public void UpdateFriends()
	{
	}

	public void PostMessage(string title, string message, System.Action<bool> callback = null)
	{
		if (!Dialogs.CheckInternet())
		{
			if (callback != null) callback(false);
			return;
		}

		// Forwards only failures to the caller; a successful result is not passed on.
		System.Action<bool> method = (bool ok) => {
			if (!ok)
			{
				if (callback != null) callback(false);
			}
		};

		if (isConnected)
		{
			method(true);
		}
		else
		{
			Login(method);
		}
	}

	void FacebookManager_preLoginSucceededEvent()
	{
		CompleteModalRequest(true);
		Debug.Log("Facebook Login Succeed");
		if (onConnection != null) onConnection(true);
	}

	void FacebookManager_loginFailedEvent(Prime31.P31Error error)
	{
		CompleteModalRequest(false);
		Debug.LogError(string.Concat("Facebook Login Failed: ", error.message));
	}

	void FacebookManager_shareDialogSucceededEvent(Dictionary<string, object> data)
	{
		CompleteModalRequest(true);
		Debug.Log("Facebook Share Dialog Success");
		foreach (var kv in data)
		{
			Debug.Log(string.Format("{0}: {1}", kv.Key, kv.Value));
		}
	}

	void FacebookManager_shareDialogFailedEvent(Prime31.P31Error error)
	{
		CompleteModalRequest(false);
		Debug.Log(string.Concat("Facebook Dialog Failed ", error.message));
	}

	void FacebookManager_facebookComposerCompletedEvent(bool result)
	{
		// Completes as success whatever result holds; result is only logged.
		CompleteModalRequest(true);
		Debug.Log(string.Concat("Facebook Composer Complete - ", result));
	}

	void FacebookManager_graphRequestFailedEvent(Prime31.P31Error error)
	{
		CompleteModalRequest(false);
		Debug.Log(string.Concat("Facebook Graph Request Failed ", error.message));
	}

	void FacebookManager_graphRequestCompletedEvent(object data)
	{
		CompleteModalRequest(true);
        // Null data is printed as NULL instead of calling ToString on it.
        string messageString = "Facebook Graph Request Completed " + (data == null ? "NULL" : data.ToString());
		Debug.Log(messageString);
	}

	void FacebookManager_reauthorizationSucceededEvent()
	{
		CompleteModalRequest(true);
		Debug.Log("Facebook Reauthorisationg Complete");
	}

	void FacebookManager_reauthorizationFailedEvent(Prime31.P31Error error)
	{
		CompleteModalRequest(false);
		Debug.Log(string.Concat("Facebook Reauthorisationg Failed ", error.message));
	}

	void FacebookManager_sessionOpenedEvent()
	{
		// Only logs; a pending modal request is left open.
		Debug.Log("Facebook Session Opened");
	}

	void FacebookManager_dialogFailedEvent(Prime31.P31Error error)
	{
		CompleteModalRequest(false);
		Debug.Log(string.Concat("Facebook Dialog Failed ", error.message));
	}

	void FacebookManager_dialogCompletedWithUrlEvent(string result)
	{
		CompleteModalRequest(true);
		Debug.Log(string.Concat("Facebook Dialog Complete with URL ", result));
	}
}
