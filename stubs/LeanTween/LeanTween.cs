// Replacement for LeanTween (not available): position, scale, alpha, color and value tweens, advanced each frame by a hidden runner.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { linear, easeOutBack, easeInSine, easeInCubic, easeOutCubic }

public class LTBezierPath
{
	Vector3[] pts;

	// groups of 4: start, control near the end, control near the start, end (as CamMove names them)
	public LTBezierPath(Vector3[] pts) { this.pts = pts; }

	public void gizmoDraw(float t = -1f) { }

	internal Vector3 point(float t)
	{
		int n = pts.Length / 4;
		int i = Mathf.Clamp((int)(t * n), 0, n - 1);
		float u = t * n - i, v = 1f - u;
		return pts[i * 4] * (v * v * v) + pts[i * 4 + 2] * (3f * v * v * u) + pts[i * 4 + 1] * (3f * v * u * u) + pts[i * 4 + 3] * (u * u * u);
	}
}

public class LTDescr
{
	public int id;
	internal GameObject go;
	internal float time, passed;
	internal bool started, done;
	internal LeanTweenType ease;
	internal Action start, onComplete;
	internal Action<float> apply;
	internal Action<Vector2> onUpdateV2;

	public LTDescr setEase(LeanTweenType e) { ease = e; return this; }
	public LTDescr setOnComplete(Action a) { onComplete = a; return this; }
	public LTDescr setOnUpdate(Action<Vector2> a, object param = null) { onUpdateV2 = a; return this; }

	internal static float Eval(LeanTweenType e, float r)
	{
		switch (e)
		{
			case LeanTweenType.easeOutBack: { float s = 1.70158f, q = r - 1f; return 1f + (s + 1f) * q * q * q + s * q * q; }
			case LeanTweenType.easeInSine: return 1f - Mathf.Cos(r * Mathf.PI * 0.5f);
			case LeanTweenType.easeInCubic: return r * r * r;
			case LeanTweenType.easeOutCubic: { float q = 1f - r; return 1f - q * q * q; }
			default: return r;
		}
	}
}

internal class LeanTweenRunner : MonoBehaviour
{
	void Update() { LeanTween.update(Time.deltaTime); }
}

public static class LeanTween
{
	static List<LTDescr> tweens = new List<LTDescr>();
	static int lastId;
	static GameObject runner;

	static LTDescr add(GameObject go, float time, Action start, Action<float> apply)
	{
		if (!runner)
		{
			runner = new GameObject("~LeanTween");
			runner.AddComponent<LeanTweenRunner>();
			UnityEngine.Object.DontDestroyOnLoad(runner);
		}
		LTDescr d = new LTDescr { id = ++lastId, go = go, time = time, start = start, apply = apply };
		tweens.Add(d);
		return d;
	}

	internal static void update(float dt)
	{
		foreach (LTDescr d in tweens.ToArray())
		{
			if (d.done) continue;
			if (!d.go) { kill(d); continue; }
			if (!d.started) { d.started = true; if (d.start != null) d.start(); }
			d.passed += dt;
			if (d.passed > d.time - 1e-4f) d.passed = d.time;
			float r = d.time <= 0f ? 1f : d.passed / d.time;
			d.apply(LTDescr.Eval(d.ease, r));
			if (r >= 1f)
			{
				kill(d);
				if (d.onComplete != null) d.onComplete();
			}
		}
	}

	static void kill(LTDescr d) { d.done = true; tweens.Remove(d); }

	public static LTDescr move(GameObject go, Vector3 to, float time)
	{
		Vector3 from = Vector3.zero;
		return add(go, time, () => from = go.transform.position, r => go.transform.position = from + (to - from) * r);
	}

	public static LTDescr move(GameObject go, LTBezierPath path, float time)
	{
		return add(go, time, null, r => go.transform.position = path.point(r));
	}

	public static LTDescr moveX(GameObject go, float to, float time)
	{
		float from = 0f;
		return add(go, time, () => from = go.transform.position.x, r =>
		{
			Vector3 p = go.transform.position;
			p.x = from + (to - from) * r;
			go.transform.position = p;
		});
	}

	public static LTDescr scale(GameObject go, Vector3 to, float time)
	{
		Vector3 from = Vector3.zero;
		return add(go, time, () => from = go.transform.localScale, r => go.transform.localScale = from + (to - from) * r);
	}

	public static LTDescr scaleX(GameObject go, float to, float time)
	{
		float from = 0f;
		return add(go, time, () => from = go.transform.localScale.x, r =>
		{
			Vector3 s = go.transform.localScale;
			s.x = from + (to - from) * r;
			go.transform.localScale = s;
		});
	}

	public static LTDescr scaleY(GameObject go, float to, float time)
	{
		float from = 0f;
		return add(go, time, () => from = go.transform.localScale.y, r =>
		{
			Vector3 s = go.transform.localScale;
			s.y = from + (to - from) * r;
			go.transform.localScale = s;
		});
	}

	public static LTDescr alpha(GameObject go, float to, float time)
	{
		float from = 1f;
		UIRect[] ws = null;
		SpriteRenderer[] srs = null;
		return add(go, time, () =>
		{
			ws = go.GetComponentsInChildren<UIRect>(true);
			srs = go.GetComponentsInChildren<SpriteRenderer>(true);
			if (ws.Length > 0) from = ws[0].alpha;
			else if (srs.Length > 0) from = srs[0].color.a;
		}, r =>
		{
			float a = from + (to - from) * r;
			foreach (UIRect w in ws) w.alpha = a;
			foreach (SpriteRenderer sr in srs) { Color c = sr.color; c.a = a; sr.color = c; }
		});
	}

	public static LTDescr color(RectTransform rt, Color to, float time)
	{
		Graphic g = null;
		Color from = to;
		return add(rt.gameObject, time, () =>
		{
			g = rt.GetComponent<Graphic>();
			if (g != null) from = g.color;
		}, r =>
		{
			if (g != null)
				g.color = new Color(from.r + (to.r - from.r) * r, from.g + (to.g - from.g) * r, from.b + (to.b - from.b) * r, from.a + (to.a - from.a) * r);
		});
	}

	public static LTDescr value(GameObject go, Action<float> onUpdate, float from, float to, float time)
	{
		return add(go, time, null, r => onUpdate(from + (to - from) * r));
	}

	public static LTDescr value(GameObject go, Vector2 from, Vector2 to, float time)
	{
		LTDescr d = add(go, time, null, null);
		d.apply = r => { if (d.onUpdateV2 != null) d.onUpdateV2(from + (to - from) * r); };
		return d;
	}

	public static void cancel(int id)
	{
		LTDescr d = tweens.Find(t => t.id == id);
		if (d != null) kill(d);
	}

	public static void cancel(GameObject go)
	{
		foreach (LTDescr d in tweens.ToArray())
			if ((object)d.go == go) kill(d);
	}

	public static void cancelAll(bool callComplete)
	{
		LTDescr[] all = tweens.ToArray();
		foreach (LTDescr d in all) kill(d);
		if (callComplete)
			foreach (LTDescr d in all)
				if (d.onComplete != null) d.onComplete();
	}

	public static bool isTweening(GameObject go)
	{
		return tweens.Exists(t => (object)t.go == go);
	}
}
