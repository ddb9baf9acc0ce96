// Stand-in for the Unity engine's maths (Vector2, Vector3, Quaternion, Mathf, Random), with Unity's
// conventions, handing the work on to System.Numerics. Written from what src/ and play/ call.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => Numeric.Length();
		public Vector3 normalized => From(N.Vector3.Normalize(Numeric));

		internal N.Vector3 Numeric => new N.Vector3(x, y, z);
		internal static Vector3 From(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return From(a.Numeric + b.Numeric); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return From(a.Numeric - b.Numeric); }
		public static Vector3 operator *(Vector3 a, float d) { return From(a.Numeric * d); }
		public static Vector3 operator /(Vector3 a, float d) { return From(a.Numeric / d); }
		public static float Dot(Vector3 a, Vector3 b) { return N.Vector3.Dot(a.Numeric, b.Numeric); }

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			var toTarget = target - current;
			var distance = toTarget.magnitude;
			return distance <= maxDistanceDelta || distance == 0 ? target : current + toTarget / distance * maxDistanceDelta;
		}

		public override string ToString() { return $"({x:F2}, {y:F2}, {z:F2})"; }
	}

	public struct Quaternion
	{
		const float Deg2Rad = MathF.PI / 180;
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		internal N.Quaternion Numeric => new N.Quaternion(x, y, z, w);
		static Quaternion From(N.Quaternion q) { return new Quaternion(q.X, q.Y, q.Z, q.W); }

		// Turns about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) { return From(N.Quaternion.CreateFromYawPitchRoll(y * Deg2Rad, x * Deg2Rad, z * Deg2Rad)); }
		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		public Vector3 eulerAngles
		{
			get
			{
				Vector3 forward = this * Vector3.forward, right = this * new Vector3(1, 0, 0), up = this * Vector3.up;
				return new Vector3(Degrees(MathF.Asin(-Mathf.Clamp(forward.y, -1, 1))), Degrees(MathF.Atan2(forward.x, forward.z)), Degrees(MathF.Atan2(right.y, up.y)));
			}
		}

		static float Degrees(float radians) { return (radians / Deg2Rad + 360) % 360; }

		public static Quaternion operator *(Quaternion a, Quaternion b) { return From(a.Numeric * b.Numeric); }
		public static Vector3 operator *(Quaternion q, Vector3 v) { return Vector3.From(N.Vector3.Transform(v.Numeric, q.Numeric)); }
		public static Quaternion Inverse(Quaternion q) { return From(N.Quaternion.Inverse(q.Numeric)); }
		public static Quaternion Normalize(Quaternion q) { return From(N.Quaternion.Normalize(q.Numeric)); }
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) { return From(N.Quaternion.Lerp(a.Numeric, b.Numeric, Mathf.Clamp01(t))); }
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { return From(N.Quaternion.Slerp(a.Numeric, b.Numeric, Mathf.Clamp01(t))); }

		// A rotation that turns (0, 0, 1) to forward, keeping up above.
		public static Quaternion LookRotation(Vector3 forward)
		{
			var z = N.Vector3.Normalize(forward.Numeric);
			var side = N.Vector3.Cross(N.Vector3.UnitY, z);
			var x = side.Length() < 1e-6f ? N.Vector3.UnitX : N.Vector3.Normalize(side);
			var y = N.Vector3.Cross(z, x);
			return From(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
		}
	}

	public static class Mathf
	{
		public static float Cos(float f) { return MathF.Cos(f); }
		public static float Sin(float f) { return MathF.Sin(f); }
		public static float Abs(float f) { return MathF.Abs(f); }
		public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
		public static float Clamp01(float value) { return Clamp(value, 0, 1); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	public static class Random
	{
		/// <summary>
		/// The generator is seeded with 0 here and reseeded with 0 by each Engine.Start, so runs
		/// repeat, unlike Unity, which picks a different seed each run.
		/// </summary>
		static System.Random _random = new System.Random(0);

		public static void InitState(int seed) { _random = new System.Random(seed); }
		/// <summary>
		/// The maximum is never returned here, since NextDouble is always below 1, while Unity's
		/// float Range can return it.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)_random.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : _random.Next(min, max); }

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f), angle = Range(0f, 2 * MathF.PI), r = MathF.Sqrt(1 - z * z);
				return new Vector3(r * MathF.Cos(angle), r * MathF.Sin(angle), z);
			}
		}
	}
}
