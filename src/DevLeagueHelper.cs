/*
 * Debug keyboard driver: each frame, the first arrow key pressed becomes one Move in the matching
 * direction on the assigned league map controller.
 */
using UnityEngine;

public class DevLeagueHelper : MonoBehaviour {
	public LeagueMapController controller;

	void Start() {
		
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.LeftArrow)) {
			controller.Move(NodeController.NodeDirection.Left);
		} else if (Input.GetKeyDown(KeyCode.RightArrow)) {
			controller.Move(NodeController.NodeDirection.Right);
		} else if (Input.GetKeyDown(KeyCode.UpArrow)) {
			controller.Move(NodeController.NodeDirection.Up);
		} else if (Input.GetKeyDown(KeyCode.DownArrow)) {
			controller.Move(NodeController.NodeDirection.Down);
		}
	}

}
