/*
 * Full-screen input catcher: any action, start or click closes the root's active menu, then fires
 * onClickCallback if it has subscribers.
 */
using UnityEngine;


public class InputTrapUIController : MonoBehaviour {
	public static event System.Action onClickCallback;

	// Use this for initialization
	void Start () {

	}

	void OnPressAction () {
		OnClick_Trap();
	}

	void OnPressStart () {
		OnClick_Trap();
	}

	void OnPressAction2 () {
		OnClick_Trap();
	}

	public void OnClick_Trap() {
		GetComponent<UIMenuController>().root.CloseActive(false);
		if( onClickCallback != null) {
			onClickCallback();
		}
}

	
}
