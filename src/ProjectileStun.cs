/*
 * Trigger projectile that stuns the first Racer other than its owner it touches, then destroys
 * itself. The set records stunned racers so a racer is stunned at most once. On destruction,
 * TimeScale is set back to 1 on every racer in the set.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProjectileStun : MonoBehaviour
{
	public float stunPower = 0.5f;

    public Racer owner;

    private HashSet<Racer> racers;

    private void Awake()
    {
        racers = new HashSet<Racer>();
    }

    private void OnTriggerEnter(Collider c)
    {
        // Searching the parents lets hits on a racer's child colliders count.
        Racer racer = c.transform.FindComponentInParents<Racer>();

        bool destroyProjectile = false;

        if (racer != null && racer != owner)
        {
            if (racers.Add(racer))
            {
                racer.ApplyStun(stunPower);
                destroyProjectile = true;
            }
        }

        if (destroyProjectile)
        {
            Destroy(gameObject);   
        }
    }

    private void OnDestroy()
    {
        foreach (Racer racer in racers)
        {
           racer.TimeScale = 1f;
        }
    }
}
