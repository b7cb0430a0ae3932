// Stands in for the rest of Unity that the scripts call: input, log, meshes, physics bodies and audio.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// The keyboard's stand-in: each axis holds the value that the host set.
	public static class Input
	{
		static readonly Dictionary<string, float> _axes = new Dictionary<string, float> ();

		public static void SetAxis (string argName, float argValue) => _axes[argName] = argValue;

		public static float GetAxis (string argName) => _axes.GetValueOrDefault (argName);
	}

	public static class Debug
	{
		public static void Log (object argMessage) => Console.WriteLine (argMessage);
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;

		public Vector2[] uv;

		public int[] triangles;

		// Bounds and normals feed only a renderer, and there is none.
		public void RecalculateBounds ()
		{
		}

		public void RecalculateNormals ()
		{
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;

		/// <summary>
		/// Here mesh and sharedMesh are one field, unlike Unity, where reading mesh first copies a
		/// shared mesh into an instance of its own.
		/// </summary>
		public Mesh sharedMesh { get => mesh; set => mesh = value; }
	}

	public class Material : Object
	{
	}

	public class MeshRenderer : Component
	{
		public Material[] sharedMaterials = new Material[0];

		public Material sharedMaterial { get => sharedMaterials[0]; set => sharedMaterials = new[] { value }; }
	}

	public enum ForceMode
	{
		VelocityChange
	}

	public struct RaycastHit
	{
	}

	// A sphere of diameter its transform's x scale; it moves by its velocity in the physics step.
	public class Rigidbody : Component
	{
		public Vector3 velocity;

		public void AddForce (Vector3 argForce, ForceMode argMode) => velocity += argForce;

		// True when moving argDistance along argDirection would bring this body into another.
		public bool SweepTest (Vector3 argDirection, out RaycastHit argHit, float argDistance)
		{
			argHit = new RaycastHit ();
			argDirection.Normalize ();
			foreach (Rigidbody other in FindObjectsOfType<Rigidbody> ()) {
				Vector3 d = other.transform.position - transform.position;
				float reach = (transform.localScale.x + other.transform.localScale.x) / 2;
				float along = System.Numerics.Vector3.Dot (d, argDirection);
				float apart = d.magnitude * d.magnitude - reach * reach;
				float miss = along * along - apart;
				if (other != this && apart > 0 && along > 0 && miss >= 0 && along - MathF.Sqrt (miss) <= argDistance) {
					return true;
				}
			}
			return false;
		}

		// The physics step: the body stays where its move would bring it into another body.
		internal void Step ()
		{
			Vector3 move = velocity * Time.deltaTime;
			if (!SweepTest (move, out _, move.magnitude)) {
				transform.position += move;
			}
		}
	}

	public class AudioClip : Object
	{
	}

	// The sound card's stand-in: a played clip is a line.
	public class AudioSource : Component
	{
		public void PlayOneShot (AudioClip argClip) => Console.WriteLine ($"audio: {argClip.name} plays at {Time.time:0.00} s");
	}
}
