// Stands in for Unity's scene objects and its player loop: the engine's part that runs the behaviours.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// Every component of the scene, in the order they were made.
		internal static List<Component> _scene = new List<Component> ();

		/// <summary>
		/// The cast throws for a GameObject argument here, unlike Unity, which clones GameObjects
		/// too.
		/// </summary>
		public static Object Instantiate (Object argOriginal) => Instantiate (argOriginal, ((Component)argOriginal).transform.position, ((Component)argOriginal).transform.rotation);

		// A new GameObject with a copy of each of the original's components; returns the copy's counterpart of argOriginal.
		public static Object Instantiate (Object argOriginal, Vector3 argPosition, Quaternion argRotation)
		{
			GameObject source = ((Component)argOriginal).gameObject;
			GameObject copy = new GameObject ();
			copy.layer = source.layer;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.position = argPosition;
			copy.transform.rotation = argRotation;
			Object result = copy.transform;
			// Copies only this object's components, shallowly, so children are left out and
			// references stay shared. Unity copies the hierarchy and remaps references inside it.
			foreach (Component c in source._components.Where (c => !(c is Transform))) {
				Component clone = (Component)c.MemberwiseClone ();
				copy.Add (clone);
				if (c == argOriginal) {
					result = clone;
				}
			}
			return result;
		}

		public static T[] FindObjectsOfType<T> () where T : Object => _scene.OfType<T> ().ToArray ();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();
	}

	public class MonoBehaviour : Component
	{
	}

	public class RequireComponent : Attribute
	{
		/// <summary>
		/// argType is ignored here, so AddComponent adds no required component, unlike Unity.
		/// </summary>
		public RequireComponent (Type argType)
		{
		}
	}

	public class GameObject : Object
	{
		public int layer;

		internal List<Component> _components = new List<Component> ();

		public GameObject ()
		{
			Add (new Transform ());
		}

		public Transform transform => (Transform)_components[0];

		internal void Add (Component argComponent)
		{
			argComponent.gameObject = this;
			_components.Add (argComponent);
			_scene.Add (argComponent);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T ();
			Add (component);
			return component;
		}

		public T GetComponent<T> () where T : Component => _components.OfType<T> ().FirstOrDefault ();
	}

	public class Transform : Component
	{
		public Vector3 localPosition;

		public Quaternion localRotation = Quaternion.identity;

		public Vector3 localScale = new Vector3 (1, 1, 1);

		Transform _parent;

		// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get => _parent;
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				_parent = value;
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get => _parent == null ? localPosition : _parent.TransformPoint (localPosition);
			set => localPosition = _parent == null ? value : _parent.InverseTransformPoint (value);
		}

		public Quaternion rotation
		{
			get => _parent == null ? localRotation : _parent.rotation * localRotation;
			set => localRotation = _parent == null ? value : _parent.rotation.Inverse () * value;
		}

		public Vector3 TransformPoint (Vector3 argPoint) => position + rotation * Scale (argPoint, localScale);

		Vector3 InverseTransformPoint (Vector3 argPoint)
		{
			Vector3 p = rotation.Inverse () * (argPoint - position);
			return Scale (p, new Vector3 (1 / localScale.x, 1 / localScale.y, 1 / localScale.z));
		}

		static Vector3 Scale (Vector3 argA, Vector3 argB) => new Vector3 (argA.x * argB.x, argA.y * argB.y, argA.z * argB.z);
	}

	public static class Time
	{
		public static float deltaTime => PlayerLoop.frameTime;

		public static float time { get; internal set; }
	}

	// The engine's part: runs the scene's behaviours one frame at a time.
	public static class PlayerLoop
	{
		public const float frameTime = 0.02f;

		static readonly HashSet<Component> _started = new HashSet<Component> ();

		// Begins a fresh, empty scene at time 0.
		public static void NewScene ()
		{
			Object._scene.Clear ();
			_started.Clear ();
			Time.time = 0;
		}

		// Start for each behaviour not yet started, then FixedUpdate, the physics step and Update.
		public static void RunFrame ()
		{
			MonoBehaviour[] fresh;
			// Only Start, FixedUpdate and Update are called, with no Awake or LateUpdate as in
			// Unity.
			while ((fresh = Object.FindObjectsOfType<MonoBehaviour> ().Where (b => !_started.Contains (b)).ToArray ()).Length > 0) {
				foreach (MonoBehaviour b in fresh) {
					_started.Add (b);
					Call (b, "Start");
				}
			}
			MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour> ();
			foreach (MonoBehaviour b in behaviours) {
				Call (b, "FixedUpdate");
			}
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody> ()) {
				body.Step ();
			}
			foreach (MonoBehaviour b in behaviours) {
				Call (b, "Update");
			}
			Time.time += Time.deltaTime;
		}

		static void Call (MonoBehaviour argBehaviour, string argMethod)
		{
			MethodInfo m = argBehaviour.GetType ().GetMethod (argMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			m?.Invoke (argBehaviour, null);
		}
	}
}
