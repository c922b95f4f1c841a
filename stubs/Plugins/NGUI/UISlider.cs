// Stand-in for the NGUI plug-in (3.x): UIProgressBar and UISlider. The value (0 to 1) is kept and
// onChange runs when it changes while the bar is active; the widgets are only referenced.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] UIWidget mBG;
	[SerializeField] float mValue = 1f;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	public UIWidget backgroundWidget
	{
		get { return mBG; }
		set { mBG = value; }
	}

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			if (enabled && gameObject.activeInHierarchy) EventDelegate.Execute(onChange);
		}
	}
}

public class UISlider : UIProgressBar
{
}
