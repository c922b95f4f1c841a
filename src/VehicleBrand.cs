/*
 * Asset naming a vehicle brand; Vehicle.brand refers to one.
 */
using UnityEngine;

public class VehicleBrand : ScriptableObject
{
	public string brandName;
}
