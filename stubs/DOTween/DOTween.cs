// Stand-in for DOTween (DG.Tweening): tweens advanced each frame of the engine stand-in, with real interpolation and easing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	/// <summary>
	/// Only these four eases exist here; DOTween defines many more.
	/// </summary>
	public enum Ease { Linear, InSine, InQuart, OutQuint }

	public abstract class Tween
	{
		internal object target;
		internal float duration, delay, elapsed;
		/// <summary>
		/// A tween defaults to Linear here, where DOTween's default ease is OutQuad.
		/// </summary>
		internal Ease ease = Ease.Linear;
		internal bool started, done;
		internal TweenCallback onComplete;

		protected abstract void Begin();
		protected abstract void Apply(float t);

		internal static float Evaluate(Ease e, float t)
		{
			switch (e)
			{
				case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
				case Ease.InQuart: return t * t * t * t;
				case Ease.OutQuint: return 1f - (float)Math.Pow(1f - t, 5);
				default: return t;
			}
		}

		/// <summary>Advances by dt seconds; true once the tween has finished.</summary>
		internal bool Step(float dt)
		{
			var o = target as UnityEngine.Object;
			if (target is UnityEngine.Object && o == null) return true;
			elapsed += dt;
			if (elapsed < delay) return false;
			if (!started) { started = true; Begin(); }
			float t = duration <= 0f ? 1f : Math.Min(1f, (elapsed - delay) / duration);
			Apply(Evaluate(ease, t));
			if (t < 1f) return false;
			done = true;
			if (onComplete != null) onComplete();
			return true;
		}
	}

	public class Tweener : Tween
	{
		private readonly Func<float> _getter;
		private readonly Action<float> _setter;
		private readonly float _end;
		private float _start;

		internal Tweener(object target, Func<float> getter, Action<float> setter, float end, float duration)
		{
			this.target = target;
			_getter = getter;
			_setter = setter;
			_end = end;
			this.duration = duration;
			DOTweenComponent.Add(this);
		}

		protected override void Begin() { _start = _getter(); }

		protected override void Apply(float t) { _setter(_start + (_end - _start) * t); }
	}

	/// <summary>Hidden engine component that advances every live tween once per frame.</summary>
	internal class DOTweenComponent : MonoBehaviour
	{
		private static DOTweenComponent _instance;
		private readonly List<Tween> _tweens = new List<Tween>();

		internal static void Add(Tween t)
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				_instance = go.AddComponent<DOTweenComponent>();
			}
			_instance._tweens.Add(t);
		}

		private void Update()
		{
			foreach (Tween t in _tweens.ToArray())
			{
				if (t.Step(Time.deltaTime)) _tweens.Remove(t);
			}
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return new Tweener(target, () => target.localScale.x, x => { Vector3 s = target.localScale; s.x = x; target.localScale = s; }, endValue, duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return new Tweener(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = snapping ? (float)Math.Round(y) : y; target.localPosition = p; }, endValue, duration);
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return new Tweener(target, () => target.alpha, a => target.alpha = a, endValue, duration);
		}
	}
}
