/*
 * PlayMaker action that holds its state, checking each frame, until the carrossel reports no
 * transition running.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Tail Drift")]
public class WaitForPlaneTransitionAction : FsmStateAction
{

    public PlaneCarrossel carrossel;

    // Code that runs every frame.
    public override void OnUpdate()
    {
        if (!carrossel.isTransitioning)
            Finish();
    }

}
