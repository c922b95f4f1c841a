/*
 * Forwards this object's collision enter, exit and stay callbacks to another GameObject by sending
 * the Collision to a configurable method name. An empty name or no target drops that event, and a
 * target without a matching method is ignored because DontRequireReceiver is used.
 */
using UnityEngine;

public class ColliderEventPass : MonoBehaviour {

    public GameObject target;
    public string collisionEnterHandler = "OnCollisionEnter";
    public string collisionExitHandler = "OnCollisionExit";
    public string collisionStayHandler = "OnCollisionStay";

    void OnCollisionEnter(Collision collision)
    {
        PassEvent(collisionEnterHandler, collision);
    }

    void OnCollisionExit(Collision collision)
    {
        PassEvent(collisionExitHandler, collision);
    }

    void OnCollisionStay(Collision collision)
    {
        PassEvent(collisionStayHandler, collision);
    }

    void PassEvent(string handler, Collision collision)
    {
        if (target != null && !string.IsNullOrEmpty(handler))
        {
            target.SendMessage(handler, collision, SendMessageOptions.DontRequireReceiver);
        }
    }

}
