/*
 * Creates one placement marker from the prefab for each AttachMarker call and attaches it to the
 * given racer.
 */
using UnityEngine;

public class PlacementMarkerManager : MonoBehaviour 
{
    public PlacementMarkerHUD placementMarkerPrefab;

	
	private void Start()
    {
	
	}
	
	private void Update() 
    {
		
	}

    public void AttachMarker(Racer racer)
    {
        PlacementMarkerHUD marker = Instantiate(placementMarkerPrefab) as PlacementMarkerHUD;
        marker.Attach(racer);
    }
}
