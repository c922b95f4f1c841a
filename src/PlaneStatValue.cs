/*
 * Draws one stat of the active vehicle on a radial rating, without the upgrade preview.
 */
using UnityEngine;

public class PlaneStatValue : MonoBehaviour {

    public StatType stat;
    public RatingsRadial rating;


    void Awake()
    {
    }

	// Use this for initialization
	void Start () {
	
	}

    public void Refresh()
    {
        rating.Refresh(PlayState.current.activeVehicle, stat, false);
    }

	
	
}
