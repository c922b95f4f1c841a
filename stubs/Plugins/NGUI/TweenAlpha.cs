// Stand-in for the NGUI plug-in (3.x): TweenAlpha, tweening the alpha of the widget on its object
// (or, with none there, the first widget below it).
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIWidget mWidget;

	UIWidget cachedWidget
	{
		get
		{
			if (mWidget == null)
			{
				mWidget = GetComponent<UIWidget>();
				if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
			}
			return mWidget;
		}
	}

	public float value
	{
		get { return cachedWidget != null ? cachedWidget.alpha : 1f; }
		set { if (cachedWidget != null) cachedWidget.alpha = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}
}
