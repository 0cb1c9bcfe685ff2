// Replacement for NGUI (not available): tweens advanced each frame by the engine's frame time.
using System.Collections.Generic;
using UnityEngine;

public static class RealTime
{
	public static float time { get { return Time.realtimeSinceStartup; } }
}

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public AnimationCurve animationCurve = Linear();
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	bool mForward = true;
	bool mStarted;
	float mWait;

	static AnimationCurve Linear() { return new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f)); }

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted) { mStarted = true; mWait = delay; }
		if (mWait > 0f) { mWait -= dt; if (mWait > 0f) return; dt = -mWait; mWait = 0f; }
		float step = duration > 0f ? dt / duration : 1f;
		mFactor += mForward ? step : -step;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
			else if (mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mForward = !mForward; }
			else if (mFactor < 0f) { mFactor = -mFactor; mForward = !mForward; }
			mFactor = Mathf.Clamp01(mFactor);
		}
		else if (mForward ? mFactor >= 1f : mFactor <= 0f)
		{
			mFactor = mForward ? 1f : 0f;
			Sample(mFactor);
			enabled = false;
			EventDelegate.Execute(onFinished);
			return;
		}
		Sample(mFactor);
	}

	protected void Sample(float factor)
	{
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(factor) : factor);
	}

	protected abstract void OnUpdate(float v);

	public void PlayForward()
	{
		mForward = true;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mForward ? 0f : 1f;
		Sample(mFactor);
	}

	public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, new EventDelegate(del)); }
	public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mForward = true;
		comp.duration = duration;
		comp.delay = 0f;
		comp.style = Style.Once;
		comp.animationCurve = Linear();
		comp.onFinished.Clear();
		comp.enabled = true;
		return comp;
	}

	// A zero duration applies the end value at once and leaves the tween stopped at its beginning.
	protected void ApplyIfInstant()
	{
		if (duration > 0f) return;
		Sample(1f);
		enabled = false;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float value
	{
		get
		{
			UIRect r = GetComponent<UIRect>();
			if (r != null) return r.alpha;
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			return sr != null ? sr.color.a : 1f;
		}
		set
		{
			UIRect r = GetComponent<UIRect>();
			if (r != null) { r.alpha = value; return; }
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			if (sr != null) { Color c = sr.color; c.a = value; sr.color = c; }
		}
	}

	protected override void OnUpdate(float v) { value = Mathf.Lerp(from, to, v); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		comp.delay = delay;
		comp.ApplyIfInstant();
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	Color value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.color;
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			return sr != null ? sr.color : Color.white;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) { w.color = value; return; }
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			if (sr != null) sr.color = value;
		}
	}

	protected override void OnUpdate(float v) { value = Color.Lerp(from, to, v); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		comp.ApplyIfInstant();
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float v) { transform.localPosition = from + (to - from) * v; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		comp.ApplyIfInstant();
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float v) { transform.localScale = from + (to - from) * v; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		comp.ApplyIfInstant();
		return comp;
	}
}

public class TweenWidth : UITweener
{
	public int from = 100;
	public int to = 100;

	protected override void OnUpdate(float v) { GetComponent<UIWidget>().width = Mathf.RoundToInt(from + (to - from) * v); }

	public static TweenWidth Begin(UIWidget widget, float duration, int width)
	{
		TweenWidth comp = Begin<TweenWidth>(widget.gameObject, duration);
		comp.from = widget.width;
		comp.to = width;
		comp.ApplyIfInstant();
		return comp;
	}
}

public class TweenHeight : UITweener
{
	public int from = 100;
	public int to = 100;

	protected override void OnUpdate(float v) { GetComponent<UIWidget>().height = Mathf.RoundToInt(from + (to - from) * v); }

	public static TweenHeight Begin(UIWidget widget, float duration, int height)
	{
		TweenHeight comp = Begin<TweenHeight>(widget.gameObject, duration);
		comp.from = widget.height;
		comp.to = height;
		comp.ApplyIfInstant();
		return comp;
	}
}
