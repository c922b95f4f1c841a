/*
 * PlayMaker action that shows or hides a TweenToggle on entering the state and finishes once the
 * toggle stops tweening; with no toggle it finishes at once.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Tail Drift")]
public class TweenToggleAction : FsmStateAction
{
    public enum State
    {
        Hide = 1,
        Show = 2
    }

    public TweenToggle toggle;
    public State state = State.Hide;

    // Code that runs when entering the state.
    public override void OnEnter()
    {
        if (toggle == null)
        {
            Finish();
            return;
        }

        if (state == State.Hide)
        {
            toggle.Hide(false);
        }
        else
        {
            toggle.Show(false);
        }
    }

    // Code that runs every frame.
    public override void OnUpdate()
    {
        // Finishes as soon as the toggle is absent or idle.
        if(toggle!=null&&toggle.isTweening)
        {
            return;
        }
        Finish();
    }

}
