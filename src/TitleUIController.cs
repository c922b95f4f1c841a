/*
 * Once the title menu root finishes loading, it starts the title music, blocks all menu input and
 * closes global menus. It then fades in, re-enabling input when the fade ends, and opens the
 * landing screen immediately.
 */
using UnityEngine;

public class TitleUIController : MonoBehaviour {
	void Start() {
		GetComponent<UIMenuRoot>().onLoadComplete += TitleUIController_onLoadComplete;
	}

	void OnDestroy() {
		GetComponent<UIMenuRoot>().onLoadComplete -= TitleUIController_onLoadComplete;
	}

	void TitleUIController_onLoadComplete(UIMenuRoot sender) {
		AudioManager.Instance.LoadTitleMusic();
		UIMenuRoot.EnableAllInput(false);
		GlobalUI.MakeSureShitIsClosed();
		if (GlobalUI.isOpen) {
			GlobalUI.Back(true);
		}
		GlobalUI.FadeIn(()=>{
			UIMenuRoot.EnableAllInput(true);
		});

		TitleUI.Landing(true);
	}
}
