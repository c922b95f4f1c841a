// Stand-in for the Unity engine (4.x): Physics, in its plainest form. After each fixed step's
// FixedUpdate it moves every rigidbody by its velocity and angular velocity, then finds which
// colliders overlap and sends OnTriggerEnter/Exit and OnCollisionEnter/Stay/Exit as the engine
// does. Raycast and OverlapSphere test the enabled colliders of active objects.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using NV = System.Numerics.Vector3;

namespace UnityEngine
{
	public static class Physics
	{

		// The engine's default spin limit of a rigidbody (Rigidbody.maxAngularVelocity), radians a second.
		internal const float MaxAngularVelocity = 7f;

		// The engine's default gravity, for bodies that use it.
		static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static readonly List<Collider> colliders = new List<Collider>();
		static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		static List<Contact> contacts = new List<Contact>();
		static readonly HashSet<PairKey> contactKeys = new HashSet<PairKey>();

		sealed class Contact
		{
			public PairKey key;
			public bool trigger;
		}

		// An unordered pair of colliders, compared by reference.
		struct PairKey : IEquatable<PairKey>
		{
			public Collider a, b;
			public PairKey(Collider a, Collider b) { this.a = a; this.b = b; }
			public bool Equals(PairKey o)
			{
				return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
			}
			public override bool Equals(object o) { return o is PairKey && Equals((PairKey)o); }
			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
		}

		internal static void Register(Collider c)
		{
			Hook();
			colliders.Add(c);
		}

		internal static void Register(Rigidbody r)
		{
			Hook();
			bodies.Add(r);
		}

		static void Hook()
		{
			EngineHost.AfterFixedUpdate -= Step;
			EngineHost.AfterFixedUpdate += Step;
			EngineHost.OnReset -= Clear;
			EngineHost.OnReset += Clear;
		}

		static void Clear()
		{
			colliders.Clear();
			bodies.Clear();
			contacts.Clear();
			contactKeys.Clear();
		}

		internal static Vector3 ClampMagnitude(Vector3 v, float max)
		{
			float len = MathF.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
			if (len <= max || len == 0f)
				return v;
			float k = max / len;
			return new Vector3(v.x * k, v.y * k, v.z * k);
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			// No layer pair is set to ignore each other: nothing calls IgnoreLayerCollision.
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			NV o = PhysicsShapes.N(origin), d = PhysicsShapes.N(direction);
			if (d.LengthSquared() <= 0f)
				return false;
			d = NV.Normalize(d);
			bool found = false;
			float best = distance;
			foreach (WorldShape s in LiveShapes(layerMask))
			{
				float t;
				NV n;
				if (PhysicsShapes.Raycast(s, o, d, best, out t, out n) && (!found || t < best))
				{
					found = true;
					best = t;
					hitInfo = new RaycastHit(s.collider, PhysicsShapes.U(o + d * t), PhysicsShapes.U(n), t);
				}
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			NV c = PhysicsShapes.N(position);
			var sphere = new WorldShape { kind = ShapeKind.Sphere, center = c, radius = radius, min = c - new NV(radius), max = c + new NV(radius) };
			var found = new List<Collider>();
			foreach (WorldShape s in LiveShapes(layerMask))
				if (PhysicsShapes.Overlap(sphere, s))
					found.Add(s.collider);
			return found.ToArray();
		}

		static bool Live(Collider c)
		{
			return c != null && c.enabled && c.gameObject.activeInHierarchy;
		}

		// The world shapes of the enabled colliders of active objects in the layers of the mask.
		static List<WorldShape> LiveShapes(int layerMask)
		{
			colliders.RemoveAll(c => c == null);
			var shapes = new List<WorldShape>();
			for (int i = 0; i < colliders.Count; i++)
			{
				Collider c = colliders[i];
				if (!Live(c) || (layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				WorldShape s = PhysicsShapes.Build(c);
				if (s != null)
					shapes.Add(s);
			}
			return shapes;
		}

		// ---- the fixed step ----

		static void Step(float dt)
		{
			Move(dt);
			FindContacts();
		}

		static void Move(float dt)
		{
			bodies.RemoveAll(b => b == null);
			foreach (Rigidbody body in bodies.ToArray())
			{
				if (body == null || body.isKinematic || !body.gameObject.activeInHierarchy)
					continue;
				Vector3 v = body.velocity;
				if (body.useGravity)
					v = v + gravity * dt;
				if (body.drag > 0f)
					v = v * Math.Max(0f, 1f - body.drag * dt);
				body.velocity = v;
				Transform t = body.transform;
				t.position = t.position + v * dt;
				Vector3 w = body.angularVelocity;
				float speed = MathF.Sqrt(w.x * w.x + w.y * w.y + w.z * w.z);
				if (speed > 0f)
					t.rotation = Quaternion.AngleAxis(speed * dt * (180f / MathF.PI), w / speed) * t.rotation;
			}
		}

		static void FindContacts()
		{
			List<WorldShape> shapes = LiveShapes(-1); // every layer
			foreach (WorldShape s in shapes)
			{
				Rigidbody body = s.collider.GetComponentInParent<Rigidbody>();
				s.body = body != null && body.gameObject.activeInHierarchy ? body : null;
			}

			var current = new List<Contact>();
			var currentKeys = new HashSet<PairKey>();
			for (int i = 0; i < shapes.Count; i++)
			{
				WorldShape a = shapes[i];
				if (a.body == null)
					continue;
				for (int j = 0; j < shapes.Count; j++)
				{
					WorldShape b = shapes[j];
					// Each pair once; colliders of one rigidbody never meet.
					if (j == i || (b.body != null && (j < i || ReferenceEquals(a.body, b.body))))
						continue;
					bool trigger = a.collider.isTrigger || b.collider.isTrigger;
					// Touching solids need a body that is not kinematic.
					if (!trigger && a.body.isKinematic && (b.body == null || b.body.isKinematic))
						continue;
					if (!PhysicsShapes.Overlap(a, b))
						continue;
					var key = new PairKey(a.collider, b.collider);
					if (currentKeys.Add(key))
						current.Add(new Contact { key = key, trigger = trigger });
				}
			}

			List<Contact> previous = contacts;
			var previousKeys = new HashSet<PairKey>(contactKeys);
			contacts = current;
			contactKeys.Clear();
			contactKeys.UnionWith(currentKeys);

			foreach (Contact c in current)
			{
				bool was = previousKeys.Contains(c.key);
				if (c.trigger)
				{
					if (!was)
						SendTrigger(c.key, "OnTriggerEnter");
				}
				else
					SendCollision(c.key, was ? "OnCollisionStay" : "OnCollisionEnter");
			}
			// A pair that came apart while both colliders still take part gets its Exit; one that
			// was disabled, deactivated or destroyed is dropped without it, as in the engine.
			foreach (Contact c in previous)
			{
				if (currentKeys.Contains(c.key) || !Live(c.key.a) || !Live(c.key.b))
					continue;
				if (c.trigger)
					SendTrigger(c.key, "OnTriggerExit");
				else
					SendCollision(c.key, "OnCollisionExit");
			}
		}

		static void SendTrigger(PairKey key, string message)
		{
			Send(key.a, message, key.b);
			Send(key.b, message, key.a);
		}

		static void SendCollision(PairKey key, string message)
		{
			Vector3 va = Velocity(key.a), vb = Velocity(key.b);
			Send(key.a, message, new Collision(key.b, va - vb));
			Send(key.b, message, new Collision(key.a, vb - va));
		}

		static Vector3 Velocity(Collider c)
		{
			if (c == null)
				return Vector3.zero;
			Rigidbody body = c.GetComponentInParent<Rigidbody>();
			return body != null ? body.velocity : Vector3.zero;
		}

		// To the collider's object, and to its rigidbody's object when that is another one.
		static void Send(Collider self, string message, object argument)
		{
			if (self == null)
				return;
			GameObject go = self.gameObject;
			Rigidbody body = self.GetComponentInParent<Rigidbody>();
			go.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
			if (body != null && !ReferenceEquals(body.gameObject, go) && body.gameObject != null)
				body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
		}
	}
}
