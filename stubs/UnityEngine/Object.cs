// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform). A plain host that lets the game's scripts run, not the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Only a GameObject can be copied here; any other Object fails the cast, while Unity also
		/// clones components and assets.
		/// </summary>
		public static Object Instantiate(Object original) { return Engine.Instantiate((GameObject)original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate((GameObject)original, position, rotation); }
		public static void Destroy(Object obj) { if (obj != null) Engine.destroyQueue.Add(obj); }
		public static void DestroyObject(Object obj) { Destroy(obj); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal readonly bool isAsset;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name)
		{
			this.name = name;
			isAsset = Engine.loadingAsset;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (!isAsset) Engine.objects.Add(this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T found) return found;
			return null;
		}
		public T[] GetComponents<T>() where T : class
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T t) found.Add(t);
			return found.ToArray();
		}

		public void SetActiveRecursively(bool state)
		{
			activeSelf = state;
			for (int i = 0; i < transform.childCount; i++)
				transform.GetChild(i).gameObject.SetActiveRecursively(state);
			if (state && activeInHierarchy) Engine.Wake(this);
		}

		public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true); }
		/// <summary>
		/// Does nothing here; Unity poses the object as the clip has it at that time.
		/// </summary>
		public void SampleAnimation(AnimationClip clip, float time) { }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public static GameObject Find(string path) { return Engine.Find(path); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public Animation animation { get { return gameObject.animation; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Camera camera { get { return gameObject.camera; } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		class Invocation { public string method; public float due, rate; public bool repeat; }
		class Routine { public string name; public IEnumerator body; public object wait; public float until; }
		readonly List<Invocation> invokes = new List<Invocation>();
		readonly List<Routine> routines = new List<Routine>();

		public void Invoke(string methodName, float time) { invokes.Add(new Invocation { method = methodName, due = Time.time + time }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invokes.Add(new Invocation { method = methodName, due = Time.time + time, rate = repeatRate, repeat = true });
		}
		public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }
		public void CancelInvoke() { invokes.Clear(); }

		public void StartCoroutine(string methodName)
		{
			Begin(methodName, (IEnumerator)Engine.Call(this, methodName));
		}
		public void StartCoroutine(IEnumerator routine) { Begin(null, routine); }
		public void StopCoroutine(string methodName) { routines.RemoveAll(r => r.name == methodName); }

		// Not named Start: the frame loop calls a behaviour's Start by name.
		void Begin(string name, IEnumerator body)
		{
			Routine r = new Routine { name = name, body = body };
			if (Step(r)) routines.Add(r);
		}

		// Runs the routine up to its next yield; false when it has ended.
		bool Step(Routine r)
		{
			if (!r.body.MoveNext()) return false;
			r.wait = r.body.Current;
			if (r.wait is WaitForSeconds w) r.until = Time.time + w.seconds;
			return true;
		}

		internal void RunInvokes()
		{
			for (int guard = 0; guard < 1000; guard++)
			{
				Invocation next = invokes.Find(i => i.due <= Time.time);
				if (next == null || destroyed) return;
				if (next.repeat && next.rate > 0) next.due += next.rate;
				else invokes.Remove(next);
				Engine.Call(this, next.method);
			}
		}

		internal void RunCoroutines()
		{
			if (!gameObject.activeInHierarchy) { routines.Clear(); return; }
			foreach (Routine r in routines.ToArray())
			{
				if (!routines.Contains(r) || destroyed) continue;
				bool ready = r.wait is WaitForSeconds ? Time.time >= r.until : r.wait is WWW www ? www.isDone : true;
				if (ready && !Step(r)) routines.Remove(r);
			}
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Keeps the world position when the parent changes, as the engine does.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}
		internal void Detach() { if (parentTransform != null) parentTransform.children.Remove(this); parentTransform = null; }

		public Vector3 position
		{
			// World position here is the parent's position plus the local offset, ignoring parent
			// rotation and scale, which Unity applies.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}
		/// <summary>
		/// Rotation is just the local rotation here, unlike Unity, where it combines the parents'
		/// rotations.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Transform FindChild(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				current = current.children.Find(c => c.name == part);
				if (current == null) return null;
			}
			return current;
		}

		/// <summary>
		/// Adds the offset straight to the local position; Unity's Translate moves along the
		/// object's own rotated axes by default.
		/// </summary>
		public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
	}
}
