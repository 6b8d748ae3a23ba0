// Small working replacement for DOTween (DG.Tweening): the tweens, sequences and shortcuts the game calls.
// Tweens move their value frame by frame on the engine stand-in's Time, driven by a hidden MonoBehaviour
// kept across scenes; OnUpdate and OnComplete callbacks fire as the game's flow expects.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	/// <summary>
	/// Only three eases exist in this stub, and any other curve must come through SetEase with an
	/// AnimationCurve; DOTween offers many more eases.
	/// </summary>
	public enum Ease { OutQuad, Linear, InSine }
	public enum LoopType { Restart, Yoyo }
	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Full3D }
	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

	public abstract class Tween
	{
		internal object target;
		internal float duration;
		internal float elapsed;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal AnimationCurve curve;
		internal TweenCallback onComplete;
		internal TweenCallback onUpdate;
		internal bool autoKill = true;
		internal bool started;
		internal bool completed;
		internal bool killed;
		internal bool nested;

		internal float TotalDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

		// Moves the tween to the given time since its start; the last call reaches TotalDuration.
		internal void Goto(float time)
		{
			if (!started)
			{
				started = true;
				Startup();
			}
			elapsed = Math.Min(time, TotalDuration);
			float t = 1f;
			if (duration > 0f)
			{
				int loop = (int)(elapsed / duration);
				t = (elapsed - loop * duration) / duration;
				if (elapsed >= TotalDuration)
				{
					loop = loops - 1;
					t = 1f;
				}
				if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
			}
			Apply(Evaluate(t));
			if (onUpdate != null) onUpdate();
			if (elapsed >= TotalDuration && !completed)
			{
				completed = true;
				if (onComplete != null) onComplete();
			}
		}

		private float Evaluate(float t)
		{
			if (curve != null) return curve.Evaluate(t);
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
				default: return t * (2f - t);
			}
		}

		internal virtual void Rewind()
		{
			elapsed = 0f;
			started = false;
			completed = false;
		}

		internal abstract void Startup();
		internal abstract void Apply(float t);
	}

	public class Tweener : Tween
	{
		internal Action startup;
		internal Action<float> apply;

		internal override void Startup() { startup(); }
		internal override void Apply(float t) { apply(t); }
	}

	public sealed class Sequence : Tween
	{
		private readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
		private readonly List<KeyValuePair<float, TweenCallback>> callbacks = new List<KeyValuePair<float, TweenCallback>>();
		private int nextCallback;

		internal Sequence()
		{
			ease = Ease.Linear;
		}

		internal void Add(Tween t)
		{
			t.nested = true;
			items.Add(new KeyValuePair<float, Tween>(duration, t));
			duration += t.TotalDuration;
		}

		internal void AddInterval(float interval) { duration += interval; }

		internal void AddCallback(TweenCallback callback) { callbacks.Add(new KeyValuePair<float, TweenCallback>(duration, callback)); }

		internal override void Startup() { nextCallback = 0; }

		internal override void Apply(float t)
		{
			float time = t * duration;
			foreach (var item in items)
			{
				if (time >= item.Key && !item.Value.completed) item.Value.Goto(time - item.Key);
			}
			while (nextCallback < callbacks.Count && callbacks[nextCallback].Key <= time)
			{
				callbacks[nextCallback++].Value();
			}
		}

		internal override void Rewind()
		{
			base.Rewind();
			foreach (var item in items) item.Value.Rewind();
		}
	}

	public static class DOTween
	{
		internal static float Lerp1(float a, float b, float f) { return a + (b - a) * f; }
		internal static Vector2 Lerp2(Vector2 a, Vector2 b, float f) { return new Vector2(Lerp1(a.x, b.x, f), Lerp1(a.y, b.y, f)); }
		internal static Vector3 Lerp3(Vector3 a, Vector3 b, float f) { return new Vector3(Lerp1(a.x, b.x, f), Lerp1(a.y, b.y, f), Lerp1(a.z, b.z, f)); }
		internal static Color LerpColor(Color a, Color b, float f) { return new Color(Lerp1(a.r, b.r, f), Lerp1(a.g, b.g, f), Lerp1(a.b, b.b, f), Lerp1(a.a, b.a, f)); }

		private static readonly List<Tween> active = new List<Tween>();
		private static DOTweenComponent driver;

		internal static T Play<T>(T t) where T : Tween
		{
			if (driver == null)
			{
				active.Clear();
				var go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				driver = go.AddComponent<DOTweenComponent>();
			}
			if (!active.Contains(t)) active.Add(t);
			return t;
		}

		internal static void Update(float deltaTime)
		{
			foreach (var t in active.ToArray())
			{
				if (t.killed || t.nested || (t.completed && !t.autoKill)) continue;
				if (t.target is UnityEngine.Object o && o == null)
				{
					t.killed = true;
					continue;
				}
				t.Goto(t.elapsed + deltaTime);
				if (t.completed && t.autoKill) t.killed = true;
			}
			active.RemoveAll(t => t.killed || t.nested);
		}

		internal static void Kill(Tween t, bool complete)
		{
			if (t.killed) return;
			if (complete && !t.completed) t.Goto(t.TotalDuration);
			t.killed = true;
		}

		public static int Kill(object targetOrId, bool complete = false)
		{
			int count = 0;
			foreach (var t in active.ToArray())
			{
				// Tweens are matched only by their target reference; DOTween's Kill also matches
				// an id set through SetId, which this stub lacks.
				if (!t.killed && !t.nested && ReferenceEquals(t.target, targetOrId))
				{
					Kill(t, complete);
					count++;
				}
			}
			return count;
		}

		public static Sequence Sequence()
		{
			return Play(new Sequence());
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Make(setter, () => getter(), v => setter(v), endValue, duration, Lerp1);
		}

		public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
		{
			return Make(setter, () => startValue, v => setter(v), endValue, duration, Lerp1);
		}

		internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
		{
			T start = default(T);
			var t = new Tweener { target = target, duration = duration };
			t.startup = () => start = get();
			t.apply = f => set(lerp(start, end, f));
			return Play(t);
		}
	}

	internal class DOTweenComponent : MonoBehaviour
	{
		private void Update()
		{
			DOTween.Update(Time.deltaTime);
		}
	}

	public static class TweenExtensions
	{
		public static void Kill(this Tween t, bool complete = false) { DOTween.Kill(t, complete); }

		/// <summary>
		/// Play only returns the tween here, because tweens run from creation and cannot be paused;
		/// DOTween's Play resumes a paused tween.
		/// </summary>
		public static T Play<T>(this T t) where T : Tween { return t; }

		/// <summary>
		/// includeDelay and changeDelayTo are ignored, since tweens here carry no delay; DOTween
		/// applies them on restart.
		/// </summary>
		public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
		{
			t.Rewind();
			t.killed = false;
			DOTween.Play(t);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static Sequence Append(this Sequence s, Tween t)
		{
			s.Add(t);
			return s;
		}

		public static Sequence AppendInterval(this Sequence s, float interval)
		{
			s.AddInterval(interval);
			return s;
		}

		public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
		{
			s.AddCallback(callback);
			return s;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onUpdate = action;
			return t;
		}

		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
		{
			t.autoKill = autoKillOnCompletion;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			t.curve = null;
			return t;
		}

		public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
		{
			t.curve = animCurve;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

		/// <summary>
		/// snapping is ignored here and in the other shortcuts that take it; DOTween rounds the
		/// values to whole numbers when it is true.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.Make(target, () => target.position, v => target.position = v, endValue, duration, DOTween.Lerp3);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, DOTween.Lerp3);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return DOTween.Make(target, () => target.localPosition.x, v => target.localPosition = new Vector3(v, target.localPosition.y, target.localPosition.z), endValue, duration, DOTween.Lerp1);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, DOTween.Lerp3);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, mode);
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, mode);
		}

		private static Tweener Rotate(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration, RotateMode mode)
		{
			Vector3 start = Vector3.zero;
			Vector3 end = endValue;
			var t = new Tweener { target = target, duration = duration };
			t.startup = () =>
			{
				start = get();
				if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd) end = start + endValue;
				else if (mode == RotateMode.Fast) end = new Vector3(Near(start.x, endValue.x), Near(start.y, endValue.y), Near(start.z, endValue.z));
			};
			t.apply = f => set(DOTween.Lerp3(start, end, f));
			return DOTween.Play(t);
		}

		// The angle equal to "to" (mod 360) nearest to "from", so a Fast rotation takes the short way.
		private static float Near(float from, float to)
		{
			float d = (to - from + 180f) % 360f;
			if (d < 0f) d += 360f;
			d -= 180f;
			return from + d;
		}

		/// <summary>
		/// resolution, pathMode and gizmoColor are ignored, and only Linear and CatmullRom paths
		/// are drawn.
		/// </summary>
		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			return Path(target, () => target.position, v => target.position = v, path, duration, pathType);
		}

		public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			return Path(target, () => target.localPosition, v => target.localPosition = v, path, duration, pathType);
		}

		// The path runs from the current position through each way point, in equal parts of the time.
		private static Tweener Path(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3[] path, float duration, PathType pathType)
		{
			var points = new List<Vector3>();
			var t = new Tweener { target = target, duration = duration };
			t.startup = () =>
			{
				points.Clear();
				points.Add(get());
				points.AddRange(path);
			};
			t.apply = f =>
			{
				int segments = points.Count - 1;
				if (segments <= 0)
				{
					set(points[0]);
					return;
				}
				// Each segment gets the same share of time whatever its length, while DOTween
				// moves along a path at constant speed.
				float s = Mathf.Clamp01(f) * segments;
				int i = Math.Min((int)s, segments - 1);
				float u = s - i;
				Vector3 p1 = points[i], p2 = points[i + 1];
				if (pathType == PathType.Linear)
				{
					set(DOTween.Lerp3(p1, p2, u));
					return;
				}
				Vector3 p0 = points[Math.Max(i - 1, 0)], p3 = points[Math.Min(i + 2, segments)];
				float u2 = u * u, u3 = u2 * u;
				set(0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3));
			};
			return DOTween.Play(t);
		}
	}

	public static class DOTweenModuleUI
	{
		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return DOTween.Make(target, () => target.anchoredPosition.x, v => target.anchoredPosition = new Vector2(v, target.anchoredPosition.y), endValue, duration, DOTween.Lerp1);
		}

		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return DOTween.Make(target, () => target.anchoredPosition.y, v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v), endValue, duration, DOTween.Lerp1);
		}

		public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return DOTween.Make(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, DOTween.Lerp2);
		}

		public static Tweener DOColor(this Graphic target, Color endValue, float duration)
		{
			return DOTween.Make(target, () => target.color, v => target.color = v, endValue, duration, DOTween.LerpColor);
		}

		public static Tweener DOColor(this Image target, Color endValue, float duration)
		{
			return ((Graphic)target).DOColor(endValue, duration);
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return DOTween.Make(target, () => target.alpha, v => target.alpha = v, endValue, duration, DOTween.Lerp1);
		}

		public static Tweener DOFade(this Image target, float endValue, float duration) { return Fade(target, endValue, duration); }

		public static Tweener DOFade(this Text target, float endValue, float duration) { return Fade(target, endValue, duration); }

		private static Tweener Fade(Graphic target, float endValue, float duration)
		{
			return DOTween.Make(target, () => target.color.a, v => { Color c = target.color; c.a = v; target.color = c; }, endValue, duration, DOTween.Lerp1);
		}

		public static Tweener DOFillAmount(this Image target, float endValue, float duration)
		{
			return DOTween.Make(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration, DOTween.Lerp1);
		}
	}
}
