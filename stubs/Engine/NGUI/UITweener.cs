// Stand-in for NGUI: tweens, which move their value from `from` to `to` over real time and report the end.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }
	public Style style = Style.Once;
	public float duration = 1f;
	public float delay;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float mFactor, mDirection = 1f, mStart, mLast;
	bool mStarted;

	void Update()
	{
		float now = RealTime.time;
		if (!mStarted) { mStarted = true; mStart = now + delay; mLast = now; }
		if (now < mStart) return;
		float dt = now - Math.Max(mLast, mStart);
		mLast = now;
		mFactor += (duration > 0f ? dt / duration : 1f) * mDirection;
		if (style == Style.Loop) mFactor -= (float)Math.Floor(mFactor);
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mDirection = -mDirection;
		}
		bool finished = style == Style.Once && (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f);
		mFactor = Math.Clamp(mFactor, 0f, 1f);
		// The factor reaches OnUpdate unshaped, so every tween here moves linearly, whereas NGUI
		// first passes it through the tween's method and animationCurve.
		OnUpdate(mFactor);
		if (!finished) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	protected abstract void OnUpdate(float factor);

	public void PlayForward() { Play(1f); }

	public void PlayReverse() { Play(-1f); }

	void Play(float direction)
	{
		mDirection = direction;
		mLast = RealTime.time;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		OnUpdate(mFactor);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	// Sets the alpha of the widget or panel on this object.
	protected override void OnUpdate(float factor)
	{
		UIRect rect = NGUITools.Find<UIRect>(gameObject);
		if (rect != null) rect.alpha = from + (to - from) * factor;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		Vector3 e = Vector3.Lerp(from, to, factor);
		transform.localRotation = Quaternion.Euler(e.x, e.y, e.z);
	}
}
