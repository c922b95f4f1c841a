// Stand-in for the NGUI plug-in (3.x): UIButtonColor and UIButton. A button runs its onClick
// delegates when it receives the OnClick message (UICamera sends it on a tap; a host or a
// ControlGroup sends it by SendMessage/BroadcastMessage), unless it is disabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	[SerializeField] Color mDefaultColor = Color.white;
	bool mInitDone;
	UIWidget mWidget;

	/// <summary>
	/// The colour of the target widget in the normal state. It starts as the widget's own colour;
	/// setting it recolours the widget unless the button is disabled.
	/// </summary>
	public Color defaultColor
	{
		get
		{
			if (!mInitDone) OnInit();
			return mDefaultColor;
		}
		set
		{
			if (!mInitDone) OnInit();
			mDefaultColor = value;
			if (IsNormalState()) ApplyDefaultColor();
		}
	}

	void Awake()
	{
		if (!mInitDone) OnInit();
	}

	void OnInit()
	{
		mInitDone = true;
		mWidget = GetComponent<UIWidget>();
		if (mWidget != null) mDefaultColor = mWidget.color;
	}

	internal virtual bool IsNormalState()
	{
		return true;
	}

	internal void ApplyDefaultColor()
	{
		if (!mInitDone) OnInit();
		if (mWidget != null) mWidget.color = mDefaultColor;
	}
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>
	/// Whether the button takes taps: it is enabled and its collider, if it has one, is enabled.
	/// Setting it switches the collider, or the button itself where there is no collider.
	/// </summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = collider;
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = collider;
			if (col != null) col.enabled = value;
			else enabled = value;
			if (isEnabled) ApplyDefaultColor();
		}
	}

	internal override bool IsNormalState()
	{
		return isEnabled;
	}

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}
