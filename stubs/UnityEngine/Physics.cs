// Stands in for the Unity engine's physics: colliders, Rigidbody, Physics.Raycast, Collision.
// Shapes: SphereCollider = sphere (radius times the largest world scale axis); BoxCollider = box of `size`
// around `center`, scaled and turned with its transform; MeshCollider = the same box with size (1, 0, 1),
// i.e. a flat unit square in the local XZ plane, so a ground is scaled to its extent by its transform
// (builders may set MeshCollider.size). Raycasts hit the exact turned box; collision overlap tests use
// the box's world-aligned bounds for box/box and the exact box for sphere/box.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16,
		FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	/// <summary>
	/// Carries only constraints: unlike Unity's Rigidbody it has no mass, velocity, gravity or
	/// forces, so nothing in this stub moves a body.
	/// </summary>
	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		/// <summary>
		/// Gives only collider, point and distance; Unity's RaycastHit also reports the surface
		/// normal and more, which this stub lacks.
		/// </summary>
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
	}

	public class Collision
	{
		internal Collider other;
		internal ContactPoint[] points;
		public GameObject gameObject { get { return other.gameObject; } }
		public Transform transform { get { return other.transform; } }
		public Collider collider { get { return other; } }
		public ContactPoint[] contacts { get { return points; } }
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;

		internal bool Live { get { return enabled && !destroyed && go.activeInHierarchy; } }

		internal Rigidbody AttachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentT)
				{
					Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float t;
			if (!Live || !RayHit(ray, out t) || t > maxDistance) return false;
			hitInfo = new RaycastHit { collider = this, point = ray.origin + ray.direction * t, distance = t };
			return true;
		}

		internal abstract bool RayHit(Ray ray, out float t);
		internal abstract Vector3 ClosestPoint(Vector3 p);
		internal abstract Vector3 Center { get; }
		internal abstract void WorldBounds(out Vector3 min, out Vector3 max);

		internal static bool Overlap(Collider a, Collider b)
		{
			SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
			if (sa != null && sb != null)
				return (sa.Center - sb.Center).magnitude < sa.WorldRadius + sb.WorldRadius;
			if (sa != null) return (b.ClosestPoint(sa.Center) - sa.Center).magnitude < sa.WorldRadius;
			if (sb != null) return (a.ClosestPoint(sb.Center) - sb.Center).magnitude < sb.WorldRadius;
			Vector3 amin, amax, bmin, bmax;
			a.WorldBounds(out amin, out amax);
			b.WorldBounds(out bmin, out bmax);
			return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;

		internal float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}
		internal override Vector3 Center { get { return transform.TransformPoint(center); } }

		internal override bool RayHit(Ray ray, out float t)
		{
			Vector3 oc = ray.origin - Center;
			float r = WorldRadius, b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - r * r;
			float disc = b * b - c;
			t = 0;
			if (c <= 0 || disc < 0) return false; // starts inside, or misses
			t = -b - (float)Math.Sqrt(disc);
			return t >= 0;
		}

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 d = p - Center;
			return d.magnitude <= WorldRadius ? p : Center + d.normalized * WorldRadius;
		}

		internal override void WorldBounds(out Vector3 min, out Vector3 max)
		{
			Vector3 r = Vector3.one * WorldRadius;
			min = Center - r; max = Center + r;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;

		internal override Vector3 Center { get { return transform.TransformPoint(center); } }

		internal override bool RayHit(Ray ray, out float t)
		{
			Transform tr = transform;
			Vector3 o = tr.InverseTransformPoint(ray.origin);
			Vector3 d = tr.InverseTransformVector(ray.direction);
			Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			t = 0;
			for (int i = 0; i < 3; i++)
			{
				float oi = Axis(o, i), di = Axis(d, i), lo = Axis(min, i), hi = Axis(max, i);
				if (Math.Abs(di) < 1e-9f)
				{
					if (oi < lo || oi > hi) return false;
					continue;
				}
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tmin = Math.Max(tmin, t1);
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (tmin < 0) return false; // starts inside
			t = tmin;
			return true;
		}

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 l = transform.InverseTransformPoint(p);
			Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
			l = new Vector3(Math.Clamp(l.x, min.x, max.x), Math.Clamp(l.y, min.y, max.y), Math.Clamp(l.z, min.z, max.z));
			return transform.TransformPoint(l);
		}

		internal override void WorldBounds(out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 c = center + Vector3.Mul(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
				Vector3 w = transform.TransformPoint(c);
				min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
				max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
			}
		}

		static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
	}

	// Holds no mesh: a flat box, see the note at the top of this file.
	public class MeshCollider : BoxCollider
	{
		public MeshCollider() { size = new Vector3(1, 0, 1); }
	}

	public static class Physics
	{
		/// <summary>
		/// Unlike Unity's Physics.Raycast, this overload has no layer mask and no trigger setting,
		/// so colliders on any layer count; of all the live hits, the nearest is returned.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			bool any = false;
			foreach (Collider c in Engine.Colliders())
			{
				RaycastHit h;
				if (c.Raycast(ray, out h, maxDistance) && (!any || h.distance < hitInfo.distance)) { hitInfo = h; any = true; }
			}
			return any;
		}
	}
}
