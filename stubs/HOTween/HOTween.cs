// Stand-in for the HOTween tween library: To() sets the named property or field of its target to
// its value once the delay and duration have passed. Plain: no in-between values, no easing.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum UpdateType { Update, LateUpdate, FixedUpdate, TimeScaleIndependentUpdate }
	public enum EaseType { Linear, EaseInQuad, EaseOutQuad, EaseInOutQuad }

	public class TweenParms
	{
		internal readonly Dictionary<string, object> props = new Dictionary<string, object>();
		internal float delay;
		internal UpdateType updateType;
		public TweenParms Prop(string name, object value) { props[name] = value; return this; }
		public TweenParms Delay(float seconds) { delay = seconds; return this; }
		public TweenParms UpdateType(UpdateType type) { updateType = type; return this; }
		public TweenParms Ease(EaseType ease) { return this; }
	}

	public static class HOTween
	{
		class Tween { public object target; public TweenParms parms; public float due; public bool realTime; public Dictionary<string, object> start; }
		static readonly List<Tween> tweens = new List<Tween>();

		/// <summary>The runner that steps the tweens every frame, as HOTween's own object does.</summary>
		class Runner : MonoBehaviour
		{
			void Update()
			{
				foreach (Tween t in tweens.ToArray())
					if ((t.realTime ? Time.realtimeSinceStartup : Time.time) >= t.due)
					{
						foreach (KeyValuePair<string, object> p in t.parms.props) Set(t.target, p.Key, p.Value);
						tweens.Remove(t);
					}
			}
		}
		static Runner runner;

		/// <summary>
		/// The body is empty here and all three arguments are ignored, unlike HOTween, whose Init
		/// creates its updating object with these options; this stub instead makes its Runner on
		/// the first To call.
		/// </summary>
		public static void Init(bool permanentInstance, bool renameInstance, bool allowOverloading) { }

		static MemberInfo Member(object target, string name)
		{
			return (MemberInfo)target.GetType().GetField(name) ?? target.GetType().GetProperty(name);
		}
		static object Get(object target, string name)
		{
			MemberInfo m = Member(target, name);
			return m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target);
		}
		static void Set(object target, string name, object value)
		{
			MemberInfo m = Member(target, name);
			if (m is FieldInfo f) f.SetValue(target, value); else ((PropertyInfo)m).SetValue(target, value);
		}

		/// <summary>
		/// Returns nothing in this stub, unlike HOTween, whose To returns the Tweener it starts.
		/// </summary>
		public static void To(object target, float duration, TweenParms parms)
		{
			if (runner == null) runner = new GameObject("HOTween").AddComponent<Runner>();
			bool realTime = parms.updateType == Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate;
			Dictionary<string, object> start = new Dictionary<string, object>();
			foreach (string name in parms.props.Keys) start[name] = Get(target, name);
			tweens.Add(new Tween { target = target, parms = parms, realTime = realTime, start = start,
				due = (realTime ? Time.realtimeSinceStartup : Time.time) + parms.delay + duration });
		}

		/// <summary>Puts the target back where its running tweens started and drops them.</summary>
		public static void Rewind(object target)
		{
			foreach (Tween t in tweens.FindAll(t => t.target == target))
			{
				foreach (KeyValuePair<string, object> p in t.start) Set(target, p.Key, p.Value);
				tweens.Remove(t);
			}
		}
	}
}
