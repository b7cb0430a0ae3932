/*
 * Shows a race-position board. Each racer registers through UpdatePosition, which builds a quad
 * under this object for it. Every frame, Update spaces the quads between bottom and top according
 * to how far each racer has gone, and picks texture cells by rank and by whether the racer is the
 * player.
 */
using UnityEngine;
using System.Collections.Generic;

public class Places : MonoBehaviour
{
	public Vector3 bottom;
	
	public Vector3 top;
	
	public float scale;
	
	public Material markerMaterial;
	
	List<HasPlaceMarker> _markers;
	
	void Start()
	{
		_markers = new List<HasPlaceMarker> ();
	}
	
	void Update()
	{
		Vector2 up = new Vector2 (0, 0.5f);
		Vector2 right = new Vector2 (0.25f, 0);
		float z0 = 1000000;
		// z1 starts at 0, so the computed maximum is never below 0.
		float z1 = 0;
		
		foreach (HasPlaceMarker m in _markers) {
			z0 = Mathf.Min (z0, m.z);
			z1 = Mathf.Max (z1, m.z);
		}

		// With no racers, or with all of them at one z, the range is zero and the markers stay
		// put. This check also prevents division by zero.
		if (z1 - z0 > 0) {
			_markers.Sort (delegate(HasPlaceMarker argItem1, HasPlaceMarker argItem2) {
				return argItem1.z.CompareTo (argItem2.z);
			});
			int i = 0;
			foreach (HasPlaceMarker m in _markers) {	
				// For example, with z0=2 and z1=4, a racer at z=3 gets y=0.5, halfway between
				// bottom and top.
				float y = (m.z - z0) / (z1 - z0);
				Vector3 position = Vector3.Lerp (bottom, top, y);
				m.markerTransform.localPosition = position;

				// Ranks are sorted by ascending z, so i=0 is the racer furthest behind. Ranks 0
				// and 1 use the upper half of the texture, ranks 1 and 3 shift a quarter to the
				// right, and the player's cell shifts a further half to the right.
				Vector2 u = new Vector2 (0, 0);
				if (i == 0 || i == 1)
					u += up;
				if (i == 1 || i == 3)
					u += right;
				if (m.isPlayer)
					u += right * 2;
				m.markerMeshFilter.mesh.uv = new Vector2[] {
					u,
					u + up,
					u + right + up,
					u + right
				};
				i++;
			}
		}
	}
	
	public void UpdatePosition(HasPlaceMarker argMarker, float argZ)
	{
		// The first call for a marker builds its quad and wires up its fields; later calls do
		// nothing.
		if (!_markers.Contains (argMarker)) {
			_markers.Add (argMarker);
			argMarker.markerTransform = new GameObject ().transform;
			argMarker.markerTransform.parent = transform;
			argMarker.markerTransform.gameObject.layer = gameObject.layer;
			argMarker.markerMeshFilter = argMarker.markerTransform.gameObject.AddComponent<MeshFilter> ();
			MeshRenderer r = argMarker.markerTransform.gameObject.AddComponent<MeshRenderer> ();
			r.sharedMaterial = markerMaterial;
			Mesh m = new Mesh ();
			m.vertices = new Vector3[] {
				new Vector3 (-scale, -scale, 0),
				new Vector3 (-scale, +scale, 0),
				new Vector3 (+scale, +scale, 0),
				new Vector3 (+scale, -scale, 0)
			};
			m.uv = new Vector2[] {
				new Vector2 (0, 0),
				new Vector2 (0, 1),
				new Vector2 (1, 1),
				new Vector2 (1, 0)
			};
			m.triangles = new int[] {
				0, 1, 2,
				0, 2, 3
			};		
			m.RecalculateBounds ();
			m.RecalculateNormals ();
			argMarker.markerMeshFilter.sharedMesh = m;
		}
	}
}
