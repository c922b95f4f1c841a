/*
 * On Awake, copies the assigned vehicle class and league into the current PlayState, skipping any
 * that are unset.
 */
using UnityEngine;

public class UIPlayStatePrimer : MonoBehaviour
{
	public VehicleClass vehicleClass;
	public League league;

	void Awake()
	{
		if (vehicleClass != null)
		{
			PlayState.current.SetActiveVehicleClass(vehicleClass);
		}
		if (league != null)
		{
			PlayState.current.SetActiveLeague(league);
		}
	}
}
