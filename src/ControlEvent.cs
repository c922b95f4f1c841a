/*
 * A flag that a listener sets once through Handle; nothing clears it again.
 */
using UnityEngine;

public class ControlEvent  {
	public bool isHandled { get; private set; }

	public void Handle() { 
		isHandled = true;
	}
}
