/*
 * Pickup that spins in place, adds one unit of soft currency when collected, then deactivates its
 * object.
 */
using UnityEngine;



public class Coin : Collectable
{
    Transform cachedTransform;
	
    Vector3 rotation;
  
    void Awake() 
    {
        cachedTransform = transform;

        rotation = new Vector3(0f, 0f, 1f);
	}
	
	void Update () 
    {
        // One full turn per second about the Y axis, whatever the frame rate.
        cachedTransform.Rotate(0f, 360f * Time.deltaTime, 0f);
	}
    protected override void Collect(Racer racer)
    {
        base.Collect(racer);
        ProfileManager.AddSoftCurrency(1);
        gameObject.SetActive(false);
    }
}
