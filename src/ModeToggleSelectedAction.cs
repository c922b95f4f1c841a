/*
 * PlayMaker state action that sets a UIModeToggle's selected state on entry and finishes
 * immediately.
 */
using UnityEngine;

using HutongGames.PlayMaker;

[ActionCategory("Tail Drift")]
public class ModeToggleSelectedAction : FsmStateAction {

	public UIModeToggle toggle;
	public bool selected;

	public override void OnEnter ()
	{
		toggle.setSelected(selected);
		Finish();
	}
}
