using UnityEngine;

/// <summary>
/// Handy shortcuts for showing/hiding game object for a HUD comperable object.
/// </summary>
public class BaseHUD : MonoBehaviour
{
	/// <summary>
	/// Turns the GameObject on or off; subclasses may show or hide with a tween instead.
	/// </summary>
	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}
}
