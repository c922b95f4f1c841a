/*
 * Shows the player's race place as one of several animated number objects, indexed by place minus
 * one. Position-change events for the player switch the shown number. The previous number plays
 * its hide clip and is deactivated afterward, while the new one is activated and plays its show
 * clip. Show and Hide tween the whole panel.
 */
using System.Collections;
using UnityEngine;

public class RacePositionHUD : BaseHUD 
{
    public AnimationClip positionShow;
    public AnimationClip positionHide;

    public Animation[] positionNumbers;
    private TweenToggle toggle;
    /// <summary>
    /// Holds the index of the number now shown, or -1 before any number has been shown.
    /// </summary>
    private int currentPosition = -1;
    private void OnEnable()
    {
        Racer.OnPositionChange += OnPositionChange;
    }
    private void OnDisable()
    {
        Racer.OnPositionChange -= OnPositionChange;
    }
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
    private void OnPositionChange(Racer racer, int oldPositiion, int newPosition)
    {
        // Places of zero or below are ignored.
        if (racer.isPlayer && newPosition > 0)            
        {
            SetPosition(newPosition);
        }
    }
    public void SetPosition(int value)
    {
        AbstractEvent evt = RaceController.Instance.currentEvent;

        //ajust value to array index
        value--;
        
        // Places beyond the array and repeats of the current place are ignored; e.g. 2nd maps to
        // index 1, and a later 2nd changes nothing.
        if (value < positionNumbers.Length && value != currentPosition)
        {
            // This is skipped for the first place shown, while currentPosition is still -1.
            if (currentPosition >= 0)
            {
                StartCoroutine(HidePosition(currentPosition));
            }

            currentPosition = value;
            ShowPosition(currentPosition);
        }
    }
    private void ShowPosition(int value)
    {
        Animation ani = positionNumbers[value];
        if (ani)
        {
            ani.gameObject.SetActive(true);
            ani.clip = positionShow;
            ani.Play(positionShow.name);
        }
    }

    private IEnumerator HidePosition(int value)
    {
        Animation ani = positionNumbers[value];
        if (ani && ani.gameObject.activeInHierarchy)
        {
            // A show clip that is still running is stopped before the hide clip takes over.
            if (ani.isPlaying)
            {
                ani.Stop();
            }
            ani.clip = positionHide;
            ani.Play(positionHide.name);
            // Deactivates the number only after the hide clip has finished playing, unless it is
            // the position shown again by then.
            yield return new WaitForSeconds(positionHide.length);
            if (value != currentPosition)
                ani.gameObject.SetActive(false);
        }
    }
}
