/*
 * Static shortcuts onto UIMenuRoot.Global for opening menus by MenuType, closing the active one,
 * and black screen fades. Shop opens only after CheckInternet passes. EventOver stores the result
 * on PlayState.current before opening the EventOver menu. The parameterless fade overloads fix the
 * duration at 0.4 seconds, and FadeIn also waits a 0.3 second delay.
 */
using UnityEngine;

public static class GlobalUI
{
    /// <summary>
    /// Deactivates every registered menu GameObject directly instead of closing menus through
    /// CloseActive.
    /// </summary>
    public static void MakeSureShitIsClosed()
    {
		foreach(var kv in UIMenuRoot.Global.menus)
		{
			kv.Value.gameObject.SetActive(false);
		}
    }

    public static void Options()
    {
		UIMenuRoot.Global.Open(MenuType.Options);
    }

    public static void Shop()
    {
	    if(Dialogs.CheckInternet())
	    {
			UIMenuRoot.Global.Open(MenuType.Shop);
	    }
    }

    public static void InputTrap()
    {
		UIMenuRoot.Global.Open(MenuType.InputTrap);
    }

    public static void Pause()
    {
		UIMenuRoot.Global.Open(MenuType.Pause);
    }

    public static void BoostShop()
    {
		UIMenuRoot.Global.Open(MenuType.BoostShop);
    }

    public static void EventOver(EventResult eventResult)
    {
        PlayState.current.SetEventResult(eventResult);
		UIMenuRoot.Global.Open(MenuType.EventOver);
    }

    public static void EventSummary()
    {
		UIMenuRoot.Global.Open(MenuType.EventSummary);
    }

    public static void Back(bool immediate=false)
    {
	    UIMenuRoot.Global.CloseActive(immediate);
    }
    
    public static void FadeIn(float duration, float delay, System.Action callback = null)
    {
		UIMenuRoot.Global.fader.FadeIn(Color.black, duration, delay, callback);
    }
    
    public static void FadeIn(System.Action callback = null)
    {
		UIMenuRoot.Global.fader.FadeIn(Color.black, 0.4f, 0.3f, callback);
    }

    public static void FadeOut(float duration, System.Action callback = null)
    {
		UIMenuRoot.Global.fader.FadeOut(Color.black, duration, callback);
    }
    
    public static void FadeOut(System.Action callback = null)
    {
		UIMenuRoot.Global.fader.FadeOut(Color.black, 0.4f, callback);
    }

    /// <summary>
    /// Uses black at 0.4 seconds and forwards onFadeOut and onClick to the fader as given.
    /// </summary>
    public static void FadeOutIn(System.Action onFadeOut = null, System.Action onClick = null)
    {
		UIMenuRoot.Global.fader.FadeOutIn(Color.black, 0.4f, onFadeOut, onClick);
    }

    public static void FadeOutIn(Color colour, float duration, System.Action onFadeOut = null, System.Action onClick = null)
    {
		UIMenuRoot.Global.fader.FadeOutIn(colour, duration, onFadeOut, onClick);
    }

    public static bool isOpen
    {
		get
		{
			return UIMenuRoot.Global.isOpen;
		}
	}
}
