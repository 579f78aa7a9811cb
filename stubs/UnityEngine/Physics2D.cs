// Stand-in for Unity's UnityEngine.Physics2D: gravity, Raycast over the colliders' world boxes, and a plain fixed step (bodies, push-out, collision and trigger messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);
		internal static readonly List<Collider2D> colliders = new List<Collider2D>();
		internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		internal static int epoch; // bumped when a body comes or goes (attachedRigidbody caches)
		const float Skin = 0.01f; // boxes this close count as touching, so resting contacts hold
		static HashSet<(Collider2D, Collider2D, bool)> touching = new HashSet<(Collider2D, Collider2D, bool)>();
		static readonly List<Collider2D> live = new List<Collider2D>(), activeS = new List<Collider2D>(), activeB = new List<Collider2D>();
		static readonly List<(Collider2D a, Collider2D b)> found = new List<(Collider2D, Collider2D)>();
		static readonly List<(float area, Collider2D a, Collider2D b)> solid = new List<(float, Collider2D, Collider2D)>();
		static readonly Comparison<Collider2D> byX0 = (p, q) => p.x0 != q.x0 ? p.x0.CompareTo(q.x0) : p.id.CompareTo(q.id);
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>(); // the project's layer collision matrix

		public static void IgnoreLayerCollision(int layer1, int layer2) { ignored.Add((Math.Min(layer1, layer2), Math.Max(layer1, layer2))); }

		internal static void EngineReset()
		{
			colliders.Clear(); bodies.Clear(); touching.Clear(); ignored.Clear(); epoch++;
			gravity = new Vector2(0f, -9.81f);
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = -1)
		{
			var hit = new RaycastHit2D();
			Vector2 d = direction.normalized;
			float best = float.MaxValue;
			foreach (var c in colliders)
			{
				if (!c.Live || (layerMask & (1 << c.go.layer)) == 0) continue;
				c.UpdateBox();
				float tin = 0, tout = distance;
				if (!Slab(origin.x, d.x, c.x0, c.x1, ref tin, ref tout) || !Slab(origin.y, d.y, c.y0, c.y1, ref tin, ref tout) || tin >= best) continue;
				best = tin;
				hit.collider = c; hit.point = origin + d * tin;
				hit.fraction = distance > 0 ? tin / distance : 0;
			}
			return hit;
		}

		static bool Slab(float o, float d, float lo, float hi, ref float tin, ref float tout)
		{
			if (d == 0) return o >= lo && o <= hi;
			float t0 = (lo - o) / d, t1 = (hi - o) / d;
			if (t0 > t1) { var s = t0; t0 = t1; t1 = s; }
			if (t0 > tin) tin = t0;
			if (t1 < tout) tout = t1;
			return tin <= tout;
		}

		/// <summary>One fixed step, called by the frame loop after every FixedUpdate.</summary>
		internal static void Step(float dt)
		{
			foreach (var r in bodies)
			{
				r.shift = Vector2.zero;
				if (r.Dynamic)
				{
					r.velocity += (gravity * r.gravityScale + r.force / r.mass) * dt;
					var t = r.transform; var p = t.position;
					t.position = new Vector3(p.x + r.velocity.x * dt, p.y + r.velocity.y * dt, p.z);
				}
				r.force = Vector2.zero;
			}
			// Push dynamic bodies out of the solid colliders they overlap, deepest overlap first.
			Gather(); Broad(0f);
			solid.Clear();
			foreach (var (a, b) in found)
				if (!a.isTrigger && !b.isTrigger && (Dyn(a.body) || Dyn(b.body)))
				{
					float ox = Math.Min(a.x1, b.x1) - Math.Max(a.x0, b.x0), oy = Math.Min(a.y1, b.y1) - Math.Max(a.y0, b.y0);
					if (ox > 0 && oy > 0) solid.Add((ox * oy, a, b));
				}
			solid.Sort((u, v) => v.area.CompareTo(u.area));
			foreach (var (_, a, b) in solid) Resolve(a, b);
			foreach (var r in bodies)
				if (r.shift.x != 0 || r.shift.y != 0) { var t = r.transform; var p = t.position; t.position = new Vector3(p.x + r.shift.x, p.y + r.shift.y, p.z); }

			// Contacts after the push-out: Enter/Stay for touching pairs, Exit for the pairs that ended.
			Gather(); Broad(Skin);
			var now = found.ToArray();
			var old = touching;
			touching = new HashSet<(Collider2D, Collider2D, bool)>();
			foreach (var (a, b) in now)
			{
				if (!a.Live || !b.Live) continue; // a handler disabled or destroyed one of them
				bool trig = a.isTrigger || b.isTrigger;
				var key = (a, b, trig);
				string m = (trig ? "OnTrigger" : "OnCollision") + (old.Remove(key) ? "Stay2D" : "Enter2D");
				touching.Add(key);
				Send(a, b, m, trig, false); Send(b, a, m, trig, false);
			}
			foreach (var (a, b, trig) in old)
			{
				string m = trig ? "OnTriggerExit2D" : "OnCollisionExit2D";
				Send(a, b, m, trig, true); Send(b, a, m, trig, true);
			}
		}

		static bool Dyn(Rigidbody2D r) { return !(r is null) && !r.isKinematic; }

		static void Gather()
		{
			live.Clear();
			foreach (var c in colliders) if (c.Live) { c.UpdateBox(); c.body = c.attachedRigidbody; live.Add(c); }
		}

		// Sweep and prune along x: pairs within margin m where at least one collider has a body, not the same one.
		static void Broad(float m)
		{
			found.Clear(); activeS.Clear(); activeB.Clear();
			live.Sort(byX0);
			foreach (var c in live)
			{
				Prune(activeS, c.x0 - m); Prune(activeB, c.x0 - m);
				if (!(c.body is null)) foreach (var o in activeS) Test(c, o, m);
				foreach (var o in activeB) Test(c, o, m);
				(c.body is null ? activeS : activeB).Add(c);
			}
		}

		static void Prune(List<Collider2D> l, float x)
		{
			for (int i = l.Count - 1; i >= 0; i--) if (l[i].x1 < x) { l[i] = l[l.Count - 1]; l.RemoveAt(l.Count - 1); }
		}

		static void Test(Collider2D a, Collider2D b, float m)
		{
			if (ReferenceEquals(a.body, b.body) || a.y0 > b.y1 + m || b.y0 > a.y1 + m) return;
			if (ignored.Contains((Math.Min(a.go.layer, b.go.layer), Math.Max(a.go.layer, b.go.layer)))) return;
			found.Add(a.id < b.id ? (a, b) : (b, a));
		}

		static Vector2 Shift(Collider2D c) { return c.body is null ? Vector2.zero : c.body.shift; }

		// Moves the dynamic one (the lighter, or the faster, of two dynamic bodies) out along the shallowest axis.
		static void Resolve(Collider2D a, Collider2D b)
		{
			Vector2 sa = Shift(a), sb = Shift(b);
			float pxL = a.x1 + sa.x - b.x0 - sb.x, pxR = b.x1 + sb.x - a.x0 - sa.x, pyD = a.y1 + sa.y - b.y0 - sb.y, pyU = b.y1 + sb.y - a.y0 - sa.y;
			if (pxL <= 0 || pxR <= 0 || pyD <= 0 || pyU <= 0) return;
			Vector2 d = Math.Min(pxL, pxR) < Math.Min(pyD, pyU) ? new Vector2(pxL < pxR ? -pxL : pxR, 0) : new Vector2(0, pyD < pyU ? -pyD : pyU);
			Rigidbody2D ra = a.body, rb = b.body;
			bool moveA = Dyn(ra) && (!Dyn(rb) || ra.mass < rb.mass || (ra.mass == rb.mass && ra.velocity.sqrMagnitude >= rb.velocity.sqrMagnitude));
			var r = moveA ? ra : rb;
			if (!moveA) d = -d;
			r.shift += d;
			if (d.x * r.velocity.x < 0) r.velocity.x = 0;
			if (d.y * r.velocity.y < 0) r.velocity.y = 0;
		}

		// The message to self's object (and its body's object if that is another one) about other.
		static void Send(Collider2D self, Collider2D other, string m, bool trig, bool exit)
		{
			object arg = other;
			if (!trig)
			{
				float x0 = Math.Max(self.x0, other.x0), x1 = Math.Min(self.x1, other.x1), y0 = Math.Max(self.y0, other.y0), y1 = Math.Min(self.y1, other.y1);
				// The normal points from other toward self along the axis of least overlap.
				Vector2 n = x1 - x0 < y1 - y0 ? new Vector2(self.x0 + self.x1 < other.x0 + other.x1 ? -1 : 1, 0) : new Vector2(0, self.y0 + self.y1 < other.y0 + other.y1 ? -1 : 1);
				arg = new Collision2D { collider = other, contacts = exit ? new ContactPoint2D[0] : new[] { new ContactPoint2D { normal = n } } };
			}
			var g = self.go;
			g.SendMessage(m, arg);
			var bg = self.body is null ? null : self.body.go;
			if (!(bg is null) && !ReferenceEquals(bg, g)) bg.SendMessage(m, arg);
		}
	}
}
