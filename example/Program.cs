// Does the engine's part that a scene does: builds the race scene in code, runs it and prints it once a second.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Race
{
	// Usage: seconds to run, then axis values such as Vertical=1 Horizontal=-0.5.
	public static void Main (string[] argArgs)
	{
		// Each argument after the first is split at '=' into an axis name and value; the invariant
		// culture makes 0.5 parse the same under any locale.
		foreach (string[] axis in argArgs.Skip (1).Select (a => a.Split ('='))) {
			Input.SetAxis (axis[0], float.Parse (axis[1], CultureInfo.InvariantCulture));
		}
		Build ();
		// Runs for the number of seconds in the first argument, or 20 when there are no arguments,
		// and prints after each second.
		for (int second = 0; second < (argArgs.Length > 0 ? int.Parse (argArgs[0]) : 20); second++) {
			// One second is Math.Round(1 / 0.02) = 50 frames.
			Run (1);
			Print ();
		}
	}

	// The race scene, as the Unity scene holds it, in a fresh scene.
	public static void Build ()
	{
		// Clearing the scene, the started set and the clock first lets Build be called again, as
		// each test does.
		PlayerLoop.NewScene ();
		MoebiusDefinition track = new GameObject ().AddComponent<MoebiusDefinition> ();
		track.radius = 50;
		track.width = 4;
		track.thickness = 0.5f;
		track.segments = 64;
		track.countdownTime = 3;
		track.gameObject.AddComponent<MeshRenderer> ().sharedMaterial = new Material ();
		MoebiusMesh mesh = track.gameObject.AddComponent<MoebiusMesh> ();
		mesh.u1 = 0.25f;
		mesh.u2 = 0.5f;
		mesh.u3 = 0.75f;
		mesh.u4 = 1;
		// A bare transform is the start prefab, so its copy is the one track child without a
		// MeshFilter.
		mesh.startPrefab = new GameObject ().transform;

		Places places = new GameObject ().AddComponent<Places> ();
		places.bottom = new Vector3 (0, -1, 0);
		places.top = new Vector3 (0, 1, 0);
		places.scale = 0.1f;
		places.markerMaterial = new Material ();

		HasPlaceMarker player = Racer (track, places, new Vector3 (0, 0, 0));
		player.isPlayer = true;
		PlayerMove move = player.gameObject.AddComponent<PlayerMove> ();
		move.minForwardSpeed = 0.01f;
		move.maxForwardSpeed = 0.04f;
		move.horizontalSpeed = 0.02f;
		move.yawVariation = 20;
		for (int i = 1; i <= 3; i++) {
			// Lanes come from the array: i = 1 gives x -0.5, z 0.01; i = 2 gives x 0.5, z 0.02; i
			// = 3 gives x 0, z 0.03, in the player's lane just ahead of it.
			AI ai = Racer (track, places, new Vector3 (new[] { -0.5f, 0.5f, 0 }[i - 1], 0, i * 0.01f)).gameObject.AddComponent<AI> ();
			// minSpeed is 0.01, 0.015 and 0.02 for i = 1 to 3, and each maxSpeed is 0.01 above it.
			ai.minSpeed = 0.005f + i * 0.005f;
			ai.maxSpeed = ai.minSpeed + 0.01f;
		}

		// The chase camera's anchor rides on the player's mesh, which turns with the track.
		Transform anchor = new GameObject ().transform;
		// The parent is set before the local pose so that offset and tilt are taken in the mesh's
		// space. The parent setter keeps world values, so setting them first would turn them into
		// world values.
		anchor.parent = player.GetComponent<TrackController> ().mesh;
		anchor.localPosition = new Vector3 (0, 2, -6);
		anchor.localRotation = Quaternion.AngleAxis (15, new Vector3 (1, 0, 0));
		FluidCamera chase = new GameObject ().AddComponent<FluidCamera> ();
		chase.cameraTarget = anchor;
		chase.positionDrag = 0.1f;
		chase.rotationDrag = 0.1f;
		new GameObject ().AddComponent<MatchCamera> ().otherCamera = chase.transform;

		Stars stars = new GameObject ().AddComponent<Stars> ();
		stars.prefab = new GameObject ().transform;
		stars.count = 200;
		stars.radius = 500;
		stars.bias = 3;

		Bubble bubble = new GameObject ().AddComponent<Bubble> ();
		bubble.period = 2;
		bubble.scale1 = new Vector3 (0.5f, 0.5f, 0.5f);
		bubble.scale2 = new Vector3 (1.5f, 1.5f, 1.5f);
		BubbleGenerator bubbles = new GameObject ().AddComponent<BubbleGenerator> ();
		// The prefab is itself a live Bubble in the scene, and Find<Bubble> returns it because it
		// was made before any copy.
		bubbles.prefab = bubble.transform;
		bubbles.radius = 40;
		bubbles.count = 50;
		bubbles.maxHeight = 30;
		bubbles.speed = 2;

		MusicLooper music = new GameObject ().AddComponent<AudioSource> ().gameObject.AddComponent<MusicLooper> ();
		music.clip = new AudioClip { name = "race music" };
		music.loopTime = 8;
	}

	static HasPlaceMarker Racer (MoebiusDefinition argTrack, Places argPlaces, Vector3 argStart)
	{
		GameObject racer = new GameObject ();
		racer.AddComponent<Rigidbody> ();
		TrackController controller = racer.AddComponent<TrackController> ();
		controller.moebiusDefinition = argTrack;
		controller.startingPosition = argStart;
		// The mesh child is made at the origin, like the racer, so its local position starts at
		// zero.
		controller.mesh = new GameObject ().transform;
		controller.mesh.parent = racer.transform;
		HasPlaceMarker marker = racer.AddComponent<HasPlaceMarker> ();
		marker.places = argPlaces;
		return marker;
	}

	public static void Run (float argSeconds)
	{
		// Rounding keeps float division from dropping a frame: 1 s gives 50 frames and 2.9 s gives
		// 145.
		for (int i = 0; i < MathF.Round (argSeconds / PlayerLoop.frameTime); i++) {
			PlayerLoop.RunFrame ();
		}
	}

	/// <summary>
	/// Returns the first object of type T in creation order, and throws when there is none.
	/// </summary>
	public static T Find<T> () where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T> ()[0];

	/// <summary>
	/// Only direct children are returned, in creation order.
	/// </summary>
	public static Transform[] Under (Component argParent) => UnityEngine.Object.FindObjectsOfType<Transform> ().Where (t => t.parent == argParent.transform).ToArray ();

	static void Print ()
	{
		Console.WriteLine ($"{Time.time:0} s: {(Find<MoebiusDefinition> ().started ? "racing" : "counting down")}");
		foreach (HasPlaceMarker r in UnityEngine.Object.FindObjectsOfType<HasPlaceMarker> ()) {
			Vector2 cell = r.markerMeshFilter.mesh.uv[0];
			Console.WriteLine ($"  {(r.isPlayer ? "player" : "AI")}\tz {r.z:0.000} x {r.GetComponent<TrackController> ().moebiusPosition.x:0.00} marker {r.markerTransform.localPosition.y:0.00} cell {cell.x},{cell.y}");
		}
		FluidCamera chase = Find<FluidCamera> ();
		Console.WriteLine ($"  camera {(chase.transform.position - chase.cameraTarget.position).magnitude:0.00} from target, sky camera same way: {(Find<MatchCamera> ().transform.rotation * Vector3.forward - chase.transform.rotation * Vector3.forward).magnitude < 1e-4f}");
		float[] stars = Under (Find<Stars> ()).Select (t => t.position.y).ToArray ();
		float[] bubbles = Under (Find<BubbleGenerator> ()).Select (t => t.position.y).ToArray ();
		// Segments are the track's children with a MeshFilter, which leaves out the start copy.
		Console.WriteLine ($"  segments {Under (Find<MoebiusDefinition> ()).Count (t => t.GetComponent<MeshFilter> () != null)}, stars {stars.Length} (lowest {stars.Min ():0.0}), bubbles {bubbles.Length} ({bubbles.Min ():0.0} to {bubbles.Max ():0.0})");
	}
}
