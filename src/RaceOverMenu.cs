/*
 * The end-of-race menu. When the race ends, it passes the race controller's current result to
 * GlobalUI.EventOver. Its buttons either return with that result through TitleUI or load the event
 * again. Show and Hide play its TweenToggle.
 */
using UnityEngine;

public class RaceOverMenu : MonoBehaviour
{
    private TweenToggle toggleTween;

    private EventResult result;

    private void Awake()
    {
        toggleTween = GetComponent<TweenToggle>();
        RaceController.OnRaceEnd += OnRaceEnd;
    }
    private void OnDestroy()
    {
        RaceController.OnRaceEnd -= OnRaceEnd;
    }

    private void OnRaceEnd(RaceController rc)
    {
        GlobalUI.EventOver(rc.currentResult);        
    }

    public void Show()
    {        
        toggleTween.Show(false);
    }

    public void Hide()
    {
        toggleTween.Hide(false);
    }
    
    public void OnContinueButtonAction()
    {
        var rc = RaceController.Instance;
        // Continue does nothing when no race controller exists.
        if (rc)
        {
            TitleUI.ReturnViaEvent(rc.currentResult);
        }
    }

    public void OnRestartButtonAction()
    {
        TitleUI.LoadEvent(); 
    }

}
