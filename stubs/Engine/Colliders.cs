// Stands in for Unity's (PhysX) Collider, BoxCollider, SphereCollider, Collision, ContactPoint, RaycastHit and Ray.
// Plain 2D shapes in x,y: axis-aligned boxes or circles (rotation ignored); z only matters for Physics.Raycast.
using System;

namespace UnityEngine
{
	// A collider's shape in world space: a box (c, half size h) or a circle (c, radius r), at depth z.
	internal struct Shape
	{
		public Vector3 c, h;   // x,y only (z 0)
		public float r, z;
		public bool circle;

		public bool Contains(float x, float y)
		{
			float dx = x - c.x, dy = y - c.y;
			return circle ? dx * dx + dy * dy <= r * r : Mathf.Abs(dx) <= h.x && Mathf.Abs(dy) <= h.y;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		[NonSerialized] int id;
		static int lastId;
		internal int Id { get { if (id == 0) id = ++lastId; return id; } }

		// World bounds helper: the collider's shape in world space.
		internal Shape WorldShape()
		{
			Vector3 s = transform.lossyScale, p = transform.position;
			Shape sh = new Shape();
			Vector3 c = Vector3.zero;
			if (this is BoxCollider) {
				BoxCollider b = (BoxCollider)this;
				c = b.center;
				sh.h = new Vector3(Mathf.Abs(b.size.x * s.x) / 2, Mathf.Abs(b.size.y * s.y) / 2, 0);
			} else if (this is SphereCollider) {
				SphereCollider sp = (SphereCollider)this;
				c = sp.center;
				sh.circle = true;
				sh.r = sp.radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
			}
			sh.c = new Vector3(p.x + c.x * s.x, p.y + c.y * s.y, 0);
			sh.z = p.z + c.z * s.z;
			return sh;
		}

		// The Rigidbody on this object or its nearest parent, or null.
		internal Rigidbody AttachedBody()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				Rigidbody rb = t.GetComponent<Rigidbody>();
				if (rb != null) return rb;
			}
			return null;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	// What OnCollisionEnter/Exit receive: the other collider, the contact and own velocity minus the other's.
	public class Collision
	{
		public Collider collider { get; private set; }
		public ContactPoint[] contacts { get; private set; }
		public Vector3 relativeVelocity { get; private set; }

		internal Collision(Collider other, Vector3 point, Vector3 normal, Vector3 relative)
		{
			collider = other;
			contacts = new ContactPoint[] { new ContactPoint { point = point, normal = normal } };
			relativeVelocity = relative;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}
}
