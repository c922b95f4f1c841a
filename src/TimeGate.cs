/*
 * Reports a single outcome. The first hit on either the gate or its barrier flashes the hit or
 * miss overlay, raises OnGatePassed with true or false, and destroys the object three seconds
 * later. The passed flag makes any later hit do nothing.
 */
using UnityEngine;

public class TimeGate : MonoBehaviour 
{
	public delegate void OnGatePassedHandler(bool gatePassed);
	public static event OnGatePassedHandler OnGatePassed;

	public Gradient overlayGradientHit;
	public Gradient overlayGradientMiss;

	public float overlayDuration = .5f;

	bool passed;
	
	public void OnGateHit(Collider collider)
	{
		if(!passed)
		{
			passed = true;
			OverlayController.Instance.Flash(overlayGradientHit, overlayDuration);

			if(OnGatePassed != null)
				OnGatePassed(true);

			Destroy(gameObject, 3f);
		}
	}

	public void OnBarrierHit(Collider collider)
	{
		if(!passed)
		{
			OverlayController.Instance.Flash(overlayGradientMiss, overlayDuration);
			passed = true;
			if(OnGatePassed != null)
				OnGatePassed(false);

			Destroy(gameObject, 3f);
		}
	}
}
