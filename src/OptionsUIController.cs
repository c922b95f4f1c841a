/*
 * Options menu that copies stored settings into its toggles each time it opens and writes each
 * toggle change back. Refresh sets both value and startsActive from OptionsManager and the
 * profile. It registers the change handlers by method name only once, so reopening adds no
 * duplicates. The social toggles request a connect or disconnect and restore the toggle if the
 * callback reports failure.
 */
using UnityEngine;

[RequireComponent(typeof(UIMenuController))]
public class OptionsUIController : MonoBehaviour {
	UIMenuController controller;

	public UIToggle musicEnabled;
	public UIToggle soundEnabled;
	public UIToggle facebookConnected;
	public UIToggle twitterConnected;
	public UIToggle adFree;
	public UIToggle enableReminded;
	
	bool eventsRegistered = false;
	// Use this for initialization
	void Start(){
		controller =  GetComponent<UIMenuController>();
	}

	public void OnClickClose() {
		GlobalUI.Back(false);
	}

	void OnMenuOpen() {
		Refresh();
	}

	/// <summary>
	/// On the first open the values are set before any handler is added, so that first sync does
	/// not call the OnChange methods.
	/// </summary>
	void Refresh() {
		musicEnabled.value = OptionsManager.GetMusic();
		soundEnabled.value = OptionsManager.GetSoundFX();
		facebookConnected.value = OptionsManager.GetFacebookConnected();
		twitterConnected.value = OptionsManager.GetTwitterConnected();
		enableReminded.value = OptionsManager.GetReminders();
		adFree.value = ProfileManager.adFreeUnlocked;

		musicEnabled.startsActive = OptionsManager.GetMusic();
		soundEnabled.startsActive = OptionsManager.GetSoundFX();
		facebookConnected.startsActive = OptionsManager.GetFacebookConnected();
		twitterConnected.startsActive = OptionsManager.GetTwitterConnected();
		enableReminded.startsActive = OptionsManager.GetReminders();
		adFree.startsActive = ProfileManager.adFreeUnlocked;

		if (!eventsRegistered) {
			eventsRegistered = true;
			musicEnabled.onChange.Add(new EventDelegate() {
				target = this, methodName = "OnChange_Music"
			});
			soundEnabled.onChange.Add(new EventDelegate() {
				target = this, methodName = "OnChange_SoundFX"
			});
			facebookConnected.onChange.Add(new EventDelegate() {
				target = this, methodName = "OnChange_Facebook"
			});
			twitterConnected.onChange.Add(new EventDelegate(){
				target = this, methodName = "OnChange_Twitter"
			});
			enableReminded.onChange.Add(new EventDelegate() {
				target = this, methodName = "OnChange_Reminders"
			});
			adFree.onChange.Add(new EventDelegate(){
				target = this, methodName = "OnChange_AdFree"
			});
		}
	}

	public void OnChange_Music() {
		OptionsManager.SetMusic(musicEnabled.value);
	}

	public void OnChange_SoundFX() {
		OptionsManager.SetSoundFX(soundEnabled.value);
	}
	
	public void OnChange_Reminders() {
		OptionsManager.SetReminders(enableReminded.value);
	}

	public void OnChange_AdFree() {
		ProfileManager.adFreeUnlocked = adFree.value;
	}

	/// <summary>
	/// currentSetting is captured before the request. For example, switching from off to on with a
	/// false result puts the toggle back to off.
	/// </summary>
	public void OnChange_Facebook() {
		var value = facebookConnected.value;
		var currentSetting = OptionsManager.GetFacebookConnected();
		if (value != currentSetting) {
			OptionsManager.SetFacebookConnected(value, (result) => {
				Debug.Log ("Facebook connect: " + result);
				if (!result) {
					facebookConnected.value = currentSetting;
				}
			});
		}
	}
	
	public void OnChange_Twitter() {
		var value = twitterConnected.value;
		var currentSetting = OptionsManager.GetTwitterConnected();
		if (value != currentSetting) {
			OptionsManager.SetTwitterConnected(value, (result) => {
				if (!result) {
					twitterConnected.value = currentSetting;
				}
			});
		}
	}

	/// <summary>
	/// Shows a restoring dialog. On completion it dismisses that dialog, then opens a success or
	/// failure dialog.
	/// </summary>
	public void OnClick_RestorePurchases() {
		Dialogs.RestoringPurchases();
		StoreController.Instance.RestorePurchases((success) => {
			Debug.Log("Dismissing");
			DialogManager.Dismiss();
			if (success) {
				Dialogs.RestoringPurchasesSuccessful();
			} else {
				Dialogs.RestoringPurchasesFailed();
			}
		});
	}
}
