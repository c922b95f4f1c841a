/*
 * Empty marker component whose transform the league map moves to the focused node.
 */
using UnityEngine;

public class FocusTargetController : MonoBehaviour 
{
	void Start()
	{
	}
}
