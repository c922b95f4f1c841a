/*
 * Refreshes the boost, acceleration, speed and handling readouts together, each redrawing its own
 * rating for the active vehicle.
 */
using UnityEngine;

public class PlaneStatPanel : MonoBehaviour {

    public PlaneStatValue boost;
    public PlaneStatValue acceleration;
    public PlaneStatValue speed;
    public PlaneStatValue handling;

    public void Refresh()
    {
        boost.Refresh();
        acceleration.Refresh();
        speed.Refresh();
        handling.Refresh();
    }

	// Use this for initialization
	void Start () {
	
	}
	
}
