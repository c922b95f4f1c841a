/*
 * Turns left and right press events into a steering value of −1, 0 or +1, where holding both
 * cancels out to 0.
 */
using UnityEngine;

public class TapControls : PlayerControls
{
    bool leftPressed;
    bool rightPressed;

    private void OnSteerLeft(bool pressed)
    {
        // A press is ignored while inactive; a release always counts, so the key cannot stay
        // pressed.
        if (!pressed || player && this.gameObject.activeInHierarchy)
        {
            if (pressed)
            {
                leftPressed = true;
            }
            else
            {
                leftPressed = false;
            }
        }
    }

    private void OnSteerRight(bool pressed)
    {
        // Follows the same rule as left: a press counts only when the player is set and the
        // GameObject is active, while a release always counts.
        if (!pressed || player && this.gameObject.activeInHierarchy)
        {
            if (pressed)
            {
                rightPressed = true;
            }
            else
            {
                rightPressed = false;
            }
        }
    }

    private void OnTurbo()
    {
        if (this.gameObject.activeInHierarchy)
        {
        }
    }

    protected override void UpdateInput()
    {
        // Holding both directions cancels to straight ahead, not to whichever was pressed last.
        if (leftPressed && rightPressed)
        {
            inputSteer = 0;
        }
        else if (leftPressed)
        {
            inputSteer = -1;
        }
        else if (rightPressed)
        {
            inputSteer = 1;
        }
        else
        {
            inputSteer = 0;
        }
    }
}
