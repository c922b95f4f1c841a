/*
 * Fades the view in or out by running a tinted full-screen sprite through an alpha tween, with
 * one-shot callbacks for completion and for clicks on the sheet. FadeOut plays the tween in
 * reverse and FadeIn plays it forward. onTweenFinished decides what follows: after a fade in it
 * hides the sheet, and after a FadeOutIn fade out it starts the fade in at once, reusing the same
 * duration.
 */
using System;
using UnityEngine;

public class UIFader : MonoBehaviour
{
    public UISprite sheet;
    public TweenAlpha tween;

    public bool autoFadeIn { get; set; }
    private bool isFadeIn;
    private bool autoFadeOut;

    System.Action _fadeCompleteCallback;
    System.Action _clickCallback;

    void Start()
    {

    }
	
    public void onTweenFinished()
    {
        if (isFadeIn)
        {
            autoFadeIn = false;
            gameObject.SetActive(false);
        }
        else if (autoFadeIn)
        {
            autoFadeIn = false;
            isFadeIn = true;
            tween.PlayForward();
        }

        // Each callback fires once and is then cleared. In FadeOutIn, the fade-out callback fires
        // here at the end of the fade out, so nothing fires when the chained fade in ends.
        if(_fadeCompleteCallback != null)
        {
            _fadeCompleteCallback();
            _fadeCompleteCallback = null;
        }
    }

    public void TurnOnSplash(Color color)
    {
        sheet.color = color;
        this.gameObject.SetActive(true);
        // With the tween disabled, the sheet stays shown in this colour until a fade call enables
        // the tween again.
        tween.enabled = false;
    }

    public void OnClick()
    {
        if(_clickCallback != null)
        {
            _clickCallback();
            _clickCallback = null;
        }
    }

    public void FadeOutIn(Color colour, float duration, Action fadeOutCompleteCallback = null, Action clickCallback = null)
    {
        autoFadeIn = true;

        FadeOut(colour, duration, fadeOutCompleteCallback, clickCallback);
    }

    public void FadeIn(Color color, float duration, float delay, Action completeCallback = null, Action clickCallback = null)
    {
        gameObject.SetActive(true);
        _clickCallback = clickCallback;
        _fadeCompleteCallback = completeCallback;

        sheet.color = color;
        tween.duration = duration;
        isFadeIn = true;
        tween.enabled = true;
        tween.delay = delay;
        tween.PlayForward();
        // The reset comes after the direction is chosen, so the tween restarts from that
        // direction's start even if a fade was still running.
        tween.ResetToBeginning();
    }

    public void FadeOut(Color color, float duration, Action completeCallback = null, Action clickCallback = null)
    {
        gameObject.SetActive(true);
        _clickCallback = clickCallback;
        _fadeCompleteCallback = completeCallback;

        sheet.color = color;
        tween.delay = 0;
        tween.duration = duration;
        isFadeIn = false;
        tween.enabled = true;
        tween.PlayReverse();
        tween.ResetToBeginning();
    }
}
