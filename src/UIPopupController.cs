/*
 * Slides a menu in and out with a position tween, blocking root and ControlManager input while the
 * slide runs. Opening plays the tween forward and closing plays it in reverse. The tween's finish
 * handler restores input and, after a close, releases the menu to its root. Standalone menus skip
 * all root and input handling.
 */
using UnityEngine;

[RequireComponent(typeof(UIMenuController))]
public class UIPopupController : MonoBehaviour
{
    public TweenPosition menuTween;

    private bool isOpen;
    private UIMenuController controller;
   
    // Use this for initialization
	void Start ()
    {
        controller = GetComponent<UIMenuController>();

        menuTween.onFinished.Add(new EventDelegate(OnMoveTweenComplete));
	}

    private void OnMenuOpen(bool immediate)
    {
        if (!enabled)
            return;

        isOpen = true;

        if (!controller.isStandAloneLoad)
        {
            controller.root.EnableInput(false);
            ControlManager.BlockInput();
        }

        // Immediate mode first jumps the tween to its open end, with blockEvent set so the finish
        // handler ignores anything raised by the jump, then plays forward from there.
        if (immediate)
        {
            blockEvent = true;
            menuTween.PlayReverse();
            menuTween.ResetToBeginning();
        }

        blockEvent = false;
        menuTween.PlayForward();
    }

    private void OnMenuClose(bool immediate)
    {
        if (!enabled)
            return;

        isOpen = false;

        if (!controller.isStandAloneLoad)
        {
            controller.root.EnableInput(false);
            ControlManager.BlockInput();
        }

        if (immediate)
        {
            blockEvent = true;
            menuTween.PlayForward();
            menuTween.ResetToBeginning();
        }

        blockEvent = false;
        menuTween.PlayReverse();

        // An immediate close calls the finish handler at once, so input returns and the menu is
        // released without waiting for the tween.
        if (immediate)
            OnMoveTweenComplete();
    }

    bool blockEvent;

    void OnMoveTweenComplete()
    {
        if (blockEvent)
            return;

        if (controller.isStandAloneLoad)
            return;

        if (!isOpen)
        {
            controller.root.EnableInput(true);
            controller.root.Release(controller);
            ControlManager.ReleaseInput();
        }
        else
        {
            controller.root.EnableInput(true);            
            ControlManager.ReleaseInput();
        }
    }
}
