/*
 * PlayMaker state action that blocks global input and sets the plane select controller's
 * blockInput flag while its state is active. It releases both on exit.
 */
using UnityEngine;

using HutongGames.PlayMaker;

[ActionCategory("Tail Drift")]
public class PlaneSelectBlockInput : FsmStateAction {

	public override void OnEnter ()
	{
		var uiController = Object.FindObjectOfType<PlaneSelectController>();
		ControlManager.BlockInput();
		if(uiController != null)
			Object.FindObjectOfType<PlaneSelectController>().blockInput = true;
		Finish();
	}
	
	public override void OnExit() {
		ControlManager.ReleaseInput();
		var uiController = Object.FindObjectOfType<PlaneSelectController>();
		if(uiController != null)
			Object.FindObjectOfType<PlaneSelectController>().blockInput = false;
	}
}
