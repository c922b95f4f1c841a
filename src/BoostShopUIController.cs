/*
 * Starts a race at most once per menu opening: the starting flag ignores repeated Race clicks
 * until OnMenuOpen clears it.
 */
using UnityEngine;

public class BoostShopUIController : MonoBehaviour {
	private bool starting;
	// Use this for initialization
	void Start () {
	}

	public void OnMenuOpen() {
		starting = false;
	}

	public void OnClick_Race() {
		if(!starting) {
			starting = true;
			GlobalUI.Back(false);
			RaceController.Instance.StartRace();
		}
	}
}
