using UnityEngine;

/// <summary>
/// One contrail effect spawned on a vehicle hardpoint; its trails fade with the given alpha.
/// </summary>
public class VehicleContrailController : MonoBehaviour
{
	TrailRenderer[] trails;

	void Awake()
	{
		trails = GetComponentsInChildren<TrailRenderer>();
	}

	public void SetTrailAlpha(float alpha)
	{
		foreach (TrailRenderer trail in trails)
		{
			trail.material.color = trail.material.color.WithAlpha(alpha);
		}
	}
}
