// Stand-in for the engine (Unity): plain physics with boxes, rigidbodies, contacts and rays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		// The nearest rigidbody on this object or above it.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb) return rb;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// The box in world space: its centre, axes and half sizes.
		internal Vector3 C;
		internal Vector3[] A = new Vector3[3];
		internal float[] H = new float[3];
		internal float Radius;
		internal void Place()
		{
			C = transform.TransformPoint(center);
			Quaternion r = transform.rotation;
			A[0] = r * Vector3.right; A[1] = r * Vector3.up; A[2] = r * Vector3.forward;
			Vector3 s = Vector3.Scale(transform.lossyScale, size);
			H[0] = Math.Abs(s.x) / 2; H[1] = Math.Abs(s.y) / 2; H[2] = Math.Abs(s.z) / 2;
			Radius = new Vector3(H[0], H[1], H[2]).magnitude;
		}
		internal float Extent(Vector3 axis) => H[0] * Math.Abs(Vector3.Dot(A[0], axis)) + H[1] * Math.Abs(Vector3.Dot(A[1], axis)) + H[2] * Math.Abs(Vector3.Dot(A[2], axis));
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.5f, mass = 20;
	}

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112 }
	public enum RigidbodyInterpolation { None, Interpolate }
	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component
	{
		public Vector3 angularVelocity, centerOfMass;
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool useGravity = true;
		// A kinematic body has no velocity: making one kinematic stops it, and speed given to it is dropped.
		Vector3 speed;
		bool kinematic;
		public Vector3 velocity { get => speed; set { if (!kinematic) speed = value; } }
		public bool isKinematic { get => kinematic; set { kinematic = value; if (value) Sleep(); } }
		public RigidbodyConstraints constraints;
		public RigidbodyInterpolation interpolation;
		public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity += force / mass * (mode == ForceMode.Impulse ? 1 : Engine.FixedStep);
		}
		public void Sleep() { speed = Vector3.zero; angularVelocity = Vector3.zero; }
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public Rigidbody rigidbody => collider.attachedRigidbody;
		// The body that was hit when it has one, else the collider's own object.
		public Transform transform => rigidbody ? rigidbody.transform : collider.transform;
		public GameObject gameObject => transform.gameObject;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform => collider ? collider.transform : null;
	}

	public static class Physics
	{
		static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		const int IgnoreRaycastLayer = 2;
		static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

		// The boxes where the last step left them, as rays see them; any change of objects renews it.
		static List<BoxCollider> placed;
		internal static void Changed() => placed = null;

		static List<BoxCollider> Boxes() => Engine.Scene().Where(g => g.activeInHierarchy)
			.SelectMany(g => g.components.OfType<BoxCollider>()).Where(c => c.enabled && !c.destroyed).ToList();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(origin, direction, out hitInfo, maxDistance, ~(1 << IgnoreRaycastLayer));
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			Vector3 d = direction.normalized;
			float best = maxDistance;
			if (placed == null)
			{
				placed = Boxes();
				foreach (BoxCollider box in placed) box.Place();
			}
			foreach (BoxCollider box in placed)
			{
				if ((layerMask & (1 << box.gameObject.layer)) == 0 || box.destroyed || !box.enabled || !box.gameObject.activeInHierarchy) continue;
				// Slab test in the box's own axes; a ray that starts inside the box does not hit it.
				float tmin = 0, tmax = best;
				Vector3 o = origin - box.C;
				bool hit = true;
				for (int i = 0; i < 3 && hit; i++)
				{
					float e = Vector3.Dot(box.A[i], o), f = Vector3.Dot(box.A[i], d);
					if (Math.Abs(f) < 1e-6f) { hit = Math.Abs(e) <= box.H[i]; continue; }
					float t1 = (-box.H[i] - e) / f, t2 = (box.H[i] - e) / f;
					if (t1 > t2) (t1, t2) = (t2, t1);
					tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
					hit = tmin <= tmax;
				}
				if (hit && tmin > 0 && tmin < best)
				{
					best = tmin;
					hitInfo = new RaycastHit { collider = box };
				}
			}
			return hitInfo.collider != null;
		}

		// How deep two boxes overlap along their face axes, and along which axis (from a to b) the
		// overlap is least; negative when they are apart.
		static float Penetration(BoxCollider a, BoxCollider b, out Vector3 normal)
		{
			normal = Vector3.up;
			float least = float.MaxValue;
			for (int i = 0; i < 6; i++)
			{
				Vector3 axis = i < 3 ? a.A[i] : b.A[i - 3];
				float dist = Vector3.Dot(b.C - a.C, axis);
				float depth = a.Extent(axis) + b.Extent(axis) - Math.Abs(dist);
				if (depth < least) { least = depth; normal = dist < 0 ? -axis : axis; }
			}
			return least;
		}

		// One step: moves the bodies, then finds the boxes that started to touch, pushes bodies out
		// of what holds no body of its own and calls the scripts of both sides.
		internal static void Step(float dt)
		{
			var bodies = Engine.Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).Where(r => !r.destroyed && !r.isKinematic).ToList();
			foreach (Rigidbody rb in bodies)
			{
				Vector3 v = rb.velocity;
				if (rb.useGravity) v += gravity * dt;
				v = Free(rb, v * Mathf.Clamp01(1 - rb.drag * dt));
				rb.velocity = v;
				rb.transform.position += v * dt;
			}
			List<BoxCollider> boxes = Boxes();
			var owners = boxes.ToDictionary(b => b, b => b.attachedRigidbody);
			foreach (BoxCollider b in boxes) b.Place();
			// A box scaled to nothing touches nothing.
			boxes.RemoveAll(b => b.Radius == 0);
			var now = new HashSet<(BoxCollider, BoxCollider)>();
			var events = new List<Action>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
				{
					BoxCollider a = boxes[i], b = boxes[j];
					Rigidbody ra = owners[a], rb = owners[b];
					if ((ra == null && rb == null) || ra == rb) continue;
					if ((a.C - b.C).magnitude > a.Radius + b.Radius) continue;
					float depth = Penetration(a, b, out Vector3 n);
					if (depth <= 1e-4f) continue;
					now.Add((a, b));
					bool first = !touching.Contains((a, b));
					if (a.isTrigger || b.isTrigger)
					{
						if (first) events.Add(() => { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); });
						continue;
					}
					bool movesA = ra && !ra.isKinematic, movesB = rb && !rb.isKinematic;
					if (!movesA && !movesB) continue;
					if (first)
					{
						Vector3 point = (a.C + b.C) / 2;
						events.Add(() => { Send(a, "OnCollisionEnter", Hit(b, point)); Send(b, "OnCollisionEnter", Hit(a, point)); });
					}
					if (movesA && !movesB) Push(ra, a, -n, depth);
					else if (movesB && !movesA) Push(rb, b, n, depth);
				}
			touching = now;
			placed = boxes;
			foreach (Action e in events) e();
		}

		static Collision Hit(BoxCollider other, Vector3 point) => new Collision { collider = other, contacts = new[] { new ContactPoint { point = point } } };

		// Moves the body out along the least overlap, on the axes it may move along, and takes away
		// its speed into the other box.
		static void Push(Rigidbody body, BoxCollider own, Vector3 outward, float depth)
		{
			outward = Free(body, outward);
			body.transform.position += outward * depth;
			own.Place();
			float into = Vector3.Dot(body.velocity, outward);
			if (into < 0) body.velocity -= outward * into;
		}

		static Vector3 Free(Rigidbody rb, Vector3 v)
		{
			if ((rb.constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
			if ((rb.constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
			if ((rb.constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
			return v;
		}

		// The message goes to the scripts on the collider's object and on its body's object.
		static void Send(Collider to, string message, object arg)
		{
			if (!to.gameObject.activeInHierarchy) return;
			Engine.SendMessage(to.gameObject, message, arg);
			Rigidbody rb = to.attachedRigidbody;
			if (rb && rb.gameObject != to.gameObject && rb.gameObject.activeInHierarchy) Engine.SendMessage(rb.gameObject, message, arg);
		}
	}
}
