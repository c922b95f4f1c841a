/*
 * Forwards one UI input event (press, click or double click, chosen by trigger) to a named method
 * on another object through SendMessage, ignoring a missing receiver.
 */
using UnityEngine;

public class UIEventPass : MonoBehaviour
{
	public enum Trigger
	{
		OnPress,
		OnClick,
		OnDoubleClick,
	}

	public Trigger trigger;
	public GameObject target;
	public string methodName = string.Empty;

	// Use this for initialization
	void Start () 
	{
		// With no method name the component disables itself, and every handler checks enabled, so
		// nothing is forwarded.
		if (methodName == string.Empty)
			enabled = false;
	}
	
	void OnPress(bool isPressed)
	{
		if (target && enabled && trigger == Trigger.OnPress)
			target.SendMessage(methodName, isPressed, SendMessageOptions.DontRequireReceiver);
	}

	void OnClick ()
	{
		if (target && enabled && trigger == Trigger.OnClick)
			target.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
	}

	void OnDoubleClick()
	{
		if (target && enabled && trigger == Trigger.OnDoubleClick)
			target.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
	}
}
