using UnityEngine;

/// <summary>
/// Placeholder behaviour with no logic.
/// </summary>
public class ProgressBar : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
