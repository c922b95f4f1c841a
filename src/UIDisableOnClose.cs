/*
 * Releases its menu back to the root when the menu closes, either at once or after closeDelay
 * seconds; reopening before the delay ends cancels the release.
 */
using UnityEngine;

[RequireComponent(typeof(UIMenuController))]
public class UIDisableOnClose : MonoBehaviour
{
	private UIMenuController controller;
	/// <summary>
	/// Because this starts at 3, Update releases the menu about 3 s after load unless OnMenuOpen
	/// zeroes it first.
	/// </summary>
	private float closeTimer = 3; 

	public float closeDelay = 0;
	// Use this for initialization
	void Start ()
	{
		this.controller = GetComponent<UIMenuController>();
	}

    private void OnMenuOpen()
    {
        if (closeTimer > 0)
            closeTimer = 0;
    }

	void OnMenuClose()
	{
        if (closeDelay <= 0)
		    controller.root.Release(controller);
        else
            closeTimer = closeDelay;
	}

	void Update()
	{
		if (closeTimer > 0)
		{
			closeTimer -= Time.deltaTime;

			if (closeTimer <= 0)
			{
				closeTimer = 0;
				controller.root.Release(controller);
			}
		}
	}
}
