// A plain stand-in for the Unity engine's 2D physics, not the engine itself: axis-aligned boxes, no
// rotation, gravity, blocking, contact and trigger messages, ray and circle queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1, gravityScale = 1;
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			float k = (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime) / mass;
			velocity = new Vector2(velocity.x + force.x * k, velocity.y + force.y * k);
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 size = new(1, 1);
		/// <summary>The box in the world, scaled by the size of the object's scale: left, bottom, right, top.</summary>
		internal (float x0, float y0, float x1, float y1) Box
		{
			get
			{
				var (s, c) = (transform.localScale, transform.position);
				float w = size.x * Math.Abs(s.x) / 2, h = size.y * Math.Abs(s.y) / 2;
				return (c.x - w, c.y - h, c.x + w, c.y + h);
			}
		}
	}

	public class BoxCollider2D : Collider2D { }

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public float distance;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D
	{
		const float Gravity = 9.81f, Skin = 1e-4f;
		static readonly bool[,] ignored = new bool[32, 32];
		static HashSet<(GameObject, GameObject)> contacts = new();
		static HashSet<(Collider2D, Collider2D)> overlaps = new();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) => ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;

		static List<Collider2D> Colliders(int mask = -1) =>
			Engine.Live<Collider2D>().Where(c => c.enabled && (mask >> c.gameObject.layer & 1) != 0).ToList();

		static bool Overlap((float x0, float y0, float x1, float y1) a, (float x0, float y0, float x1, float y1) b, float skin) =>
			a.x0 < b.x1 - skin && a.x1 > b.x0 + skin && a.y0 < b.y1 - skin && a.y1 > b.y0 + skin;

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
			Colliders(layerMask).Where(c =>
			{
				var b = c.Box;
				float dx = point.x - Math.Clamp(point.x, b.x0, b.x1), dy = point.y - Math.Clamp(point.y, b.y0, b.y1);
				return dx * dx + dy * dy <= radius * radius;
			}).ToArray();

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

		/// <summary>The nearest box on the ray; an origin inside or on the edge of a box hits it at distance 0.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var hit = new RaycastHit2D();
			foreach (var c in Colliders(layerMask))
			{
				var b = c.Box;
				float near = 0, far = distance;
				if (Slab(origin.x, direction.x, b.x0, b.x1, ref near, ref far) && Slab(origin.y, direction.y, b.y0, b.y1, ref near, ref far)
					&& (hit.collider == null || near < hit.distance))
					hit = new RaycastHit2D { collider = c, distance = near };
			}
			return hit;
		}

		static bool Slab(float o, float d, float lo, float hi, ref float near, ref float far)
		{
			if (d == 0) return o >= lo && o <= hi;
			float t1 = (lo - o) / d, t2 = (hi - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}

		/// <summary>One fixed step: each body falls and moves one axis at a time, stopped at the edge of a solid
		/// collider; then the collision and trigger messages.</summary>
		internal static void Step(float dt)
		{
			var solids = Colliders().Where(c => !c.isTrigger).ToList();
			var touching = new HashSet<(GameObject, GameObject)>();
			foreach (var body in Engine.Live<Rigidbody2D>())
			{
				body.velocity.y -= Gravity * body.gravityScale * dt;
				var me = body.GetComponent<Collider2D>();
				for (int axis = 0; axis < 2; axis++)
				{
					float v = axis == 0 ? body.velocity.x : body.velocity.y;
					Move(body.transform, axis, v * dt);
					if (v == 0 || !solids.Contains(me)) continue;
					foreach (var other in solids.Where(o => o.gameObject != body.gameObject && !ignored[me.gameObject.layer, o.gameObject.layer]))
					{
						var (a, b) = (me.Box, other.Box);
						if (!Overlap(a, b, Skin)) continue;
						Move(body.transform, axis, axis == 0 ? (v > 0 ? b.x0 - a.x1 : b.x1 - a.x0) : (v > 0 ? b.y0 - a.y1 : b.y1 - a.y0));
						if (axis == 0) body.velocity.x = 0; else body.velocity.y = 0;
						touching.Add((body.gameObject, other.gameObject));
					}
				}
			}
			foreach (var (a, b) in touching.Except(contacts))
			{
				// Only entry is reported here; Unity also sends OnCollisionStay2D and
				// OnCollisionExit2D.
				a.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b });
				b.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a });
			}
			contacts = touching;

			var all = Colliders();
			var now = new HashSet<(Collider2D, Collider2D)>();
			// Trigger pairs are found without checking IgnoreLayerCollision, whereas in Unity
			// ignored layers also get no trigger messages between them.
			foreach (var t in all.Where(c => c.isTrigger))
				foreach (var o in all.Where(o => o.gameObject != t.gameObject && Overlap(t.Box, o.Box, 0)))
					if (t.GetComponent<Rigidbody2D>() != null || o.GetComponent<Rigidbody2D>() != null) now.Add((t, o));
			foreach (var (t, o) in now)
			{
				var message = overlaps.Contains((t, o)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
				t.gameObject.SendMessage(message, o);
				o.gameObject.SendMessage(message, t);
			}
			foreach (var (t, o) in overlaps.Except(now))
			{
				if (t) t.gameObject.SendMessage("OnTriggerExit2D", o);
				if (o) o.gameObject.SendMessage("OnTriggerExit2D", t);
			}
			overlaps = now;
		}

		static void Move(Transform t, int axis, float d)
		{
			var p = t.position;
			if (axis == 0) p.x += d; else p.y += d;
			t.position = p;
		}
	}
}
