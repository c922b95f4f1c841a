using UnityEngine;
using HutongGames.PlayMaker;

/// <summary>
/// PlayMaker action that finishes at once; enableUpgradeMode is not read.
/// </summary>
[ActionCategory("Tail Drift")]
public class ShowUpgradeAction : FsmStateAction
{
    public bool enableUpgradeMode;
    // Code that runs when entering the state.
    public override void OnEnter()
    {
        Finish();
    }

}
