/*
 * Declares the push delegate types for payloads, tokens and errors, and two per-platform
 * components that expose events of those types. The controller's handlers only log registration
 * success, registration failure and received payloads. Awake and OnDestroy call BindEvents and
 * UnbindEvents, whose bodies are empty as shown, so nothing here attaches those handlers to the
 * platform events.
 */
using UnityEngine;

public class PushNotificationsIOS : MonoBehaviour
{
	public event PushWooshController.OnPushReceivedHandler onPushReceived;
	public event PushWooshController.OnPushRegistrationSuccessfulHandler onRegistationSuccess;
	public event PushWooshController.OnPushRegistrationFailed onRegistationFailed;
}

public class PushNotificationsAndroid : MonoBehaviour
{
	public event PushWooshController.OnPushReceivedHandler onPushReceived;
	public event PushWooshController.OnPushRegistrationSuccessfulHandler onRegistationSuccess;
	public event PushWooshController.OnPushRegistrationFailed onRegistationFailed;
}

public class PushWooshController : MonoBehaviour {
	public delegate void OnPushReceivedHandler(string payload);
	public delegate void OnPushRegistrationSuccessfulHandler(string token);
	public delegate void OnPushRegistrationFailed(string error);
    
	void BindEvents() {
	}
	
	void UnbindEvents() {
	}
	
	void PushWooshController_onRegistationSuccess(string token) {
		Debug.Log ("Registration successful with token " + token);
	}
	
	void PushWooshController_onRegistationFailed(string error) {
		Debug.LogError ("Registration failed with error " + error);
	}
	
	/// <summary>
	/// Logs a short notice first, then the raw payload string on its own line.
	/// </summary>
	void PushWooshController_onPushReceived(string payload) {
		Debug.Log ("Push received");
        Debug.Log(payload);
	}
	
	void Awake() {
		BindEvents();
	}
	
	void OnDestroy() {
        UnbindEvents();
	}
}
