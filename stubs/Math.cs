// Stand-in for Unity (UnityEngine): vectors, rotations, colours, Mathf and Random, handing the math on
// to System.Numerics. Rotations act as Unity's do: a * b turns by b, then by a.
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => default;
		public float magnitude => V.Length();

		internal N.Vector3 V => new N.Vector3(x, y, z);
		internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => From(a.V + b.V);
		public static Vector3 operator -(Vector3 a, Vector3 b) => From(a.V - b.V);
		public static Vector3 operator *(float k, Vector3 v) => From(k * v.V);
		public static Vector3 operator *(Vector3 v, float k) => From(k * v.V);
		public static Vector3 operator /(Vector3 v, float k) => From(v.V / k);
		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Quaternion
	{
		internal N.Quaternion q;

		public static Quaternion identity => new Quaternion { q = N.Quaternion.Identity };
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { q = a.q * b.q };
		public static Vector3 operator *(Quaternion r, Vector3 v) => Vector3.From(N.Vector3.Transform(v.V, r.q));
		internal static Quaternion Inverse(Quaternion r) => new Quaternion { q = N.Quaternion.Inverse(r.q) };

		/// <summary>Degrees, turned about z, then x, then y.</summary>
		internal static Quaternion Euler(Vector3 e) => new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(e.y * Mathf.Deg2Rad, e.x * Mathf.Deg2Rad, e.z * Mathf.Deg2Rad) };

		/// <summary>Local +z along forward, local +y as near world up as it can be.</summary>
		internal static Quaternion LookRotation(Vector3 forward)
		{
			var z = N.Vector3.Normalize(forward.V);
			var x = N.Vector3.Cross(N.Vector3.UnitY, z);
			x = x.LengthSquared() < 1e-8f ? N.Vector3.UnitX : N.Vector3.Normalize(x);
			var y = N.Vector3.Cross(z, x);
			var m = new N.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1);
			return new Quaternion { q = N.Quaternion.CreateFromRotationMatrix(m) };
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red => new Color(1, 0, 0);
		public static Color green => new Color(0, 1, 0);
		public static Color blue => new Color(0, 0, 1);
		public static Color white => new Color(1, 1, 1);
	}

	public static class Mathf
	{
		internal const float Deg2Rad = (float)(System.Math.PI / 180);
		public static float Sin(float f) => (float)System.Math.Sin(f);
		public static float Cos(float f) => (float)System.Math.Cos(f);
		public static float Abs(float f) => System.Math.Abs(f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>min inclusive, max exclusive.</summary>
		public static int Range(int min, int max) => random.Next(min, max);
		/// <summary>
		/// This is never 1, since NextDouble stays below 1, whereas Unity's Random.value can return
		/// 1.
		/// </summary>
		public static float value => (float)random.NextDouble();

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do
					v = new Vector3(2 * value - 1, 2 * value - 1, 2 * value - 1);
				while (v.magnitude > 1);
				return v;
			}
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = Vector3.From(N.Vector3.Normalize(direction.V));
		}

		public Vector3 GetPoint(float distance) => origin + direction * distance;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Rigidbody rigidbody;
	}
}
