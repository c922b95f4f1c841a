/*
 * Pause menu that reports its choices through static handlers, which stay null until assigned.
 * Resume closes the menu and then calls OnResume. Restart and quit ask for confirmation first, and
 * quit also waits for a fade-out before closing the menus and calling OnQuit.
 */
using UnityEngine;


public class PauseUIController : MonoBehaviour {
	public delegate void OnPauseOperationHandler();
	public static OnPauseOperationHandler OnRestart;
	public static OnPauseOperationHandler OnQuit;
	public static OnPauseOperationHandler OnResume;
	public void OnClick_Resume() {
		GlobalUI.Back(false);
		if (OnResume != null) {
			OnResume();
		}
	}

	public void OnClick_Restart() {
		Dialogs.PauseMenuRestart(()=>{
			DialogManager.Dismiss();
			GlobalUI.Back(false);
			if (OnRestart != null) {
				OnRestart();
			}
		});
	}
	
	public void OnClick_Quit() {
		Dialogs.PauseMenuQuit(()=>{
			GlobalUI.FadeOut(()=>{
				GlobalUI.Back(true);
				//make sure to close
				DialogManager.Dismiss();
				if (OnQuit != null) {
					OnQuit();
				}
			});
		});
	}
	
	void OnPressBack() {
		OnClick_Resume();
	}

	void OnPressAction2() {
		OnClick_Resume();
	}

	public void OnClick_Options() {
		GlobalUI.Options();
	}

	public void OnClick_Camera() {
		OptionsManager.CycleCameraMode();
	}

	/// <summary>
	/// Switches between Tilt and Tap; any other mode is left as it is.
	/// </summary>
	public void OnClick_Controls() {
		var mode = OptionsManager.GetControlMode();
		switch (mode) {
		case ControlMode.Tilt:
			OptionsManager.SetControlMode(ControlMode.Tap);
			break;
		case ControlMode.Tap:
			OptionsManager.SetControlMode(ControlMode.Tilt);
			break;
		}
	}
}
