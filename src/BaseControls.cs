/*
 * Base for input sources. InputData combines each input with its constant offset, with steering as
 * x and thrust as y.
 */
using UnityEngine;

public class BaseControls : MonoBehaviour 
{
	public float inputThrust;
	public float inputSteer;

	public float constSteer;
	public float constThrust;
	
	public Vector2 InputData
	{
		get { return new Vector2(inputSteer + constSteer, inputThrust + constThrust); }
	}
}
