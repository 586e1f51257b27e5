// Stands in for Unity's physics engine (PhysX): Physics, Rigidbody, RigidbodyConstraints. Plain, not a physics engine:
// each fixed step moves the bodies (gravity, forces, constraints), then overlapping pairs with a body on one side get
// trigger or collision messages; a solid overlap pushes the body out and reflects its velocity along the normal.
// Shapes live in Colliders.cs (2D boxes and circles in x,y).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		const float Step = 0.02f, MaxAngularVelocity = 7, AngularDrag = 0.05f;

		public float mass = 1;
		[NonSerialized] public Vector3 velocity;
		[NonSerialized] public Vector3 angularVelocity;   // radians per second
		public RigidbodyConstraints constraints;

		// A force over one fixed step: dv = F / m * 0.02.
		public void AddForce(Vector3 force) { velocity += force * (Step / Mass); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }

		public void AddTorque(Vector3 torque)
		{
			float r = 1;
			Collider c = GetComponent<Collider>();
			if (c != null) { Shape s = c.WorldShape(); r = Mathf.Max(1, s.circle ? s.r : Mathf.Max(s.h.x, s.h.y)); }
			angularVelocity += torque * (Step / (0.4f * Mass * r * r));
		}
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
		public void AddRelativeTorque(Vector3 torque) { AddTorque(transform.rotation * torque); }

		float Mass { get { return mass > 0 ? mass : 1; } }
		bool Frozen(RigidbodyConstraints c) { return (constraints & c) != 0; }
		internal bool Movable { get { return (constraints & RigidbodyConstraints.FreezePosition) != RigidbodyConstraints.FreezePosition; } }

		Vector3 Mask(Vector3 v)
		{
			return new Vector3(Frozen(RigidbodyConstraints.FreezePositionX) ? 0 : v.x,
				Frozen(RigidbodyConstraints.FreezePositionY) ? 0 : v.y, Frozen(RigidbodyConstraints.FreezePositionZ) ? 0 : v.z);
		}

		internal void Integrate(float dt)
		{
			velocity = Mask(velocity + Physics.gravity * dt);
			if (velocity != Vector3.zero) transform.position += velocity * dt;
			if (Frozen(RigidbodyConstraints.FreezeRotationZ)) { angularVelocity = Vector3.zero; return; }
			float w = Mathf.Clamp(angularVelocity.z, -MaxAngularVelocity, MaxAngularVelocity) * (1 - AngularDrag * dt);
			angularVelocity = new Vector3(0, 0, w);
			if (w != 0) transform.Rotate(0, 0, w * dt * Mathf.Rad2Deg);
		}

		internal void Push(Vector3 d) { transform.position += Mask(d); }

		internal void Bounce(Vector3 n)
		{
			float d = Vector3.Dot(velocity, n);
			if (d < 0) velocity -= n * (2 * d);
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		const float Skin = 1;   // a touching pair stays touching until this far apart (one pixel)

		class Pair
		{
			public Collider a, b;        // a has a body; with two bodies, a has the smaller id
			public bool trigger;
			public Vector3 point, normal; // normal from b toward a
			public Vector3 rel;           // a's velocity minus b's, before the bounce
		}

		static Dictionary<long, Pair> touching = new Dictionary<long, Pair>();

		// Nearest enabled collider (triggers too) whose x,y area holds the ray's x,y and whose z lies in
		// [origin.z, origin.z + distance].
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (Collider c in Colliders()) {
				Shape s = c.WorldShape();
				float d = s.z - ray.origin.z;
				if (d < 0 || d > distance || d >= best || !s.Contains(ray.origin.x, ray.origin.y)) continue;
				best = d;
				hitInfo.collider = c;
			}
			return hitInfo.collider != null;
		}

		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in (Collider[])Object.FindObjectsOfType(typeof(Collider)))
				if (c != null && c.enabled) list.Add(c);
			return list;
		}

		// One fixed step, called by the frame loop after FixedUpdate.
		internal static void Simulate(float dt)
		{
			foreach (Rigidbody rb in (Rigidbody[])Object.FindObjectsOfType(typeof(Rigidbody)))
				if (rb != null) rb.Integrate(dt);

			List<Collider> cols = Colliders();
			Rigidbody[] bodies = new Rigidbody[cols.Count];
			for (int i = 0; i < cols.Count; i++) bodies[i] = cols[i].AttachedBody();

			Dictionary<long, Pair> now = new Dictionary<long, Pair>();
			List<Pair> entered = new List<Pair>();
			for (int i = 0; i < cols.Count; i++) {
				Collider a = cols[i];
				Rigidbody ra = bodies[i];
				if (ra == null) continue;
				for (int j = 0; j < cols.Count; j++) {
					Collider b = cols[j];
					Rigidbody rb = bodies[j];
					if (j == i || rb == ra || (rb != null && b.Id < a.Id)) continue;
					long key = Math.Min(a.Id, b.Id) * (1L << 32) + Math.Max(a.Id, b.Id);
					bool was = touching.ContainsKey(key);
					Vector3 n, p;
					float depth = Contact(a.WorldShape(), b.WorldShape(), out n, out p);
					if (depth <= 0 && !(was && depth > -Skin)) continue;
					Pair pair = new Pair { a = a, b = b, trigger = a.isTrigger || b.isTrigger,
						point = new Vector3(p.x, p.y, a.transform.position.z), normal = n,
						rel = (ra.velocity - (rb != null ? rb.velocity : Vector3.zero)) };
					now[key] = pair;
					if (!was) entered.Add(pair);
					if (!pair.trigger && depth > 0) Resolve(ra, rb, pair.normal, depth);
				}
			}

			Dictionary<long, Pair> before = touching;
			touching = now;
			foreach (Pair pair in entered) Send(pair, "Enter");
			HashSet<Collider> present = new HashSet<Collider>(cols);
			foreach (KeyValuePair<long, Pair> kv in before)
				if (!now.ContainsKey(kv.Key) && present.Contains(kv.Value.a) && present.Contains(kv.Value.b)) Send(kv.Value, "Exit");
		}

		// Push the movable bodies apart along the normal (half each when both move) and reflect them.
		static void Resolve(Rigidbody ra, Rigidbody rb, Vector3 n, float depth)
		{
			bool ma = ra.Movable, mb = rb != null && rb.Movable;
			float share = ma && mb ? 0.5f : 1;
			if (ma) { ra.Push(n * (depth * share)); ra.Bounce(n); }
			if (mb) { rb.Push(n * (-depth * share)); rb.Bounce(Vector3.zero - n); }
		}

		static Vector3 Velocity(Collider c)
		{
			Rigidbody rb = c.AttachedBody();
			return rb != null ? rb.velocity : Vector3.zero;
		}

		static void Send(Pair pair, string kind)
		{
			if (pair.a == null || pair.b == null) return;
			if (pair.trigger) {
				Message(pair.a, "OnTrigger" + kind, pair.b);
				if (pair.a != null && pair.b != null) Message(pair.b, "OnTrigger" + kind, pair.a);
				return;
			}
			Vector3 rel = kind == "Enter" ? pair.rel : Velocity(pair.a) - Velocity(pair.b);
			Message(pair.a, "OnCollision" + kind, new Collision(pair.b, pair.point, pair.normal, rel));
			if (pair.a != null && pair.b != null) Message(pair.b, "OnCollision" + kind, new Collision(pair.a, pair.point, Vector3.zero - pair.normal, Vector3.zero - rel));
		}

		// To the collider's object, and to its body's object when that is another one.
		static void Message(Collider c, string name, object arg)
		{
			Rigidbody rb = c.AttachedBody();
			GameObject go = c.gameObject;
			go.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
			if (rb != null && rb.gameObject != go) rb.gameObject.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
		}

		// Penetration depth of a into b (negative: the gap between them), the normal n from b toward a, and a contact point.
		static float Contact(Shape a, Shape b, out Vector3 n, out Vector3 p)
		{
			if (a.circle && b.circle) {
				Vector3 d = a.c - b.c;
				float dist = d.magnitude;
				n = dist > 0.0001f ? d / dist : new Vector3(0, 1, 0);
				p = b.c + n * b.r;
				return a.r + b.r - dist;
			}
			if (a.circle || b.circle) {
				float depth = a.circle ? BoxCircle(b, a, out n, out p) : BoxCircle(a, b, out n, out p);
				if (!a.circle) n = -n;
				return depth;
			}
			float dx = a.c.x - b.c.x, dy = a.c.y - b.c.y;
			float px = a.h.x + b.h.x - Mathf.Abs(dx), py = a.h.y + b.h.y - Mathf.Abs(dy);
			n = px < py ? new Vector3(dx < 0 ? -1 : 1, 0, 0) : new Vector3(0, dy < 0 ? -1 : 1, 0);
			p = new Vector3((Mathf.Max(a.c.x - a.h.x, b.c.x - b.h.x) + Mathf.Min(a.c.x + a.h.x, b.c.x + b.h.x)) / 2,
				(Mathf.Max(a.c.y - a.h.y, b.c.y - b.h.y) + Mathf.Min(a.c.y + a.h.y, b.c.y + b.h.y)) / 2, 0);
			return Mathf.Min(px, py);
		}

		// Box against circle: depth, normal from the box toward the circle, the box's point nearest the circle.
		static float BoxCircle(Shape box, Shape circle, out Vector3 n, out Vector3 p)
		{
			Vector3 d = circle.c - box.c;
			Vector3 near = new Vector3(Mathf.Clamp(d.x, -box.h.x, box.h.x), Mathf.Clamp(d.y, -box.h.y, box.h.y), 0);
			p = box.c + near;
			Vector3 outside = d - near;
			float dist = outside.magnitude;
			if (dist > 0.0001f) {
				n = outside / dist;
				return circle.r - dist;
			}
			float px = box.h.x - Mathf.Abs(d.x), py = box.h.y - Mathf.Abs(d.y);   // centre inside the box
			n = px < py ? new Vector3(d.x < 0 ? -1 : 1, 0, 0) : new Vector3(0, d.y < 0 ? -1 : 1, 0);
			return circle.r + Mathf.Min(px, py);
		}
	}
}
