// Stand-in for the NGUI plug-in (3.x): UICamera. It sits on the UI's Camera (reached through the
// engine's camera shortcut) and keeps the current control scheme. Taps are delivered by the host
// as UICamera does: OnPress(true), OnPress(false), OnClick to the tapped object.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	public enum ControlScheme
	{
		Mouse,
		Touch,
		Controller,
	}

	public static ControlScheme currentScheme = ControlScheme.Mouse;
}
