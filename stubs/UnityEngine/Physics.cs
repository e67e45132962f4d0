// Stand-in for the engine's physics: sphere colliders, rigidbodies moved by their velocity with
// gravity, hinge joints that keep a body on its kinematic partner, trigger messages and
// OverlapSphere. Plain: no collisions between bodies, no rotation.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
	}

	/// <summary>A sphere round the object's position plus its centre offset.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		public float radius = 20f;
		internal Vector3 worldCenter { get { return transform.position + center; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		public bool freezeRotation;
		public RigidbodyConstraints constraints;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : force;
		}
		public void AddTorque(float x, float y, float z, ForceMode mode) { }
	}

	/// <summary>Keeps the joint's body and its connected body together; the kinematic one leads.</summary>
	public class HingeJoint : Component
	{
		Rigidbody connected;
		internal Vector3 offset;
		public Rigidbody connectedBody
		{
			get { return connected; }
			set
			{
				connected = value;
				if (value != null && rigidbody != null) offset = Follower().transform.position - Leader().transform.position;
			}
		}
		internal Rigidbody Leader() { return rigidbody.isKinematic ? rigidbody : connected; }
		internal Rigidbody Follower() { return rigidbody.isKinematic ? connected : rigidbody; }
	}

	public static class LayerMask
	{
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Food" };
		public static int NameToLayer(string layerName) { return System.Array.IndexOf(layers, layerName); }
	}

	public static class Physics
	{
		/// <summary>The project's gravity, in world units (screen pixels) per second squared.</summary>
		public static Vector3 gravity = new Vector3(0, -150f, 0);
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() { touching.Clear(); }

		static IEnumerable<T> Active<T>() where T : class
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (T c in go.GetComponents<T>()) yield return c;
		}

		static bool Meets(Collider a, Vector3 centre, float radius)
		{
			Vector3 d = a.worldCenter - centre;
			return d.magnitude <= a.radius + radius;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Active<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && Meets(c, position, radius)).ToArray();
		}

		internal static void Step(float dt)
		{
			foreach (Rigidbody rb in Active<Rigidbody>())
			{
				if (rb.isKinematic) continue;
				if (rb.useGravity) rb.velocity += gravity * dt;
				rb.transform.position += rb.velocity * dt;
			}
			foreach (HingeJoint joint in Active<HingeJoint>())
			{
				if (joint.connectedBody == null || joint.rigidbody == null) continue;
				Rigidbody follower = joint.Follower();
				Vector3 target = joint.Leader().transform.position + joint.offset;
				Vector3 from = follower.transform.position;
				target.z = from.z;
				follower.velocity = (target - from) / dt;
				follower.transform.position = target;
			}
			Collider[] colliders = Active<Collider>().Where(c => c.enabled).ToArray();
			foreach (Collider trigger in colliders.Where(c => c.isTrigger))
				foreach (Collider other in colliders)
				{
					if (other == trigger || (other.rigidbody == null && trigger.rigidbody == null)) continue;
					bool meets = Meets(other, trigger.worldCenter, trigger.radius);
					if (meets && touching.Add((trigger, other))) trigger.gameObject.SendMessage("OnTriggerEnter", other);
					else if (!meets) touching.Remove((trigger, other));
				}
			touching.RemoveWhere(p => p.Item1 == null || p.Item2 == null || !p.Item2.enabled);
		}
	}
}
