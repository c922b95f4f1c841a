// Stand-in for the NGUI plug-in (3.x): UIScrollView. Nothing drags it here, so ResetPosition puts
// the view back where it started.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	bool mHasStart;
	Vector3 mStartPosition;

	void Awake()
	{
		RememberStart();
	}

	void RememberStart()
	{
		if (mHasStart) return;
		mHasStart = true;
		mStartPosition = transform.localPosition;
	}

	public void ResetPosition()
	{
		RememberStart();
		transform.localPosition = mStartPosition;
	}
}
