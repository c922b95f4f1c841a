/*
 * PlayMaker state action that, on entry, optionally discards the focused control group unless it
 * is this one, focuses this group, optionally applies its default control, then finishes.
 */
using UnityEngine;

using HutongGames.PlayMaker;

[ActionCategory("Tail Drift")]
public class ControlGroupFocusAction : FsmStateAction {

	public ControlGroup group;
	public bool discardPreviousFocus;
	public bool setDefaultControl;

	public override void OnEnter ()
	{
		// Discard the focused control group!
		if(discardPreviousFocus && ControlGroup.focused != null && ControlGroup.focused != group)
			ControlGroup.focused.Discard();
		
		group.Focus();
		if(setDefaultControl) {
			group.SetDefaultControl();
		}
		
		Finish();
	}
}
