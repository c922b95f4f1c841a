/*
 * Waits one frame, then loads scene index 1.
 */
using System.Collections;
using UnityEngine;

public class TailDriftVRBootstrapScene : MonoBehaviour
{
	IEnumerator Start() {
		yield return 0;
		Application.LoadLevel(1);
	}

}
