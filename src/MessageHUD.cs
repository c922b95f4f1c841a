/*
 * Holds the upper and lower message controllers and shows or hides the whole message panel through
 * the TweenToggle on the same object, which is fetched again on each call.
 */
using UnityEngine;

public class MessageHUD : BaseHUD
{
    public MessageController upperMessage;
    public MessageController lowerMessage;

    private TweenToggle toggle;     

    public override void Show()
    {
        toggle = GetComponent<TweenToggle>();
        if (toggle == null)
        {
            Debug.LogError("Null Toggle");
        }

        toggle.Show(false);
    }
    public override void Hide()
    {
        toggle = GetComponent<TweenToggle>();
        if (toggle == null)
        {
            Debug.LogError("Null Toggle");
        }
        toggle.Hide(false);
    }

    private void OnRaceEnd(RaceController raceController)
    {
        Hide();
    }



}
