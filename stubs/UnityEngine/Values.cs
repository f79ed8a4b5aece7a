// Stand-in for the Unity engine (not Unity itself): value types, maths, rays and enums.
using System;

namespace UnityEngine
{
	public record struct Vector2 (float x, float y)
	{
		public static Vector2 zero { get { return new Vector2 (0, 0); } }
	}

	/// <summary>
	/// Equality is exact in this stub, unlike Unity, whose == on vectors treats nearly equal values
	/// as equal.
	/// </summary>
	public record struct Vector3 (float x, float y, float z)
	{
		public static Vector3 left { get { return new Vector3 (-1, 0, 0); } }

		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }

		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
	}

	public record struct Quaternion (float x, float y, float z, float w)
	{
		internal Quaternion (System.Numerics.Quaternion q) : this (q.X, q.Y, q.Z, q.W)
		{
		}

		internal System.Numerics.Quaternion numerics { get { return new System.Numerics.Quaternion (x, y, z, w); } }

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		// Degrees; z, then x, then y, as Unity turns them.
		public static Quaternion Euler (float x, float y, float z)
		{
			float rad = MathF.PI / 180;
			return new Quaternion (System.Numerics.Quaternion.CreateFromYawPitchRoll (y * rad, x * rad, z * rad));
		}
	}

	public record struct Rect (float x, float y, float width, float height);

	/// <summary>
	/// ToString gives the record form with field names in this stub, unlike Unity's RGBA text; the
	/// tests match GUI.Box records against this form.
	/// </summary>
	public record struct Color (float r, float g, float b, float a)
	{
		public static Color black { get { return new Color (0, 0, 0, 1); } }
	}

	public record struct Bounds (Vector3 center, Vector3 size)
	{
		public Vector3 extents { get { return new Vector3 (size.x / 2, size.y / 2, size.z / 2); } }
	}

	public record struct Ray (Vector3 origin, Vector3 direction);

	public struct RaycastHit
	{
		public Transform transform;
	}

	public static class Physics
	{
		// Hits the object that the input points at, when it has an enabled Collider.
		public static bool Raycast (Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit ();
			GameObject target = Input.pointedObject;
			if (target == null || target.collider == null || !target.collider.enabled)
				return false;
			hit.transform = target.transform;
			return true;
		}
	}

	public static class Mathf
	{
		public static int RoundToInt (float f)
		{
			return (int)Math.Round (f);
		}

		public static float Pow (float f, float p)
		{
			return MathF.Pow (f, p);
		}

		public static float Abs (float f)
		{
			return Math.Abs (f);
		}

		public static float Lerp (float a, float b, float t)
		{
			return a + (b - a) * Math.Clamp (t, 0, 1);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();

		public static int Range (int min, int max)
		{
			return random.Next (min, max);
		}

		public static float Range (float min, float max)
		{
			return min + (float)random.NextDouble () * (max - min);
		}
	}

	public enum KeyCode { None, Escape }

	public enum TouchPhase { Began, Moved, Ended }

	public enum RuntimePlatform { Android }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 deltaPosition;
		public float deltaTime;
	}
}
