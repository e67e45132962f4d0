// Stand-in for the engine's own part: the scene's objects, the life cycle (Awake, Start, Update,
// FixedUpdate, invokes, coroutines, destroys), SendMessage and Instantiate. The host (example/,
// tests/) builds the scene and calls Frame(); there is no renderer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame advances time by exactly 1/40 second here, while Unity's frame time follows
		/// the real frame rate, so the fixed steps below run a predictable number of times per
		/// frame.
		/// </summary>
		public const float FrameTime = 1f / 40;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static bool loadingAsset;
		static int suspended;
		static float fixedTime;

		/// <summary>Empties the scene and sets time back to its start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			destroyQueue.Clear();
			Physics.Reset();
			Time.Reset();
			Input.Reset();
			fixedTime = 0;
		}

		/// <summary>Holds Awake back while a scene is built, then wakes every active object.</summary>
		public static void BuildScene(Action build)
		{
			suspended++;
			try { build(); } finally { suspended--; }
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && go.activeInHierarchy) Wake(go);
		}

		public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(o => !o.destroyed); } }

		internal static void Added(Component c)
		{
			if (c.gameObject.isAsset) return;
			if (c is MonoBehaviour mb)
			{
				behaviours.Add(mb);
				if (suspended == 0 && c.gameObject.activeInHierarchy) Awake(mb);
			}
		}

		static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			Call(mb, "Awake");
		}

		internal static void Wake(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb) Awake(mb);
			for (int i = 0; i < go.transform.childCount; i++)
				Wake(go.transform.GetChild(i).gameObject);
		}

		// ---- messages ----

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			methods[(type, name)] = found;
			return found;
		}

		/// <summary>Calls a method by name, public or private, converting a numeric argument.</summary>
		internal static object Call(object target, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo m = Method(target.GetType(), name);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				if (!hasArg) args[0] = pt.IsValueType ? Activator.CreateInstance(pt) : null;
				else if (arg != null && !pt.IsInstanceOfType(arg) && arg is IConvertible && pt.IsPrimitive) args[0] = Convert.ChangeType(arg, pt);
				else args[0] = arg;
			}
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		internal static void Send(GameObject go, string name, object arg, bool hasArg)
		{
			// A message with no receiving method is dropped silently here, whereas Unity's
			// SendMessage by default logs an error when nothing on the object receives it.
			if (string.IsNullOrEmpty(name)) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Call(c, name, arg, hasArg);
		}

		// ---- finding ----

		public static string PathOf(GameObject go)
		{
			return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
		}

		internal static GameObject Find(string path)
		{
			string[] parts = path.Split('/');
			foreach (GameObject go in objects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.name == parts[i]) { t = t.parent; i--; }
				if (i < 0) return go;
			}
			return null;
		}

		// ---- instantiating ----

		internal static GameObject Instantiate(GameObject original, Vector3? position, Quaternion? rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy;
			suspended++;
			try
			{
				copy = CopyTree(original, map);
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component source && !(source is Transform)) CopyFields(source, (Component)pair.Value, map);
			}
			finally { suspended--; }
			copy.name = original.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (suspended == 0) Wake(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.activeSelf = source.activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed) map[c] = copy.AddComponent(c.GetType());
			for (int i = 0; i < source.transform.childCount; i++)
			{
				GameObject child = CopyTree(source.transform.GetChild(i).gameObject, map);
				child.transform.parent = copy.transform;
			}
			return copy;
		}

		/// <summary>Serialized fields: public ones and those marked [SerializeField].</summary>
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != typeof(Component) && t != typeof(ScriptableObject) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly) yield return f;
		}

		static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(source.GetType()))
				f.SetValue(copy, Remap(f.GetValue(source), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
			if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			return value;
		}

		// ---- destroying ----

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject go)
			{
				for (int i = go.transform.childCount - 1; i >= 0; i--) DestroyNow(go.transform.GetChild(i).gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				go.transform.Detach();
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					if (mb.awoken) Call(mb, "OnDestroy");
					behaviours.Remove(mb);
				}
				c.destroyed = true;
				if (!(c is Transform)) c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		// ---- the frame loop ----

		static bool Running(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		/// <summary>The app goes to the background (true) or comes back (false): OnApplicationPause on each active behaviour.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.awoken && Running(mb)) Call(mb, "OnApplicationPause", paused, true);
		}

		/// <summary>One frame: fixed steps with physics, Starts, Updates, invokes, coroutines, destroys.</summary>
		public static void Frame()
		{
			Time.Advance(FrameTime);
			fixedTime += FrameTime * Time.timeScale;
			while (fixedTime >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
			{
				fixedTime -= Time.fixedDeltaTime;
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (mb.started && Running(mb)) Call(mb, "FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.awoken && !mb.started && Running(mb)) { mb.started = true; Call(mb, "Start"); }
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && Running(mb)) Call(mb, "Update");
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed) mb.RunInvokes();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed) mb.RunCoroutines();
			while (destroyQueue.Count > 0)
			{
				Object obj = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(obj);
			}
		}
	}
}
