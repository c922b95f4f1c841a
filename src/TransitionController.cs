/*
 * Collects every BaseTransition on its GameObject in Awake and forwards SetTime to each; before
 * Awake, SetTime does nothing.
 */
using UnityEngine;

public class TransitionController : MonoBehaviour 
{
    BaseTransition [] transitions;

    void Awake () {
        transitions = GetComponents <BaseTransition> ();
    }
    
    public void SetTime (float t) 
    {
        if (transitions == null) {
            return;
        }

        foreach (BaseTransition b in transitions) {
            b.SetTime(t);
        }
    }
}
