// Stand-in for the Unity engine (not rebuilt): plain 2D physics (bodies integrated each fixed step, trigger overlaps, raycasts).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity, mass = 1f;
		public bool simulated = true;
		public float rotation { get => transform.eulerAngles.z; set { Vector3 e = transform.eulerAngles; e.z = value; transform.eulerAngles = e; } }
		public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
		public void AddForce(Vector2 force) => velocity += force / mass * Time.fixedDeltaTime;
		public void AddForce(Vector2 force, ForceMode2D mode) => velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
		public void AddForceAtPosition(Vector2 force, Vector2 point, ForceMode2D mode)
		{
			AddForce(force, mode);
			Vector2 r = point - position;
			float torque = r.x * force.y - r.y * force.x;
			// Torque is divided by mass here, while Unity divides it by the body's rotational
			// inertia.
			angularVelocity += (mode == ForceMode2D.Impulse ? torque : torque * Time.fixedDeltaTime) / mass * Mathf.Rad2Deg;
		}
	}

	public abstract class Collider2D : Behaviour
	{
		public Vector2 offset;
		public bool isTrigger;
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
		internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;
		internal Vector2 Center => transform.TransformPoint(offset);
		/// <summary>World outline (convex polygon); null for a circle.</summary>
		internal abstract Vector2[] Outline();
		internal virtual float WorldRadius => 0;
		internal Vector2[] ToWorld(IEnumerable<Vector2> local) => local.Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray();
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Vector2[] Outline() => null;
		internal override float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2[] Outline()
		{
			float x = size.x / 2, y = size.y / 2;
			return ToWorld(new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) });
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		Vector2[] pts = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
		// a copy each way, as Unity's property gives
		public Vector2[] points { get => (Vector2[])pts.Clone(); set => pts = (Vector2[])value.Clone(); }
		internal override Vector2[] Outline() => ToWorld(pts);
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public int value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		public static implicit operator int(LayerMask m) => m.value;
		/// <summary>Layers by name, as the project's tag manager would list them; a new name gets the next free layer.</summary>
		public static int NameToLayer(string name)
		{
			// Unity returns -1 for a name that has no layer set up, rather than adding it.
			if (string.IsNullOrEmpty(name)) return -1;
			int i = names.IndexOf(name);
			if (i < 0) { names.Add(name); i = names.Count - 1; }
			return i;
		}
	}

	public struct ContactFilter2D
	{
		public bool useLayerMask, useTriggers;
		public LayerMask layerMask;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point, normal;
		public float distance;
		public Transform transform => collider?.transform;
		public static implicit operator bool(RaycastHit2D h) => h.collider != null;
	}

	public static class Physics2D
	{
		internal static readonly List<Collider2D> colliders = new List<Collider2D>();
		internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		internal static void Step(float dt)
		{
			bodies.RemoveAll(b => b.destroyed);
			foreach (Rigidbody2D rb in bodies.Where(r => r.simulated && r.gameObject.activeInHierarchy).ToArray())
			{
				// Only velocity is integrated, so no gravity pulls bodies and solid colliders
				// never push each other apart, unlike Unity, where a dynamic body falls by
				// Physics2D.gravity times its gravity scale.
				rb.transform.position += (Vector3)(rb.velocity * dt);
				if (rb.angularVelocity != 0) rb.rotation += rb.angularVelocity * dt;
			}
			Collider2D[] live = colliders.Where(c => c.Live).ToArray();
			Rigidbody2D[] body = live.Select(c => c.attachedRigidbody).ToArray();
			Vector2[][] outline = live.Select(c => c.Outline()).ToArray();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < live.Length; i++)
				for (int j = i + 1; j < live.Length; j++)
				{
					Rigidbody2D ra = body[i], rb = body[j];
					if (ra == null && rb == null || ReferenceEquals(ra, rb)) continue;
					if ((ra != null && !ra.simulated) || (rb != null && !rb.simulated)) continue;
					if (Overlap(live[i], outline[i], live[j], outline[j])) now.Add((live[i], live[j]));
				}
			// Every overlapping pair gets trigger messages even when neither collider has
			// isTrigger set, while Unity sends the trigger messages only when at least one
			// collider is a trigger and sends OnCollisionEnter2D and its kin otherwise.
			foreach (var p in now) Send(p, touching.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (var p in touching) if (!now.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed) Send(p, "OnTriggerExit2D");
			touching = now;
		}

		static void Send((Collider2D, Collider2D) p, string msg)
		{
			Deliver(p.Item1, p.Item2, msg);
			Deliver(p.Item2, p.Item1, msg);
		}

		static void Deliver(Collider2D self, Collider2D other, string msg)
		{
			if (self.destroyed || other.destroyed) return;
			GameObject go = self.gameObject;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.isActiveAndEnabled) Engine.Call(mb, msg, other);
			Rigidbody2D rb = self.attachedRigidbody;
			if (rb != null && !ReferenceEquals(rb.gameObject, go))
				foreach (Component c in rb.gameObject.components.ToArray())
					if (c is MonoBehaviour mb && mb.isActiveAndEnabled) Engine.Call(mb, msg, other);
		}

		internal static bool Overlap(Collider2D a, Vector2[] pa, Collider2D b, Vector2[] pb)
		{
			if (pa == null && pb == null) return Vector2.Distance(a.Center, b.Center) <= a.WorldRadius + b.WorldRadius;
			if (pa == null) return CirclePoly(a.Center, a.WorldRadius, pb);
			if (pb == null) return CirclePoly(b.Center, b.WorldRadius, pa);
			return !Separated(pa, pb) && !Separated(pb, pa);
		}

		static bool Separated(Vector2[] p, Vector2[] q)
		{
			for (int i = 0; i < p.Length; i++)
			{
				Vector2 e = p[(i + 1) % p.Length] - p[i], n = new Vector2(-e.y, e.x);
				float pmin = float.MaxValue, pmax = float.MinValue, qmin = float.MaxValue, qmax = float.MinValue;
				foreach (Vector2 v in p) { float d = Vector2.Dot(v, n); pmin = Math.Min(pmin, d); pmax = Math.Max(pmax, d); }
				foreach (Vector2 v in q) { float d = Vector2.Dot(v, n); qmin = Math.Min(qmin, d); qmax = Math.Max(qmax, d); }
				if (pmax < qmin || qmax < pmin) return true;
			}
			return false;
		}

		static bool CirclePoly(Vector2 c, float r, Vector2[] poly)
		{
			if (Inside(c, poly)) return true;
			for (int i = 0; i < poly.Length; i++)
				if (Vector2.Distance(c, Closest(poly[i], poly[(i + 1) % poly.Length], c)) <= r) return true;
			return false;
		}

		static bool Inside(Vector2 p, Vector2[] poly)
		{
			bool inside = false;
			for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
				if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x) inside = !inside;
			return inside;
		}

		static Vector2 Closest(Vector2 a, Vector2 b, Vector2 p)
		{
			Vector2 ab = b - a; float l = Vector2.Dot(ab, ab);
			return l == 0 ? a : a + ab * Mathf.Clamp01(Vector2.Dot(p - a, ab) / l);
		}

		static float RayHit(Collider2D c, Vector2 o, Vector2 d, out Vector2 normal)
		{
			normal = -d;
			Vector2[] poly = c.Outline();
			if (poly == null)
			{
				Vector2 m = o - c.Center; float r = c.WorldRadius, b = Vector2.Dot(m, d), cc = Vector2.Dot(m, m) - r * r;
				if (cc <= 0) return 0;
				float disc = b * b - cc;
				if (b > 0 || disc < 0) return -1;
				float t = -b - (float)Math.Sqrt(disc);
				normal = (o + d * t - c.Center).normalized;
				return t;
			}
			if (Inside(o, poly)) return 0;
			float best = -1;
			for (int i = 0; i < poly.Length; i++)
			{
				Vector2 p = poly[i], e = poly[(i + 1) % poly.Length] - p;
				float den = d.x * e.y - d.y * e.x;
				if (Math.Abs(den) < 1e-9f) continue;
				Vector2 w = p - o;
				float t = (w.x * e.y - w.y * e.x) / den, u = (w.x * d.y - w.y * d.x) / den;
				if (t >= 0 && u >= 0 && u <= 1 && (best < 0 || t < best)) { best = t; normal = new Vector2(e.y, -e.x).normalized; }
			}
			return best;
		}

		static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int mask, bool triggers)
		{
			Vector2 d = direction.normalized;
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in colliders.Where(c => c.Live).ToArray())
			{
				if ((mask & (1 << c.gameObject.layer)) == 0 || (!triggers && c.isTrigger)) continue;
				float t = RayHit(c, origin, d, out Vector2 n);
				if (t >= 0 && t <= distance) hits.Add(new RaycastHit2D { collider = c, distance = t, point = origin + d * t, normal = n });
			}
			return hits.OrderBy(h => h.distance).ToList();
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
			Cast(origin, direction, distance, layerMask, true).FirstOrDefault();

		public static int Raycast(Vector2 origin, Vector2 direction, ContactFilter2D filter, RaycastHit2D[] results, float distance)
		{
			List<RaycastHit2D> hits = Cast(origin, direction, distance, filter.useLayerMask ? filter.layerMask.value : ~0, filter.useTriggers);
			int n = Math.Min(hits.Count, results.Length);
			for (int i = 0; i < n; i++) results[i] = hits[i];
			return n;
		}
	}
}
