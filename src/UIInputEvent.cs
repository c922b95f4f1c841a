/*
 * Polls ControlManager every frame; when the configured input was pressed, it sends method to
 * target, or to this object when target is unset.
 */
using UnityEngine;

using ZDK;

public class UIInputEvent : MonoBehaviour
{
	public ControlInput input;
	public GameObject target;
	public string method;

	// Use this for initialization
	void Start ()
	{

	}

	void Update()
	{
		if (ControlManager.Instance.wasPressed(input))
		{
			GameObject go = target == null ? gameObject : target;
			go.SendMessage(method);
		}
	}
}
