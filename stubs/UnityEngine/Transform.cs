// Stands in for the Unity engine (UnityEngine.Transform): parent/child hierarchy, position, Euler rotation, scale.
// Rotation is kept as local Euler angles in degrees, applied like Unity: Z, then X, then Y.
// World scale is the product of the local scales (no skew from rotated non-uniform parents).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos = Vector3.zero, localEuler = Vector3.zero, localScl = Vector3.one;
		Rot localRot = Rot.Identity;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Vector3 localEulerAngles
		{
			get { return localEuler; }
			set { localEuler = Rot.Normalize(value); localRot = Rot.FromEuler(localEuler); }
		}
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		internal void CopyLocal(Transform s) { localPos = s.localPos; localEuler = s.localEuler; localRot = s.localRot; localScl = s.localScl; }
		internal Rot WorldRot
		{
			get
			{
				Rot r = localRot;
				for (Transform p = parentT; !(p is null); p = p.parentT) r = p.localRot * r;
				return r;
			}
		}
		internal void SetWorldRot(Rot r)
		{
			localRot = parentT is null ? r : parentT.WorldRot.Transposed() * r;
			localEuler = localRot.ToEuler();
		}

		internal Vector3 lossyScale
		{
			get { return parentT is null ? localScl : Vector3.Mul(parentT.lossyScale, localScl); }
		}

		// local point of this transform -> world (the chain of scale, rotation, translation up to the root)
		internal Vector3 TransformPoint(Vector3 v)
		{
			for (Transform t = this; !(t is null); t = t.parentT) v = t.localPos + t.localRot * Vector3.Mul(t.localScl, v);
			return v;
		}

		internal Vector3 InverseTransformPoint(Vector3 v) { return Inverse(v, true); }
		internal Vector3 InverseTransformVector(Vector3 v) { return Inverse(v, false); }

		Vector3 Inverse(Vector3 v, bool point)
		{
			List<Transform> chain = new List<Transform>();
			for (Transform t = this; !(t is null); t = t.parentT) chain.Add(t);
			for (int i = chain.Count - 1; i >= 0; i--)
			{
				Transform t = chain[i];
				v = Vector3.Div(t.localRot.Transposed() * (point ? v - t.localPos : v), t.localScl);
			}
			return v;
		}

		public Vector3 position
		{
			get { return parentT is null ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = parentT is null ? value : parentT.InverseTransformPoint(value); }
		}

		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value, true); }
		}

		internal void SetParent(Transform p, bool keepWorld)
		{
			if (ReferenceEquals(p, parentT)) return;
			for (Transform t = p; t != null; t = t.parentT) if (ReferenceEquals(t, this)) return;
			bool was = go.activeInHierarchy;
			Vector3 pos = position, scl = lossyScale;
			Rot rot = WorldRot;
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
			if (keepWorld)
			{
				position = pos;
				SetWorldRot(rot);
				localScl = p == null ? scl : Vector3.Div(scl, p.lossyScale);
			}
			if (was != go.activeInHierarchy) Engine.ActiveChanged(go, was);
		}

		public Vector3 forward { get { return WorldRot * new Vector3(0, 0, 1); } }
		public Vector3 right { get { return WorldRot * new Vector3(1, 0, 0); } }
		internal Vector3 up { get { return WorldRot * new Vector3(0, 1, 0); } }

		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		/// <summary>
		/// An index outside 0..childCount-1 throws the list's ArgumentOutOfRangeException in this
		/// stub, where Unity throws a UnityException saying the child is out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }

		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				Rot r = WorldRot.Transposed();
				Vector3 s = lossyScale, p = position;
				Matrix4x4 m = new Matrix4x4();
				float[] inv = { s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z };
				float[,] a = new float[3, 4];
				for (int i = 0; i < 3; i++)
				{
					for (int j = 0; j < 3; j++) a[i, j] = r[i, j] * inv[i];
					a[i, 3] = -(a[i, 0] * p.x + a[i, 1] * p.y + a[i, 2] * p.z);
				}
				m.m00 = a[0, 0]; m.m01 = a[0, 1]; m.m02 = a[0, 2]; m.m03 = a[0, 3];
				m.m10 = a[1, 0]; m.m11 = a[1, 1]; m.m12 = a[1, 2]; m.m13 = a[1, 3];
				m.m20 = a[2, 0]; m.m21 = a[2, 1]; m.m22 = a[2, 2]; m.m23 = a[2, 3];
				m.m33 = 1;
				return m;
			}
		}

		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude < 1e-12f) return;
			float yaw = (float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg;
			float pitch = (float)Math.Atan2(-d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg;
			SetWorldRot(Rot.FromEuler(new Vector3(pitch, yaw, 0)));
		}

		// Rotates about an axis given in local space (Space.Self).
		public void Rotate(Vector3 axis, float angle)
		{
			localRot = localRot * Rot.AxisAngle(axis, angle);
			localEuler = localRot.ToEuler();
		}
	}

	// 3x3 rotation matrix used inside the stand-in (rows r0, r1, r2).
	internal struct Rot
	{
		float a, b, c, d, e, f, g, h, i;
		public static readonly Rot Identity = FromRows(1, 0, 0, 0, 1, 0, 0, 0, 1);

		public float this[int r, int col]
		{
			get
			{
				switch (r * 3 + col)
				{
					case 0: return a; case 1: return b; case 2: return c;
					case 3: return d; case 4: return e; case 5: return f;
					case 6: return g; case 7: return h; default: return i;
				}
			}
		}

		public static Rot FromRows(float a, float b, float c, float d, float e, float f, float g, float h, float i)
		{
			return new Rot { a = a, b = b, c = c, d = d, e = e, f = f, g = g, h = h, i = i };
		}

		public static Rot FromEuler(Vector3 eu)
		{
			double x = eu.x * Math.PI / 180, y = eu.y * Math.PI / 180, z = eu.z * Math.PI / 180;
			float cx = (float)Math.Cos(x), sx = (float)Math.Sin(x), cy = (float)Math.Cos(y), sy = (float)Math.Sin(y);
			float cz = (float)Math.Cos(z), sz = (float)Math.Sin(z);
			Rot ry = FromRows(cy, 0, sy, 0, 1, 0, -sy, 0, cy);
			Rot rx = FromRows(1, 0, 0, 0, cx, -sx, 0, sx, cx);
			Rot rz = FromRows(cz, -sz, 0, sz, cz, 0, 0, 0, 1);
			return ry * rx * rz;
		}

		public static Rot AxisAngle(Vector3 axis, float angle)
		{
			Vector3 k = axis.normalized;
			double an = angle * Math.PI / 180;
			float c = (float)Math.Cos(an), s = (float)Math.Sin(an), t = 1 - c;
			return FromRows(
				c + t * k.x * k.x, t * k.x * k.y - s * k.z, t * k.x * k.z + s * k.y,
				t * k.x * k.y + s * k.z, c + t * k.y * k.y, t * k.y * k.z - s * k.x,
				t * k.x * k.z - s * k.y, t * k.y * k.z + s * k.x, c + t * k.z * k.z);
		}

		// Euler angles (degrees, 0..360) of R = Ry * Rx * Rz.
		public Vector3 ToEuler()
		{
			double sx = -f;
			if (sx > 1) sx = 1; if (sx < -1) sx = -1;
			double x = Math.Asin(sx), y, z;
			if (Math.Abs(sx) < 0.99999)
			{
				y = Math.Atan2(c, i);
				z = Math.Atan2(d, e);
			}
			else
			{
				y = Math.Atan2(-g, a);
				z = 0;
			}
			const double k = 180 / Math.PI;
			return Normalize(new Vector3((float)(x * k), (float)(y * k), (float)(z * k)));
		}

		public static Vector3 Normalize(Vector3 v) { return new Vector3(Wrap(v.x), Wrap(v.y), Wrap(v.z)); }
		static float Wrap(float an)
		{
			an %= 360f;
			if (an < 0) an += 360f;
			return an >= 360f ? 0 : an;
		}

		public Rot Transposed() { return FromRows(a, d, g, b, e, h, c, f, i); }

		public static Rot operator *(Rot p, Rot q)
		{
			return FromRows(
				p.a * q.a + p.b * q.d + p.c * q.g, p.a * q.b + p.b * q.e + p.c * q.h, p.a * q.c + p.b * q.f + p.c * q.i,
				p.d * q.a + p.e * q.d + p.f * q.g, p.d * q.b + p.e * q.e + p.f * q.h, p.d * q.c + p.e * q.f + p.f * q.i,
				p.g * q.a + p.h * q.d + p.i * q.g, p.g * q.b + p.h * q.e + p.i * q.h, p.g * q.c + p.h * q.f + p.i * q.i);
		}

		public static Vector3 operator *(Rot p, Vector3 v)
		{
			return new Vector3(p.a * v.x + p.b * v.y + p.c * v.z, p.d * v.x + p.e * v.y + p.f * v.z, p.g * v.x + p.h * v.y + p.i * v.z);
		}
	}
}
