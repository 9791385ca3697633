// Stand-in for the HOTween tween library (Holoville.HOTween): a small working replacement that
// tweens named Vector3 and Color properties on the engine stand-in's clock.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;

namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween
{
	/// <summary>
	/// Only three ease types exist in this stub; HOTween defines many more.
	/// </summary>
	public enum EaseType { Linear, EaseInOutBack, EaseOutBack }
	public enum LoopType { Restart, Yoyo, Incremental }

	public class TweenParms
	{
		internal List<Tuple<string, object, bool>> props = new List<Tuple<string, object, bool>>();
		internal EaseType ease = EaseType.Linear;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal TweenDelegate.TweenCallback onComplete;
		internal float delay;
		internal string id;

		public TweenParms Prop(string propertyName, object endValue) { return Prop(propertyName, endValue, false); }
		public TweenParms Prop(string propertyName, object endValue, bool isRelative) { props.Add(Tuple.Create(propertyName, endValue, isRelative)); return this; }
		/// <summary>
		/// The argument is ignored, so every tween here is removed once it ends; in HOTween,
		/// AutoKill(false) keeps a finished tween.
		/// </summary>
		public TweenParms AutoKill(bool active) { return this; }
		public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
		public TweenParms Loops(int count, LoopType type) { loops = count; loopType = type; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback callback) { onComplete = callback; return this; }
		public TweenParms Delay(float seconds) { delay = seconds; return this; }
		public TweenParms Id(string value) { id = value; return this; }
	}

	/// <summary>One running tween; apply receives the eased position 0..1 of the current loop.</summary>
	public class Tweener
	{
		internal UnityEngine.Object target;
		internal float duration, delay, elapsed;
		internal int loops = 1, loop;
		internal LoopType loopType;
		internal EaseType ease;
		internal string id;
		internal bool paused;
		internal Action<float, int> apply;
		internal Action onComplete;

		/// <summary>Moves on by dt; false once it has ended.</summary>
		internal bool Step(float dt)
		{
			// A target that is not a UnityEngine.Object is stored as null, so its tween ends on
			// its first step with no value set. HOTween itself also tweens the fields and
			// properties of plain objects.
			if (!target) return false;
			if (paused) return true;
			if (delay > 0f) { delay -= dt; if (delay > 0f) return true; dt = -delay; }
			elapsed += dt;
			while (elapsed >= duration && (loops < 0 || loop < loops - 1)) { elapsed -= duration; loop++; }
			bool ended = loops >= 0 && elapsed >= duration;
			float t = ended ? 1f : elapsed / duration;
			if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
			Engine.Guard(() => apply(Eased(t), loopType == LoopType.Incremental ? loop : 0));
			if (ended && onComplete != null) Engine.Guard(onComplete);
			return !ended;
		}

		float Eased(float t)
		{
			const float s = 1.70158f;
			switch (ease)
			{
				case EaseType.EaseOutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
				case EaseType.EaseInOutBack:
					const float s2 = s * 1.525f;
					if (t < 0.5f) return 2f * t * 2f * t * ((s2 + 1f) * 2f * t - s2) / 2f;
					float u = 2f * t - 2f;
					return (u * u * ((s2 + 1f) * u + s2) + 2f) / 2f;
				default: return t;
			}
		}
	}

	public static class HOTween
	{
		internal static List<Tweener> tweens = new List<Tweener>();

		public static Tweener To(object target, float duration, TweenParms parms) { return Add(target, duration, parms, false); }
		public static Tweener From(object target, float duration, TweenParms parms) { return Add(target, duration, parms, true); }

		public static int Pause(string id)
		{
			List<Tweener> found = tweens.Where(t => t.id == id).ToList();
			foreach (Tweener t in found) t.paused = true;
			return found.Count;
		}

		/// <summary>From jumps to the given values and tweens back to where the target was.</summary>
		static Tweener Add(object target, float duration, TweenParms parms, bool from)
		{
			var setters = new List<Action<float, int>>();
			foreach (var p in parms.props)
			{
				PropertyInfo pi = target.GetType().GetProperty(p.Item1);
				FieldInfo fi = pi == null ? target.GetType().GetField(p.Item1) : null;
				Func<object> get = () => pi != null ? pi.GetValue(target) : fi.GetValue(target);
				Action<object> set = v => { if (pi != null) pi.SetValue(target, v); else fi.SetValue(target, v); };
				object current = get();
				object other = p.Item3 ? Add(current, p.Item2) : p.Item2;
				object start = from ? other : current, end = from ? current : other;
				object delta = Subtract(end, start);
				if (from) set(start);
				setters.Add((t, loop) => set(Add(Add(start, Scale(delta, loop)), Scale(delta, t))));
			}
			Tweener tween = new Tweener
			{
				target = target as UnityEngine.Object, duration = duration, delay = parms.delay, loops = parms.loops, loopType = parms.loopType,
				ease = parms.ease, id = parms.id, onComplete = parms.onComplete == null ? null : new Action(parms.onComplete),
				apply = (t, loop) => { foreach (var s in setters) s(t, loop); }
			};
			tweens.Add(tween);
			return tween;
		}

		internal static void Start(Tweener tween) { tweens.Add(tween); }

		static object Add(object a, object b)
		{
			if (a is Color c) { Color d = (Color)b; return new Color(c.r + d.r, c.g + d.g, c.b + d.b, c.a + d.a); }
			return (Vector3)a + (Vector3)b;
		}

		static object Subtract(object a, object b)
		{
			if (a is Color c) { Color d = (Color)b; return new Color(c.r - d.r, c.g - d.g, c.b - d.b, c.a - d.a); }
			return (Vector3)a - (Vector3)b;
		}

		static object Scale(object a, float f)
		{
			if (a is Color c) return new Color(c.r * f, c.g * f, c.b * f, c.a * f);
			return (Vector3)a * f;
		}

		/// <summary>Called by the engine stand-in once a frame.</summary>
		public static void Step(float dt)
		{
			foreach (Tweener t in tweens.ToList()) if (!t.Step(dt)) tweens.Remove(t);
		}
	}
}
