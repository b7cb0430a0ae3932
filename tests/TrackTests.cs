using UnityEngine;
using Xunit;

// The tests share the engine stand-in's one static scene, so they run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class TrackTests
{
	static void Near (Vector3 argExpected, Vector3 argActual) => Assert.True ((argExpected - argActual).magnitude < 1e-3f);

	[Fact]
	public void TrackBuildsOneMeshPerSegmentPlacesTheStartAndMeetsItselfFlipped ()
	{
		PlayerLoop.NewScene ();
		GameObject track = new GameObject ();
		MoebiusDefinition definition = track.AddComponent<MoebiusDefinition> ();
		definition.radius = 50;
		definition.width = 4;
		definition.thickness = 0.5f;
		definition.segments = 16;
		track.AddComponent<MeshRenderer> ().sharedMaterial = new Material ();
		MoebiusMesh mesh = track.AddComponent<MoebiusMesh> ();
		mesh.startPrefab = new GameObject ().transform;
		mesh.startOffset = 0.25f;

		PlayerLoop.RunFrame ();

		Transform[] children = System.Array.FindAll (Object.FindObjectsOfType<Transform> (), t => t.parent == track.transform);
		Assert.Equal (16, System.Array.FindAll (children, t => t.GetComponent<MeshFilter> () != null).Length);
		Transform start = System.Array.Find (children, t => t.GetComponent<MeshFilter> () == null);
		Near (definition.MoebiusToLocal (0, 0, 0.25f), start.position);
		Near (new Vector3 (0, 0, 50), start.position);
		Near (definition.MoebiusToLocal (-1, 0, 0), definition.MoebiusToLocal (1, 0, 1));
	}
}
