// Stand-in for DOTween (DG.Tweening): a small tween engine run by the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Linear, InSine, OutSine, InOutSine, OutQuad, OutBack }

	public enum LoopType { Restart, Yoyo }

	public enum RotateMode { Fast, LocalAxisAdd }

	public abstract class Tween
	{
		internal object target;
		internal float duration, delay, delayElapsed, elapsed, insertTime;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		internal bool active = true, playing = true, started;
		internal Sequence sequence;

		internal Tween()
		{
			TweenRunner.tweens.Add(this);
		}

		internal bool IsComplete { get { return loops != -1 && elapsed >= duration * loops; } }

		internal virtual void Startup()
		{
			started = true;
		}

		internal abstract void Apply(float easedTime);

		internal virtual bool TargetDestroyed()
		{
			return target is UnityEngine.Object obj && obj == null;
		}

		internal void Goto(float time)
		{
			if (!started) Startup();
			elapsed = time;
			int loop = Math.Max(loops, 1) - 1;
			float position = duration;
			if (duration > 0f && !IsComplete)
			{
				loop = (int)(time / duration);
				position = time - loop * duration;
			}
			float t = duration > 0f ? position / duration : 1f;
			if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
			Apply(Evaluate(ease, t));
		}

		internal void Update(float deltaTime)
		{
			if (delayElapsed < delay)
			{
				delayElapsed += deltaTime;
				if (delayElapsed < delay) return;
				deltaTime = delayElapsed - delay;
			}
			Goto(elapsed + deltaTime);
			if (IsComplete) Finish();
		}

		internal void Complete()
		{
			Goto(duration * loops);
			Finish();
		}

		void Finish()
		{
			if (onComplete != null) onComplete();
			if (IsComplete) Remove();
		}

		internal void Remove()
		{
			active = false;
			TweenRunner.tweens.Remove(this);
		}

		static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
			case Ease.Linear: return t;
			case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
			case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
			case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
			case Ease.OutBack:
				t -= 1f;
				return t * t * (2.70158f * t + 1.70158f) + 1f;
			default: return -t * (t - 2f);
			}
		}
	}

	public class Tweener : Tween
	{
		readonly Action startup;
		readonly Action<float> apply;

		internal Tweener(object target, float duration, Action startup, Action<float> apply)
		{
			this.target = target;
			this.duration = duration;
			this.startup = startup;
			this.apply = apply;
		}

		internal override void Startup()
		{
			base.Startup();
			startup();
		}

		internal override void Apply(float easedTime)
		{
			apply(easedTime);
		}
	}

	public sealed class Sequence : Tween
	{
		readonly List<Tween> children = new List<Tween>();
		float lastInsertTime;

		internal void Add(Tween tween, bool join)
		{
			tween.Remove();
			tween.active = true;
			tween.sequence = this;
			tween.insertTime = join ? lastInsertTime : duration;
			lastInsertTime = tween.insertTime;
			children.Add(tween);
			duration = Math.Max(duration, tween.insertTime + tween.duration * tween.loops);
		}

		internal override void Apply(float easedTime)
		{
			float time = easedTime * duration;
			foreach (Tween child in children)
			{
				if (child.started || time >= child.insertTime)
					child.Goto(Math.Min(Math.Max(time - child.insertTime, 0f), child.duration * child.loops));
			}
		}

		internal override bool TargetDestroyed()
		{
			foreach (Tween child in children)
			{
				if (child.TargetDestroyed()) return true;
			}
			return false;
		}
	}

	public static class DOTween
	{
		public static Sequence Sequence()
		{
			return new Sequence();
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null) t.ease = ease;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			if (t != null) t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (t != null) t.loopType = loopType;
			return t.SetLoops(loops);
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null) t.delay = delay;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onComplete = action;
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t)
		{
			if (s != null && t != null && t.active) s.Add(t, false);
			return s;
		}

		public static Sequence Join(this Sequence s, Tween t)
		{
			if (s != null && t != null && t.active) s.Add(t, true);
			return s;
		}
	}

	public static class TweenExtensions
	{
		public static T Play<T>(this T t) where T : Tween
		{
			if (t != null && t.active) t.playing = true;
			return t;
		}

		public static T Pause<T>(this T t) where T : Tween
		{
			if (t != null && t.active) t.playing = false;
			return t;
		}

		public static void Restart(this Tween t)
		{
			if (t == null || !t.active) return;
			t.delayElapsed = 0f;
			if (t.started) t.Goto(0f);
			else t.elapsed = 0f;
			t.playing = true;
		}

		public static void Kill(this Tween t, bool complete = false)
		{
			if (t == null || !t.active) return;
			if (complete && t.loops != -1 && !t.IsComplete) t.Complete();
			t.Remove();
		}

		public static bool IsActive(this Tween t)
		{
			return t != null && t.active;
		}

		public static bool IsPlaying(this Tween t)
		{
			return t != null && t.active && t.playing;
		}
	}

	public static class ShortcutExtensions
	{
		static float Lerp(float from, float to, float t)
		{
			return from + (to - from) * t;
		}

		static float Shortest(float angle)
		{
			angle %= 360f;
			if (angle > 180f) return angle - 360f;
			if (angle < -180f) return angle + 360f;
			return angle;
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 from = Vector3.zero;
			return new Tweener(target, duration, () => from = target.localScale, t => target.localScale = from + (endValue - from) * t);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			Quaternion from = default(Quaternion);
			Vector3 fromEuler = Vector3.zero;
			Vector3 change = endValue;
			return new Tweener(target, duration, () =>
			{
				from = target.rotation;
				fromEuler = target.eulerAngles;
				if (mode == RotateMode.Fast)
					change = new Vector3(Shortest(endValue.x - fromEuler.x), Shortest(endValue.y - fromEuler.y), Shortest(endValue.z - fromEuler.z));
			}, t =>
			{
				if (mode == RotateMode.Fast) target.eulerAngles = fromEuler + change * t;
				else target.rotation = from * Quaternion.Euler(change * t);
			});
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			return DOMoveAxis(target, true, endValue, duration);
		}

		public static Tweener DOMoveZ(this Transform target, float endValue, float duration)
		{
			return DOMoveAxis(target, false, endValue, duration);
		}

		static Tweener DOMoveAxis(Transform target, bool axisX, float endValue, float duration)
		{
			float from = 0f;
			return new Tweener(target, duration, () => from = axisX ? target.position.x : target.position.z, t =>
			{
				Vector3 position = target.position;
				if (axisX) position.x = Lerp(from, endValue, t);
				else position.z = Lerp(from, endValue, t);
				target.position = position;
			});
		}

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
		{
			Vector2 from = Vector2.zero;
			return new Tweener(target, duration, () => from = target.anchoredPosition, t => target.anchoredPosition = from + (endValue - from) * t);
		}

		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			float from = 0f;
			return new Tweener(target, duration, () => from = target.color.a, t =>
			{
				Color color = target.color;
				color.a = Lerp(from, endValue, t);
				target.color = color;
			});
		}

		public static Tweener DOFillAmount(this Image target, float endValue, float duration)
		{
			float from = 0f;
			return new Tweener(target, duration, () => from = target.fillAmount, t => target.fillAmount = Lerp(from, endValue, t));
		}

		public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
		{
			float from = 0f;
			return new Tweener(target, duration, () => from = target.value, t =>
			{
				float value = Lerp(from, endValue, t);
				target.value = snapping ? (float)Math.Round(value) : value;
			});
		}

		public static int DOKill(this Component target, bool complete = false)
		{
			int count = 0;
			foreach (Tween tween in TweenRunner.tweens.ToArray())
			{
				if (tween.active && ReferenceEquals(tween.target, target))
				{
					tween.Kill(complete);
					count++;
				}
			}
			return count;
		}
	}

	internal static class TweenRunner
	{
		internal static readonly List<Tween> tweens = new List<Tween>();

		/// <summary>
		/// unscaledDeltaTime is ignored here, so every tween advances by scaled time. There is also
		/// no equivalent of DOTween's SetUpdate option for tweens that run independently of the
		/// time scale.
		/// </summary>
		internal static void Tick(float deltaTime, float unscaledDeltaTime)
		{
			foreach (Tween tween in tweens.ToArray())
			{
				if (!tween.active || !tween.playing || tween.sequence != null) continue;
				if (tween.TargetDestroyed()) tween.Remove();
				else tween.Update(deltaTime);
			}
		}

		internal static void Clear()
		{
			foreach (Tween tween in tweens) tween.active = false;
			tweens.Clear();
		}
	}
}
