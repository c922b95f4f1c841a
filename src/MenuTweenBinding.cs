/*
 * Plays a TweenToggle's show animation when its menu opens and its hide animation when it closes.
 * The UIMenuController is released from its root only after the hide animation finishes.
 */
using UnityEngine;

public class MenuTweenBinding : MonoBehaviour {
	public TweenToggle tween;
	private UIMenuController controller;
	
	// Use this for initialization
	void Start () {
	}
	
	void Awake() {
		controller = GetComponent<UIMenuController>();
		tween.OnHideComplete += tween_OnHideComplete;
		tween.OnShowComplete += tween_OnShowComplete;
	}
	
	private void tween_OnShowComplete (TweenToggle sender) {
	}

	private void tween_OnHideComplete (TweenToggle sender) {
		controller.root.Release(controller);
	}

	private void OnMenuClose() {
		tween.Hide(false);
	}
	private void OnMenuOpen() {
		tween.Show(false);
	}
}
