// Stand-in for UnityEngine's physics: plain bounds overlap, rigidbody integration, joints, ray casts (not PhysX).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

	public class PhysicMaterial : Object
	{
	}

	public struct JointLimits
	{
		public float min;
		public float max;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public struct RaycastHit
	{
		internal Collider hitCollider;
		public Vector3 point;
		public Vector3 normal;
		public float distance;

		public Collider collider { get { return hitCollider; } }
		public Rigidbody rigidbody { get { return hitCollider != null ? hitCollider.body : null; } }
		public Transform transform
		{
			get
			{
				Rigidbody rb = rigidbody;
				return rb != null ? rb.transform : hitCollider != null ? hitCollider.transform : null;
			}
		}
	}

	public class Collision
	{
		internal Collider other;
		internal Vector3 relative;
		internal ContactPoint[] points;

		public Collider collider { get { return other; } }
		public Rigidbody rigidbody { get { return other.body; } }
		public GameObject gameObject
		{
			get
			{
				Rigidbody rb = rigidbody;
				return rb != null ? rb.gameObject : other.gameObject;
			}
		}
		public Vector3 relativeVelocity { get { return relative; } }
		public ContactPoint[] contacts { get { return points; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>
		/// Nothing in this file reads material, so contacts here have no friction or bounce, while
		/// Unity's solver uses the material for both.
		/// </summary>
		public PhysicMaterial material;

		public Bounds bounds { get { return WorldBounds(); } }

		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

		// A local box through the transform: world center and the extents of the rotated, scaled box.
		internal Bounds Box(Vector3 center, Vector3 size)
		{
			Matrix4x4 m = transform.localToWorldMatrix;
			Vector3 e = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)) * 0.5f;
			Vector3 ext = new Vector3(
				Mathf.Abs(m.m00) * e.x + Mathf.Abs(m.m01) * e.y + Mathf.Abs(m.m02) * e.z,
				Mathf.Abs(m.m10) * e.x + Mathf.Abs(m.m11) * e.y + Mathf.Abs(m.m12) * e.z,
				Mathf.Abs(m.m20) * e.x + Mathf.Abs(m.m21) * e.y + Mathf.Abs(m.m22) * e.z);
			return new Bounds(m.MultiplyPoint3x4(center), ext * 2f);
		}

		// The Rigidbody on the object or on a parent (of an active object).
		internal Rigidbody body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
					if (rb != null && t.gameObject.activeSelf)
						return rb;
				}
				return null;
			}
		}

		internal bool live { get { return !destroyed && enabled && owner != null && !owner.destroyed && owner.activeSelf; } }

		// Slab test on the bounds; like Unity, a ray starting inside does not hit.
		internal virtual bool RayHit(Vector3 o, Vector3 d, out float t, out Vector3 n)
		{
			Bounds b = bounds;
			Vector3 lo = b.min, hi = b.max;
			t = 0f;
			n = Vector3.zero;
			if (b.Contains(o))
				return false;
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
						return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				if (t1 > t2)
				{
					float s = t1;
					t1 = t2;
					t2 = s;
				}
				if (t1 > tMin)
				{
					tMin = t1;
					axis = i;
				}
				tMax = Mathf.Min(tMax, t2);
				if (tMin > tMax)
					return false;
			}
			if (axis < 0 || tMin < 0f)
				return false;
			t = tMin;
			n[axis] = d[axis] > 0f ? -1f : 1f;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// A rotated box is handled as the axis-aligned box around it, for overlaps and ray casts
		/// alike, whereas Unity tests the oriented box itself.
		/// </summary>
		internal override Bounds WorldBounds() { return Box(center, size); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return Mathf.Abs(radius) * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
			}
		}

		internal override Bounds WorldBounds()
		{
			float r = WorldRadius;
			return new Bounds(WorldCenter, new Vector3(r, r, r) * 2f);
		}

		internal override bool RayHit(Vector3 o, Vector3 d, out float t, out Vector3 n)
		{
			Vector3 c = WorldCenter, oc = o - c;
			float r = WorldRadius;
			t = 0f;
			n = Vector3.zero;
			float b = Vector3.Dot(oc, d), q = oc.sqrMagnitude - r * r, disc = b * b - q;
			if (q <= 0f || disc < 0f)
				return false;
			t = -b - Mathf.Sqrt(disc);
			if (t < 0f)
				return false;
			n = (o + d * t - c).normalized;
			return true;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		/// <summary>
		/// CapsuleCollider keeps the base slab test, so rays hit the box around the capsule,
		/// including its empty corners, whereas Unity tests the rounded shape.
		/// </summary>
		internal override Bounds WorldBounds()
		{
			Vector3 s = transform.lossyScale;
			s = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
			int a = Mathf.Clamp(direction, 0, 2);
			float r = Mathf.Abs(radius) * Mathf.Max(s[(a + 1) % 3], s[(a + 2) % 3]);
			float half = Mathf.Max(Mathf.Abs(height) * s[a] * 0.5f - r, 0f);
			Vector3 local = Vector3.zero;
			local[a] = 1f;
			Vector3 axis = transform.rotation * local;
			Vector3 ext = new Vector3(Mathf.Abs(axis.x) * half + r, Mathf.Abs(axis.y) * half + r, Mathf.Abs(axis.z) * half + r);
			return new Bounds(transform.TransformPoint(center), ext * 2f);
		}
	}

	public class Rigidbody : Component
	{
		Vector3 v;
		internal Vector3 accel;
		internal bool sleeping;

		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		public CollisionDetectionMode collisionDetectionMode;
		public int solverIterationCount = 6;

		public Vector3 velocity
		{
			get { return v; }
			set
			{
				v = value;
				sleeping = false;
			}
		}
		internal Vector3 vel { get { return v; } set { v = value; } }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic)
				return;
			float m = Mathf.Max(mass, 1e-7f);
			switch (mode)
			{
				case ForceMode.Force: accel += force / m; break;
				case ForceMode.Acceleration: accel += force; break;
				case ForceMode.Impulse: v += force / m; break;
				case ForceMode.VelocityChange: v += force; break;
			}
			sleeping = false;
		}
		// No rotation is simulated: only the linear part of the force.
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force, ForceMode.Force); }
		/// <summary>
		/// Does nothing in this stub; in Unity it sets the cap on the body's angular speed, which
		/// is never simulated here.
		/// </summary>
		public void SetMaxAngularVelocity(float a) { }

		public void Sleep()
		{
			sleeping = true;
			v = Vector3.zero;
			accel = Vector3.zero;
		}
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() { return sleeping; }

		internal bool isDynamic { get { return !isKinematic; } }
		internal bool Free(int axis) { return ((int)constraints & (2 << axis)) == 0; }
	}

	[RequireComponent(typeof(Rigidbody))]
	public class ConstantForce : Behaviour
	{
		public Vector3 force;
	}

	// A joint keeps its anchor at the distance from the connected body it had when connected (set to it):
	// a hinge turning freely; limits are kept as data. The two bodies do not collide.
	[RequireComponent(typeof(Rigidbody))]
	public class Joint : Component
	{
		Rigidbody connected;
		internal float rest;

		public Vector3 anchor;
		public Vector3 axis = Vector3.right;

		public Rigidbody connectedBody
		{
			get { return connected; }
			set
			{
				connected = value;
				if (value != null)
					rest = Vector3.Distance(transform.TransformPoint(anchor), value.transform.position);
			}
		}
	}

	public class HingeJoint : Joint
	{
		public JointLimits limits;
		public bool useLimits;
	}

	public static class Physics
	{
		static readonly Vector3 defaultGravity = new Vector3(0f, -9.81f, 0f);
		const float Skin = 1e-4f;

		public static Vector3 gravity = defaultGravity;

		class Pair
		{
			public Collider a, b;
			public Rigidbody bodyA, bodyB;
			public bool trigger;
		}

		class Entry
		{
			public Collider col;
			public Rigidbody body;
			public Vector3 lo, hi;
			public int order;

			public void Measure()
			{
				Bounds b = col.bounds;
				lo = b.min;
				hi = b.max;
			}
			public bool Moves { get { return body != null && body.isDynamic; } }
		}

		struct Message
		{
			public Collider self, other;
			public string name;
			public Collision collision;
		}

		static readonly Dictionary<long, Pair> touching = new Dictionary<long, Pair>();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			if (direction.sqrMagnitude < 1e-12f)
				return false;
			Vector3 d = direction.normalized;
			bool found = false;
			float best = distance;
			foreach (GameObject go in Engine.Objects)
			{
				if (!go.activeSelf || go.destroyed || ((1 << go.layer) & layerMask) == 0)
					continue;
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					float t;
					Vector3 n;
					if (col == null || !col.live || !col.RayHit(origin, d, out t, out n) || t > best)
						continue;
					best = t;
					found = true;
					hitInfo = new RaycastHit { hitCollider = col, point = origin + d * t, normal = n, distance = t };
				}
			}
			return found;
		}

		internal static void ResetWorld()
		{
			touching.Clear();
			gravity = defaultGravity;
		}

		internal static void Forget(Component c)
		{
			var gone = new List<long>();
			foreach (var p in touching)
				if (ReferenceEquals(p.Value.a, c) || ReferenceEquals(p.Value.b, c) || ReferenceEquals(p.Value.bodyA, c) || ReferenceEquals(p.Value.bodyB, c))
					gone.Add(p.Key);
			foreach (long k in gone)
				touching.Remove(k);
		}

		internal static void Step(float dt)
		{
			var entries = new List<Entry>();
			var bodies = new List<Rigidbody>();
			foreach (GameObject go in Engine.Objects.ToArray())
			{
				if (!go.activeSelf || go.destroyed)
					continue;
				foreach (Component c in go.components)
				{
					if (c is Rigidbody && !c.destroyed)
						bodies.Add((Rigidbody)c);
					else if (c is Collider && ((Collider)c).live)
						entries.Add(new Entry { col = (Collider)c, order = entries.Count });
				}
			}
			foreach (Rigidbody rb in bodies)
				Integrate(rb, dt);
			HashSet<long> joined = Join(bodies);
			foreach (Entry e in entries)
			{
				e.body = e.col.body;
				e.Measure();
			}
			// Sweep along x: only colliders whose x ranges meet are compared.
			entries.Sort((x, y) => x.lo.x != y.lo.x ? x.lo.x.CompareTo(y.lo.x) : x.order.CompareTo(y.order));

			var now = new Dictionary<long, Pair>();
			var messages = new List<Message>();
			for (int i = 0; i < entries.Count; i++)
			{
				Entry a = entries[i];
				for (int j = i + 1; j < entries.Count && entries[j].lo.x <= a.hi.x + Skin; j++)
				{
					Entry b = entries[j];
					if (b.body == a.body || (a.body != null && b.body != null && joined.Contains(Key(a.body, b.body))))
						continue;
					bool trigger = a.col.isTrigger || b.col.isTrigger;
					// Trigger pairs go on even when neither side has a moving Rigidbody or any
					// Rigidbody at all, unlike Unity, which sends trigger messages only when at
					// least one of the two colliders has a Rigidbody.
					if (!trigger && !a.Moves && !b.Moves)
						continue;
					if (!Overlap(a, b))
						continue;
					long key = Key(a.col, b.col);
					Pair old;
					touching.TryGetValue(key, out old);
					if (old != null && old.trigger != trigger)
					{
						Exit(old, messages);
						old = null;
					}
					Pair p = old ?? new Pair { a = a.col, b = b.col, bodyA = a.body, bodyB = b.body, trigger = trigger };
					now[key] = p;
					string phase = old == null ? "Enter" : "Stay";
					if (trigger)
					{
						messages.Add(new Message { self = a.col, other = b.col, name = "OnTrigger" + phase });
						messages.Add(new Message { self = b.col, other = a.col, name = "OnTrigger" + phase });
					}
					else
						Collide(a, b, entries, "OnCollision" + phase, messages);
				}
			}
			foreach (var p in touching)
			{
				if (now.ContainsKey(p.Key))
					continue;
				Pair old = p.Value;
				if (Alive(old.a.owner) && Alive(old.b.owner) && !old.a.destroyed && !old.b.destroyed)
					Exit(old, messages);
			}
			touching.Clear();
			foreach (var p in now)
				touching[p.Key] = p.Value;

			foreach (Message m in messages)
			{
				object arg = m.collision != null ? (object)m.collision : m.other;
				GameObject own = m.self.owner;
				if (Alive(own))
					Engine.Send(own, m.name, arg, false);
				Rigidbody rb = m.self.body;
				if (rb != null && rb.owner != own && Alive(rb.owner))
					Engine.Send(rb.owner, m.name, arg, false);
			}
		}

		static bool Alive(GameObject go) { return go != null && !go.destroyed && go.activeSelf; }

		static long Key(Object a, Object b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
		}

		static void Exit(Pair p, List<Message> messages)
		{
			string name = p.trigger ? "OnTriggerExit" : "OnCollisionExit";
			messages.Add(new Message { self = p.a, other = p.b, name = name, collision = p.trigger ? null : new Collision { other = p.b, points = new ContactPoint[0] } });
			messages.Add(new Message { self = p.b, other = p.a, name = name, collision = p.trigger ? null : new Collision { other = p.a, points = new ContactPoint[0] } });
		}

		/// <summary>
		/// Bodies never turn in this stub: only position and velocity are integrated, and
		/// angularDrag and the rotation bits of constraints are never read, whereas Unity also
		/// integrates rotation.
		/// </summary>
		static void Integrate(Rigidbody rb, float dt)
		{
			Vector3 a = rb.accel;
			rb.accel = Vector3.zero;
			if (rb.isKinematic || rb.sleeping)
				return;
			ConstantForce cf = rb.GetComponent<ConstantForce>();
			if (cf != null && cf.enabled)
				a += cf.force / Mathf.Max(rb.mass, 1e-7f);
			if (rb.useGravity)
				a += gravity;
			Vector3 v = (rb.vel + a * dt) * (1f / (1f + Mathf.Max(rb.drag, 0f) * dt));
			for (int i = 0; i < 3; i++)
				if (!rb.Free(i))
					v[i] = 0f;
			rb.vel = v;
			rb.transform.position += v * dt;
		}

		// Each joint pulls its two bodies back to its distance (weighted by mass) and takes away their speed apart along it.
		// Returns the pairs of bodies joined, which do not collide.
		static HashSet<long> Join(List<Rigidbody> bodies)
		{
			var joints = new List<Joint>();
			var joined = new HashSet<long>();
			int iterations = 0;
			foreach (Rigidbody rb in bodies)
				foreach (Component c in rb.owner.components)
				{
					Joint j = c as Joint;
					if (j == null || j.connectedBody == null)
						continue;
					joined.Add(Key(rb, j.connectedBody));
					if (!j.destroyed && j.connectedBody.owner.activeSelf)
					{
						joints.Add(j);
						iterations = Mathf.Max(iterations, rb.solverIterationCount);
					}
				}
			for (int k = 0; k < iterations; k++)
				foreach (Joint j in joints)
				{
					Rigidbody a = j.rigidbody, b = j.connectedBody;
					float wa = a.isDynamic ? 1f / Mathf.Max(a.mass, 1e-7f) : 0f, wb = b.isDynamic ? 1f / Mathf.Max(b.mass, 1e-7f) : 0f;
					Vector3 d = b.transform.position - j.transform.TransformPoint(j.anchor);
					float distance = d.magnitude;
					if (wa + wb <= 0f || distance < 1e-6f)
						continue;
					Vector3 n = d / distance, move = n * ((distance - j.rest) / (wa + wb)), speed = n * (Vector3.Dot(b.vel - a.vel, n) / (wa + wb));
					a.transform.position += Along(a, move * wa);
					b.transform.position -= Along(b, move * wb);
					a.vel += Along(a, speed * wa);
					b.vel -= Along(b, speed * wb);
				}
			return joined;
		}

		static Vector3 Along(Rigidbody rb, Vector3 v)
		{
			for (int i = 0; i < 3; i++)
				if (!rb.Free(i))
					v[i] = 0f;
			return v;
		}

		/// <summary>
		/// Every pair, spheres and capsules included, is tested as two axis-aligned boxes grown by
		/// Skin, so shapes count as touching at their box corners, while Unity tests the real
		/// shapes.
		/// </summary>
		static bool Overlap(Entry a, Entry b)
		{
			return a.lo.x <= b.hi.x + Skin && b.lo.x <= a.hi.x + Skin && a.lo.y <= b.hi.y + Skin && b.lo.y <= a.hi.y + Skin
				&& a.lo.z <= b.hi.z + Skin && b.lo.z <= a.hi.z + Skin;
		}

		// Contact at the middle of the overlap; the dynamic side(s) pushed out along the axis of least penetration.
		static void Collide(Entry a, Entry b, List<Entry> entries, string name, List<Message> messages)
		{
			Vector3 lo = Vector3.Max(a.lo, b.lo), hi = Vector3.Min(a.hi, b.hi);
			bool moveA = a.Moves, moveB = b.Moves;
			int axis = -1;
			float depth = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float d = hi[i] - lo[i];
				if (d < depth && ((moveA && a.body.Free(i)) || (moveB && b.body.Free(i))))
				{
					depth = d;
					axis = i;
				}
			}
			Vector3 n = Vector3.zero;
			if (axis >= 0)
				n[axis] = a.lo[axis] + a.hi[axis] >= b.lo[axis] + b.hi[axis] ? 1f : -1f;
			else
				n = Vector3.up;
			Vector3 va = a.body != null ? a.body.vel : Vector3.zero, vb = b.body != null ? b.body.vel : Vector3.zero;
			Vector3 point = (lo + hi) * 0.5f;
			messages.Add(new Message { self = a.col, other = b.col, name = name, collision = new Collision { other = b.col, relative = vb - va, points = new[] { new ContactPoint { point = point, normal = n } } } });
			messages.Add(new Message { self = b.col, other = a.col, name = name, collision = new Collision { other = a.col, relative = va - vb, points = new[] { new ContactPoint { point = point, normal = -n } } } });
			if (axis < 0 || depth <= 0f)
				return;
			moveA &= a.body != null && a.body.Free(axis);
			moveB &= b.body != null && b.body.Free(axis);
			float share = moveA && moveB ? 0.5f : 1f;
			if (moveA)
				Push(a.body, n, depth * share, entries);
			if (moveB)
				Push(b.body, -n, depth * share, entries);
		}

		static void Push(Rigidbody rb, Vector3 n, float distance, List<Entry> entries)
		{
			rb.transform.position += n * distance;
			// Only the part of the velocity heading into the contact is removed and nothing is
			// added back, so no collision here ever bounces, whereas Unity bounces bodies by their
			// materials' bounciness.
			float into = Vector3.Dot(rb.vel, n);
			if (into < 0f)
				rb.vel -= n * into;
			foreach (Entry e in entries)
				if (e.body == rb)
					e.Measure();
		}
	}
}
