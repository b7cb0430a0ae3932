// Stands in for Unity's math types: vectors, quaternions, Mathf and Random, on System.Numerics.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float argX, float argY) => (x, y) = (argX, argY);

		public static Vector2 operator + (Vector2 argA, Vector2 argB) => new Vector2 (argA.x + argB.x, argA.y + argB.y);

		public static Vector2 operator * (Vector2 argV, float argF) => new Vector2 (argV.x * argF, argV.y * argF);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float argX, float argY, float argZ) => (x, y, z) = (argX, argY, argZ);

		public static Vector3 up => new Vector3 (0, 1, 0);

		public static Vector3 forward => new Vector3 (0, 0, 1);

		public float magnitude => ((N.Vector3)this).Length ();

		public void Normalize ()
		{
			float m = magnitude;
			this = m > 1e-5f ? this / m : new Vector3 ();
		}

		public static Vector3 Lerp (Vector3 argA, Vector3 argB, float argT) => N.Vector3.Lerp (argA, argB, Mathf.Clamp (argT, 0, 1));

		public static implicit operator N.Vector3 (Vector3 argV) => new N.Vector3 (argV.x, argV.y, argV.z);

		public static implicit operator Vector3 (N.Vector3 argV) => new Vector3 (argV.X, argV.Y, argV.Z);

		public static Vector3 operator + (Vector3 argA, Vector3 argB) => (N.Vector3)argA + (N.Vector3)argB;

		public static Vector3 operator - (Vector3 argA, Vector3 argB) => (N.Vector3)argA - (N.Vector3)argB;

		public static Vector3 operator * (Vector3 argV, float argF) => (N.Vector3)argV * argF;

		public static Vector3 operator * (float argF, Vector3 argV) => (N.Vector3)argV * argF;

		public static Vector3 operator / (Vector3 argV, float argF) => (N.Vector3)argV / argF;
	}

	public struct Quaternion
	{
		N.Quaternion _q;

		Quaternion (N.Quaternion argQ) => _q = argQ;

		public static Quaternion identity => new Quaternion (N.Quaternion.Identity);

		public static Quaternion AngleAxis (float argAngle, Vector3 argAxis) =>
			new Quaternion (N.Quaternion.CreateFromAxisAngle (N.Vector3.Normalize (argAxis), argAngle / Mathf.Rad2Deg));

		public static Quaternion Lerp (Quaternion argA, Quaternion argB, float argT) =>
			new Quaternion (N.Quaternion.Lerp (argA._q, argB._q, Mathf.Clamp (argT, 0, 1)));

		// The rotation whose forward is argForward and whose up is as near argUp as it can be.
		public static Quaternion LookRotation (Vector3 argForward, Vector3 argUp)
		{
			N.Vector3 z = N.Vector3.Normalize (argForward);
			N.Vector3 x = N.Vector3.Normalize (N.Vector3.Cross (argUp, z));
			N.Vector3 y = N.Vector3.Cross (z, x);
			return new Quaternion (N.Quaternion.CreateFromRotationMatrix (new N.Matrix4x4 (x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
		}

		internal Quaternion Inverse () => new Quaternion (N.Quaternion.Inverse (_q));

		public static Quaternion operator * (Quaternion argA, Quaternion argB) => new Quaternion (argA._q * argB._q);

		public static Vector3 operator * (Quaternion argQ, Vector3 argV) => N.Vector3.Transform (argV, argQ._q);
	}

	public static class Mathf
	{
		public const float PI = MathF.PI;

		public const float Rad2Deg = 180 / MathF.PI;

		public static float Sin (float argF) => MathF.Sin (argF);

		public static float Cos (float argF) => MathF.Cos (argF);

		public static float Pow (float argF, float argP) => MathF.Pow (argF, argP);

		public static float Min (float argA, float argB) => MathF.Min (argA, argB);

		public static float Max (float argA, float argB) => MathF.Max (argA, argB);

		/// <summary>
		/// Math.Clamp throws when argMin exceeds argMax, unlike Unity's Mathf.Clamp, which returns
		/// a bound.
		/// </summary>
		public static float Clamp (float argValue, float argMin, float argMax) => Math.Clamp (argValue, argMin, argMax);

		public static float Lerp (float argA, float argB, float argT) => argA + (argB - argA) * Clamp (argT, 0, 1);
	}

	public static class Random
	{
		static readonly System.Random _random = new System.Random ();

		/// <summary>
		/// NextSingle draws from [0, 1), so this never returns 1, unlike Unity, whose value range
		/// includes 1.0.
		/// </summary>
		public static float value => _random.NextSingle ();

		public static Vector2 insideUnitCircle
		{
			get {
				float a = value * 2 * Mathf.PI, r = MathF.Sqrt (value);
				return new Vector2 (Mathf.Cos (a) * r, Mathf.Sin (a) * r);
			}
		}

		public static Vector3 onUnitSphere
		{
			get {
				float a = value * 2 * Mathf.PI, y = value * 2 - 1, r = MathF.Sqrt (1 - y * y);
				return new Vector3 (Mathf.Cos (a) * r, y, Mathf.Sin (a) * r);
			}
		}
	}
}
