/*
 * Takes steering from ControlManager when input is allowed. An action press uses the ability and,
 * when a HUD exists, plays its animation.
 */
using UnityEngine;

public class DeviceControls : PlayerControls 
{
	protected override void UpdateInput()
	{
		if(ControlManager.AllowInput)
		{
			inputSteer = ControlManager.Turn;

			if(ControlManager.ActionPressed)
			{
                ActivateAbility();
				HUDController hc = HUDController.Instance;
				if (hc)
				{
					hc.abilityHUD.PlayActivateAnimation();
				}
			}
		}
	}
}
