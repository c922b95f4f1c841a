// Stand-in for the NGUI plug-in (3.x): UITweener, the base of the tweens. A tween runs over
// frames in its Update (on unscaled time, as NGUI's tweens ignore the time scale by default),
// after a delay counted from its first step, moving its factor linearly from 0 to 1 (forward) or
// 1 to 0 (reverse) in duration seconds and applying the value to its target. A tween that
// reaches its end disables itself and then runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted = false;
	float mStartTime = 0f;
	float mDuration = 0f;
	float mAmountPerDelta = 1000f;
	float mFactor = 0f;
	bool mFinishing = false;

	/// <summary>The factor's change per second, its sign the direction.</summary>
	float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				float sign = mAmountPerDelta < 0f ? -1f : 1f;
				mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * sign;
			}
			return mAmountPerDelta;
		}
	}

	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	void Start()
	{
		Update();
	}

	void OnDisable()
	{
		mStarted = false;
	}

	void Update()
	{
		float delta = Time.unscaledDeltaTime;
		float time = Time.realtimeSinceStartup;

		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;

		mFactor += amountPerDelta * delta;

		if (duration == 0f || mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			Finish();
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	/// <summary>
	/// Runs onFinished. The list is swapped for a fresh one while it runs, so a delegate may add to
	/// it or replay this tween; the old delegates are added back afterwards (no duplicates).
	/// </summary>
	void Finish()
	{
		if (mFinishing) return;
		mFinishing = true;
		try
		{
			List<EventDelegate> running = onFinished;
			onFinished = new List<EventDelegate>();
			EventDelegate.Execute(running);
			foreach (EventDelegate del in running)
				EventDelegate.AddUnique(onFinished, del);
		}
		finally
		{
			mFinishing = false;
		}
	}

	void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	/// <summary>Applies the tween's value at this factor (0 to 1) to its target.</summary>
	protected abstract void OnUpdate(float factor, bool isFinished);

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	/// <summary>Sets the direction, enables the tween and takes this frame's step at once.</summary>
	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
		Update();
	}

	/// <summary>
	/// Back to the start of the current direction (factor 0 forward, 1 reverse), with the delay to
	/// wait again.
	/// </summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = (amountPerDelta < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void AddOnFinished(EventDelegate del)
	{
		EventDelegate.AddUnique(onFinished, del);
	}
}
