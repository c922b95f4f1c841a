/*
 * Reports this widget's press and release to ControlManager as the configured soft control on the
 * configured device, so on-screen buttons act as input.
 */
using UnityEngine;

using ZDK;

public class UIInputBinding : MonoBehaviour
{
    public ControlManager.SoftControlDevice device;
    public ControlManager.SoftControlType control;
    
    void OnPress(bool isPressed)
    {
        ControlManager.Instance.OnPressChanged(device, control, isPressed);
    }
    
	// Use this for initialization
	void Start ()
    {
	}
}
