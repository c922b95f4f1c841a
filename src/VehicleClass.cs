/*
 * Asset grouping vehicles into a class with unlock and coming-soon flags. GetVehicle scans the
 * list for an id and returns the first match, or null.
 */
using System.Collections.Generic;
using UnityEngine;

public class VehicleClass : ScriptableObject
{
    public string title;
    public string id;    

    public bool unlocked;
    public bool isComingSoon;
    
    public List<Vehicle> vehicles;
    public Vehicle defaultVehicle;
    
    public Vehicle GetVehicle( string id ) {
    	foreach( Vehicle vehicle in vehicles ) {
    		if( vehicle.id == id ) {
    			return vehicle;
    		}
    	}

    	return null;
    }
}
