/*
 * PlayMaker state action that reapplies a control group's default control on entry and finishes at
 * once.
 */
using UnityEngine;

using HutongGames.PlayMaker;

[ActionCategory("Tail Drift")]
public class ControlGroupResetDefaultAction : FsmStateAction {

	public ControlGroup group;

	public override void OnEnter ()
	{
		group.SetDefaultControl();
		Finish();
	}
}
