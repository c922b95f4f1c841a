// Stand-in for the NGUI plug-in (3.x): UIToggle, a checkbox. Its value starts as startsActive at
// Start (running onChange, as NGUI's Start does), a tap (the OnClick message) flips it, and
// onChange runs whenever it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool startsActive = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = true;
	bool mStarted = false;

	/// <summary>Before Start the value is startsActive (and setting it sets startsActive).</summary>
	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else Set(value);
		}
	}

	void Start()
	{
		if (mStarted) return;
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}

	void Set(bool state)
	{
		if (mIsActive == state) return;
		mIsActive = state;
		EventDelegate.Execute(onChange);
	}
}
