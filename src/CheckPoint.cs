/*
 * Trigger volume that reports itself, with its id, to any racer whose collider hierarchy enters
 * it.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class CheckPoint : MonoBehaviour
{
    public int id;

    void OnTriggerEnter(Collider collider)
    {
        Racer racer = collider.FindComponentInParents<Racer>();
        if (racer != null)
        {                
                racer.PassCheckPoint(this);
        }
    }
}
