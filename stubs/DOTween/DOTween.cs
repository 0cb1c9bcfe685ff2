// Replacement for DOTween (not available): tweens and sequences that auto-play, advanced each frame by a hidden runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate void TweenCallback<in T>(T value);

	public enum Ease { Unset, Linear, InBack, OutBack, OutCirc, OutQuad, OutSine }

	public abstract class Tween
	{
		internal float duration, elapsed;
		/// <summary>
		/// New tweens ease linearly in this stub, while DOTween's default ease is OutQuad unless
		/// its settings change it.
		/// </summary>
		internal Ease ease = Ease.Linear;
		internal TweenCallback onComplete;
		internal bool active = true, inSequence;

		static List<Tween> running = new List<Tween>();
		static GameObject runner;

		internal Tween()
		{
			if (!runner)
			{
				runner = new GameObject("~DOTween");
				runner.AddComponent<DOTweenRunner>();
				UnityEngine.Object.DontDestroyOnLoad(runner);
			}
			running.Add(this);
		}

		internal static void UpdateAll(float dt)
		{
			foreach (Tween t in running.ToArray())
			{
				if (t.active && !t.inSequence)
				{
					t.elapsed += dt;
					if (t.elapsed > t.duration - 1e-4f) t.elapsed = t.duration;
					t.Goto(t.elapsed);
					if (t.active && t.elapsed >= t.duration) t.Complete();
				}
			}
			running.RemoveAll(t => !t.active || t.inSequence);
		}

		internal void Complete()
		{
			active = false;
			if (onComplete != null) onComplete();
		}

		// sets the tween to time t (0..duration)
		internal abstract void Goto(float t);

		internal static float Eval(Ease e, float r)
		{
			const float s = 1.70158f;
			switch (e)
			{
				case Ease.InBack: return r * r * ((s + 1f) * r - s);
				case Ease.OutBack: { float q = r - 1f; return 1f + (s + 1f) * q * q * q + s * q * q; }
				case Ease.OutCirc: { float q = r - 1f; return Mathf.Sqrt(1f - q * q); }
				case Ease.OutQuad: return 1f - (1f - r) * (1f - r);
				case Ease.OutSine: return Mathf.Sin(r * Mathf.PI * 0.5f);
				default: return r;
			}
		}
	}

	public class Tweener : Tween
	{
		Action start;
		Action<float> apply;
		UnityEngine.Object target;
		bool started;

		internal Tweener(float duration, Action start, Action<float> apply, UnityEngine.Object target)
		{
			this.duration = duration;
			this.start = start;
			this.apply = apply;
			this.target = target;
		}

		internal override void Goto(float t)
		{
			if ((object)target != null && !target) { active = false; return; }
			if (!started) { started = true; if (start != null) start(); }
			apply(Eval(ease, duration <= 0f ? 1f : t / duration));
		}
	}

	public class Sequence : Tween
	{
		class Item { public float at; public Tween tween; public TweenCallback callback; public bool done; }
		List<Item> items = new List<Item>();

		internal void Add(float at, Tween tween, TweenCallback callback)
		{
			items.Add(new Item { at = at, tween = tween, callback = callback });
			if (tween != null)
			{
				tween.inSequence = true;
				duration = Mathf.Max(duration, at + tween.duration);
			}
		}

		internal override void Goto(float t)
		{
			foreach (Item it in items.ToArray())
			{
				if (it.done || t < it.at) continue;
				if (it.callback != null) { it.done = true; it.callback(); continue; }
				if (!it.tween.active) { it.done = true; continue; }
				float local = Mathf.Min(t - it.at, it.tween.duration);
				it.tween.Goto(local);
				if (local >= it.tween.duration) { it.done = true; if (it.tween.active) it.tween.Complete(); }
			}
		}
	}

	internal class DOTweenRunner : MonoBehaviour
	{
		void Update() { Tween.UpdateAll(Time.deltaTime); }
	}

	public static class DOTween
	{
		public static Sequence Sequence() { return new Sequence(); }
	}

	public static class DOVirtual
	{
		public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
		{
			return new Tweener(duration, null, r => onVirtualUpdate(from + (to - from) * r), null);
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			Vector3 from = Vector3.zero;
			return new Tweener(duration, () => from = target.localPosition, r =>
			{
				Vector3 v = from + (endValue - from) * r;
				if (snapping) v = new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));
				target.localPosition = v;
			}, target);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.Add(atPosition, t, null); return s; }
		public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.Add(s.duration, null, callback); return s; }
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class TweenExtensions
	{
		public static bool IsPlaying(this Tween t) { return t.active; }
		public static T Play<T>(this T t) where T : Tween { return t; }
	}
}
