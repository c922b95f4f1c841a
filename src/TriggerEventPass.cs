/*
 * Relays this object's trigger enter, exit and stay callbacks to target through SendMessage, using
 * the handler names set on the component.
 */
using UnityEngine;

public class TriggerEventPass : MonoBehaviour
{

    public GameObject target;
    public string triggerEnterHandler = "OnTriggerEnter";
    public string triggerExitHandler = "OnTriggerExit";
    public string triggerStayHandler = "OnTriggerStay";

    void OnTriggerEnter(Collider collider)
    {
        PassEvent(triggerEnterHandler, collider);
    }

    void OnTriggerExit(Collider collider)
    {
        PassEvent(triggerExitHandler, collider);
    }

    void OnTriggerStay(Collider collider)
    {
        PassEvent(triggerStayHandler, collider);
    }

    void PassEvent(string handler, Collider collider)
    {
        // A null target or an empty handler name drops the event; DontRequireReceiver means no
        // error is raised when target has no such method.
        if (null != target && !string.IsNullOrEmpty(handler))
        {
            target.SendMessage(handler, collider,
                SendMessageOptions.DontRequireReceiver);
        }
    }
}
