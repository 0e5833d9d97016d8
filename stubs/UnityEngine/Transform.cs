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

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Vector3 localEulerAngles { get { return localEuler; } set { localEuler = Rot.Normalize(value); } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		internal Rot LocalRot { get { return Rot.FromEuler(localEuler); } }
		internal Rot WorldRot { get { return parentT == null ? LocalRot : parentT.WorldRot * LocalRot; } }
		internal void SetWorldRot(Rot r) { localEuler = (parentT == null ? r : parentT.WorldRot.Transposed() * r).ToEuler(); }

		internal Vector3 lossyScale
		{
			get { return parentT == null ? localScl : Vector3.Mul(parentT.lossyScale, localScl); }
		}

		internal Vector3 TransformPoint(Vector3 p) { return position + WorldRot * Vector3.Mul(lossyScale, p); }
		internal Vector3 InverseTransformPoint(Vector3 p) { return Vector3.Div(WorldRot.Transposed() * (p - position), lossyScale); }

		public Vector3 position
		{
			get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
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
			localEuler = (LocalRot * Rot.AxisAngle(axis, angle)).ToEuler();
		}
	}

	// 3x3 rotation matrix used inside the stand-in.
	internal struct Rot
	{
		float[] m;
		public float this[int r, int c] { get { return m[r * 3 + c]; } }

		public static Rot FromRows(params float[] v) { return new Rot { m = v }; }

		public static Rot FromEuler(Vector3 e)
		{
			double x = e.x * Math.PI / 180, y = e.y * Math.PI / 180, z = e.z * Math.PI / 180;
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
			double a = angle * Math.PI / 180;
			float c = (float)Math.Cos(a), s = (float)Math.Sin(a), t = 1 - c;
			return FromRows(
				c + t * k.x * k.x, t * k.x * k.y - s * k.z, t * k.x * k.z + s * k.y,
				t * k.x * k.y + s * k.z, c + t * k.y * k.y, t * k.y * k.z - s * k.x,
				t * k.x * k.z - s * k.y, t * k.y * k.z + s * k.x, c + t * k.z * k.z);
		}

		public Vector3 ToEuler()
		{
			double sx = -this[1, 2];
			if (sx > 1) sx = 1; if (sx < -1) sx = -1;
			double x = Math.Asin(sx), y, z;
			if (Math.Abs(sx) < 0.99999)
			{
				y = Math.Atan2(this[0, 2], this[2, 2]);
				z = Math.Atan2(this[1, 0], this[1, 1]);
			}
			else
			{
				y = Math.Atan2(-this[2, 0], this[0, 0]);
				z = 0;
			}
			const double k = 180 / Math.PI;
			return Normalize(new Vector3((float)(x * k), (float)(y * k), (float)(z * k)));
		}

		public static Vector3 Normalize(Vector3 e) { return new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z)); }
		static float Wrap(float a)
		{
			a %= 360f;
			if (a < 0) a += 360f;
			return a >= 360f ? 0 : a;
		}

		public Rot Transposed()
		{
			return FromRows(m[0], m[3], m[6], m[1], m[4], m[7], m[2], m[5], m[8]);
		}

		public static Rot operator *(Rot a, Rot b)
		{
			float[] r = new float[9];
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 3; j++)
					r[i * 3 + j] = a.m[i * 3] * b.m[j] + a.m[i * 3 + 1] * b.m[3 + j] + a.m[i * 3 + 2] * b.m[6 + j];
			return new Rot { m = r };
		}

		public static Vector3 operator *(Rot a, Vector3 v)
		{
			return new Vector3(
				a.m[0] * v.x + a.m[1] * v.y + a.m[2] * v.z,
				a.m[3] * v.x + a.m[4] * v.y + a.m[5] * v.z,
				a.m[6] * v.x + a.m[7] * v.y + a.m[8] * v.z);
		}
	}
}
