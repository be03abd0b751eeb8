// Stand-in for the Unity engine (not here): Vector3, Quaternion and Mathf, only what the game calls.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }

		public float magnitude { get { return Mathf.Sqrt(Dot(this, this)); } }
		// As in Unity, a vector too short to have a direction normalizes to zero.
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this/m : zero; } }
		public void Normalize() { this = normalized; }

		public static float Dot(Vector3 a, Vector3 b) { return a.x*b.x + a.y*b.y + a.z*b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y*b.z - a.z*b.y, a.z*b.x - a.x*b.z, a.x*b.y - a.y*b.x); }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x*f, a.y*f, a.z*f); }
		public static Vector3 operator *(float f, Vector3 a) { return a*f; }
		public static Vector3 operator /(Vector3 a, float f) { return new Vector3(a.x/f, a.y/f, a.z/f); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			// The half-way rotation: axis from the cross product, w from 1 + cos of the angle.
			Vector3 a = from.normalized, b = to.normalized;
			Vector3 axis = Vector3.Cross(a, b);
			float w = 1f + Vector3.Dot(a, b);
			if (w < 1e-6f)
			{
				// Opposite directions: half a turn about any axis across them.
				w = 0f;
				axis = Vector3.Cross(a, Mathf.Abs(a.x) < 0.9f ? Vector3.right : Vector3.up);
			}
			float n = Mathf.Sqrt(Vector3.Dot(axis, axis) + w*w);
			return new Quaternion(axis.x/n, axis.y/n, axis.z/n, w/n);
		}

		public static float Angle(Quaternion a, Quaternion b)
		{
			// A dot product just below 1 gives a small nonzero angle here, while Unity returns 0
			// for any dot above 1 minus 0.000001.
			float dot = Mathf.Abs(a.x*b.x + a.y*b.y + a.z*b.z + a.w*b.w);
			return dot >= 1f ? 0f : 2f*MathF.Acos(dot)*180f/MathF.PI;
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f*Vector3.Cross(u, v);
			return v + q.w*t + Vector3.Cross(u, t);
		}
	}

	public static class Mathf
	{
		public static float Sqrt(float f) { return MathF.Sqrt(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sin(float f) { return MathF.Sin(f); }
		public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
		public static float Lerp(float a, float b, float t) { return a + (b - a)*Clamp(t, 0f, 1f); }
	}
}
