/*
 * Runs a modal dialog whose entries stack. Each static Open pushes a title, a text and zero to two
 * button actions, then asks the parent menu root to open this menu as a modal. Menu open and close
 * drive a window tween and a back panel tween. The window's hide-complete handler redraws from the
 * new top entry and shows it again, so replacing one dialog with another plays a hide and then a
 * show. Awake must set Instance before any static call.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UIMenuController))]
[RequireComponent(typeof(ControlGroup))]
public class DialogManager : MonoBehaviour {
	#region Basic Logic
	/// <summary>
	/// One pushed dialog. SetData never leaves actions or actionText null, and they are parallel
	/// arrays; zero actions means a wait dialog with no buttons.
	/// </summary>
	private class DialogData {
		public bool allowBack;
		public string[] actionText;
		public System.Action[] actions;
		public string title;
		public string text;
	}
	Stack<DialogData> dataStack = new Stack<DialogData>();
	/// <summary>
	/// Peek throws on an empty stack, so callers check the count or isOpen first.
	/// </summary>
	DialogData current { get { return dataStack.Peek(); } }
	#endregion

	#region statics
	public static DialogManager Instance { get; private set; }

	public static void Open(string title, string text) {
		Instance.SetData(title, text, null, null, false);
		UIMenuRoot.Get(Instance.parentUI).OpenModal(Instance.GetComponent<UIMenuController>().type, false);
	}

	public static void Open(string title, string text, string actionText, System.Action action, bool allowBack = false) {
		Instance.SetData(title, text, new string[] {actionText}, new System.Action[] {action}, allowBack);
		UIMenuRoot.Get(Instance.parentUI).OpenModal(Instance.GetComponent<UIMenuController>().type, false);
	}

	public static void Open(string title, string text, string action1Text, System.Action action1, string action2Text, System.Action action2, bool allowBack = false) {
		Instance.SetData(title, text, new string[] {action1Text, action2Text}, new System.Action[] {action1, action2}, allowBack);
		UIMenuRoot.Get(Instance.parentUI).OpenModal(Instance.GetComponent<UIMenuController>().type, false);
	}

	// Parameterless form, so Dismiss can be passed where a System.Action is wanted.
	public static void Dismiss() { Dismiss(false); }

	/// <summary>
	/// Only asks the root to close the modal; the entry is popped later in OnMenuClose.
	/// </summary>
	public static void Dismiss(bool immediate = false) {
		Debug.Log("Dismissing modal dialog");
		UIMenuRoot.Get(Instance.parentUI).CloseModal(immediate);
	}

	public static bool isOpen {
		get { return (Instance != null) && Instance.dataStack.Count > 0; }
	}

	public static bool isWaitDialog {
		get { return isOpen && (Instance.current.actions.Length == 0); }
	}
	#endregion

	#region Tween Callbacks
	/// <summary>
	/// If the window is already showing because a dialog was opened over another, hiding it lets
	/// windowTween_OnHideComplete draw the new top. Otherwise the data is drawn before the show
	/// starts. A window still tweening in is left alone.
	/// </summary>
	void OnMenuOpen() {
		if (!windowTween.isShown) {
			if (!windowTween.isTweening) {
				DisplayData(current);
				windowTween.Show();
			}
		} else {
			if (windowTween.isShown) {
				windowTween.Hide();
			}
		}
		if (!backpanelTween.isShown) {
			backpanelTween.Show();	
		}
	}

	/// <summary>
	/// Exactly one entry is popped per close. The back panel hides only when none are left, and its
	/// completion finishes the teardown.
	/// </summary>
	void OnMenuClose() {
		if (dataStack.Count > 0) {
			dataStack.Pop();
			windowTween.Hide();
		} else {
			Debug.LogError("Trying to close a dialog while there are none open.");
		}

		if (dataStack.Count == 0) {
			backpanelTween.Hide();
		}
	}
	#endregion
	
	#region Dialog Actions
	/// <summary>
	/// Clicks during a window tween are dropped, so an action never runs while the displayed entry
	/// is being swapped.
	/// </summary>
	public void OnClick_SingleAction() {
		if (windowTween.isTweening) {
			Debug.LogWarning("Window is tweening - ignoring Action");
			return;
		} else {
			current.actions[0]();
		}
	}

	public void OnClick_DoubleAction1() {
		if (windowTween.isTweening) {
			Debug.LogWarning("Window is tweening - ignoring Action 1");
			return;
		} else {
			current.actions[0]();
		}
	}

	public void OnClick_DoubleAction2() {
		if (windowTween.isTweening) {
			Debug.LogWarning("Window is tweening - ignoring Action 2");
			return;
		} else {
			current.actions[1]();
		}
	}
	#endregion

	
	#region Helpers
	void SetData(string title, string text, string[] actionText, System.Action[] actions, bool allowBack) {
		Debug.Log("Setting " + title + " - " + text + " stack " + dataStack.Count);
		var dialogData = new DialogData {
			actions = actions ?? new System.Action[] {},
			actionText = actionText ?? new string[] {},
			text = text,
			title = title,
			allowBack = allowBack
		};
		
		dataStack.Push(dialogData);
	}
	/// <summary>
	/// The visible buttons depend on the action count. With two actions, actionText[1] goes on
	/// actionDouble2 and that button gets focus; with zero actions, no button is shown.
	/// </summary>
	void DisplayData(DialogData data) {
		titleLabel.text = data.title;
		textLabel.text = data.text;

		actionSingle.gameObject.SetActive(data.actions.Length == 1);

		actionDouble1.gameObject.SetActive(data.actions.Length == 2);
		actionDouble2.gameObject.SetActive(data.actions.Length == 2);

		if (data.actions.Length == 1) {
			actionSingleText.text = data.actionText[0];
			actionSingle.GetComponent<ControlElement>().Select();
		} else if (data.actions.Length == 2) {
			actionDouble1Text.text = data.actionText[0];
			actionDouble2Text.text = data.actionText[1];
			actionDouble2.GetComponent<ControlElement>().Select();
		}
	}
	#endregion
	
	#region Inspector Variables
	public ControlButton actionSingle;
	public ControlButton actionDouble1;
	public ControlButton actionDouble2;
	
	public UILabel actionSingleText;
	public UILabel actionDouble1Text;
	public UILabel actionDouble2Text;
	
	public UILabel titleLabel;
	public UILabel textLabel;
	
	public TweenToggle windowTween;
	public TweenToggle backpanelTween;

	public UIMenuRoot.UIMenuRootType parentUI;
	#endregion

	void Awake() {
		Instance = this;

		windowTween.OnHideComplete += windowTween_OnHideComplete;
		backpanelTween.OnHideComplete += backpanelTween_OnHideComplete;
	}

	/// <summary>
	/// Back counts as the single button, or as the second of two, and only when the top entry
	/// allows it; wait dialogs ignore it.
	/// </summary>
	void OnPressBack() {
		if (isOpen && current.allowBack) {
			if (current.actions.Length == 1) {
				OnClick_SingleAction();
			} else if (current.actions.Length == 2) {
				OnClick_DoubleAction2();
			}
		}
	}

	/// <summary>
	/// An empty stack means the dialog is finished, so the menu is handed back to the root.
	/// Otherwise a dialog was pushed during the fade-out, and both panes come back with the top
	/// entry.
	/// </summary>
	void backpanelTween_OnHideComplete(TweenToggle sender) {
		if (dataStack.Count == 0) {
			UIMenuRoot.Get(parentUI).Release(GetComponent<UIMenuController>());
		} else if (!windowTween.isShown || !windowTween.isTweening) {
			//This means we stopped the fade-out during steps (i.e. going from dialog A to dialog B), so we need to put the pane back
			backpanelTween.Show();
			windowTween.Show();
			DisplayData(current);
		}
	}

	/// <summary>
	/// Runs after every window hide. While entries remain, it re-shows both panes with the current
	/// top, which is how one dialog steps to the next.
	/// </summary>
	void windowTween_OnHideComplete(TweenToggle sender) {
		if (dataStack.Count > 0) {
			// When stepping, show the backpanel as well
			backpanelTween.Show();
			windowTween.Show();
			DisplayData(current);
		}
	}

	void OnDestroy() {
		Instance = null;
	}
}
