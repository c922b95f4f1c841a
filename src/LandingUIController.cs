/*
 * Title landing menu. Opening it starts a store product fetch when none is running and no data is
 * held, then loads play-now data. Its buttons route to title screens, and Back asks for
 * confirmation before quitting.
 */
using UnityEngine;

[RequireComponent(typeof(UIMenuController))]
public class LandingUIController : MonoBehaviour {
	UIMenuController controller;
	// Use this for initialization
	void Start(){
		controller = GetComponent<UIMenuController>();
	}
	void OnPressBack() {
		Dialogs.ConfirmQuit(() => {
			Debug.Log("Quitting Game");
			Application.Quit();
		});
	}

	void OnMenuOpen() {
		if (!StoreController.Instance.isFetching && !StoreController.Instance.hasProductData) StoreController.Instance.Fetch(null);
		
		PlayState.current.LoadPlayNowData();
	}
	
	public void OnPlayNow() {
		TitleUI.LoadEvent();
	}
	
	public void OnLeague() {
		TitleUI.LeagueSelect(false);
	}
	
	public void OnOptions() {
		GlobalUI.Options();
	}

	public void OnCredits() {
		TitleUI.Credits();
	}

	public void OnClassSelect() {
		TitleUI.ClassSelect();
	}

	/// <summary>
	/// Opens the external page and then quits the application.
	/// </summary>
	public void OnFacebook() {
		Application.OpenURL("http://facebook.racer.example");
		Application.Quit();
	}

	public void OnGreenlight() {
		Application.OpenURL("http://greenlight.racer.example");
		Application.Quit();
	}

	
	
}
