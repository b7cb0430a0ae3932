/*
 * Builds the race scene with chosen Vertical and Horizontal axes, runs it for a set time and
 * checks the resulting track, racers, place markers, cameras, stars, bubbles and music. Every test
 * goes through the same static scene and the same Input table. Build therefore sets both axes each
 * time, and Race.Build starts a fresh scene. Several checks index FindObjectsOfType results,
 * relying on creation order: the player's objects first, then those of the three AIs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The tests share the engine stand-in's one static scene, so they run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test runs the race scene that the program builds.
public class RaceTests
{
	static TrackController player => Race.Find<PlayerMove> ().GetComponent<TrackController> ();

	/// <summary>
	/// In creation order, the player is first, so racers[3] is the last AI, at x 0 and z 0.03.
	/// </summary>
	static TrackController[] racers => UnityEngine.Object.FindObjectsOfType<TrackController> ();

	/// <summary>
	/// Passes within ±0.001 of the expected value.
	/// </summary>
	static void Near (float argExpected, float argActual) => Assert.InRange (argActual, argExpected - 1e-3f, argExpected + 1e-3f);

	static void Build (float argVertical, float argHorizontal)
	{
		// Both axes are set every time, because Input's table survives NewScene and would
		// otherwise carry values over from an earlier test.
		Input.SetAxis ("Vertical", argVertical);
		Input.SetAxis ("Horizontal", argHorizontal);
		Race.Build ();
	}

	[Fact]
	public void TrackHasAMeshPerSegmentAndTheStartAndMeetsItselfFlipped ()
	{
		Build (0, 0);
		// 0.02 s is one frame, enough for every Start to run.
		Race.Run (0.02f);
		MoebiusDefinition track = Race.Find<MoebiusDefinition> ();
		// 64 is track.segments, and each segment mesh holds 24 triangle indices.
		Assert.Equal (64, Race.Under (track).Count (t => t.GetComponent<MeshFilter> ()?.mesh.triangles.Length == 24));
		// The one child without a MeshFilter is the start copy, expected at (radius, 0, 0) = (50,
		// 0, 0).
		Near (0, (Race.Under (track).Single (t => t.GetComponent<MeshFilter> () == null).position - new Vector3 (50, 0, 0)).magnitude);
		Near (0, (track.MoebiusToLocal (1, 0, 1) - track.MoebiusToLocal (-1, 0, 0)).magnitude);
	}

	[Fact]
	public void NobodyMovesBeforeTheCountdownEndsAndEveryoneAfter ()
	{
		Build (0, 0);
		// 2.9 s is 145 frames, just short of the countdownTime of 3. Another 0.2 s brings it to
		// 155 frames, past the countdown.
		Race.Run (2.9f);
		Assert.All (racers, r => Assert.Equal (r.startingPosition.z, r.moebiusPosition.z));
		Race.Run (0.2f);
		Assert.All (racers, r => Assert.True (r.moebiusPosition.z > r.startingPosition.z));
	}

	[Fact]
	public void PlayerDrivesAtMaxForwardSpeedAndStaysOnTheTrack ()
	{
		// A Horizontal of 5 pushes far sideways, yet x is expected to end at exactly 1.
		Build (1, 5);
		Race.Run (3.1f);
		float z = player.moebiusPosition.z;
		Race.Run (1);
		// One second gains maxForwardSpeed, 0.04, in z, so speeds count in z per second.
		Near (Race.Find<PlayerMove> ().maxForwardSpeed, player.moebiusPosition.z - z);
		Assert.Equal (1, player.moebiusPosition.x);
		Near (0, (player.transform.position - Race.Find<MoebiusDefinition> ().MoebiusToWorld (player.moebiusPosition)).magnitude);
	}

	[Fact]
	public void AiKeepsTheMeanOfItsSpeeds ()
	{
		Build (0, 0);
		Race.Run (3.1f);
		AI[] ais = UnityEngine.Object.FindObjectsOfType<AI> ();
		float[] z = ais.Select (a => a.GetComponent<TrackController> ().moebiusPosition.z).ToArray ();
		Race.Run (1);
		// Each AI is paired with its z from before the second. The first AI, for example, should
		// gain (0.01 + 0.02) / 2 = 0.015.
		Assert.All (ais.Zip (z), a => Near ((a.First.minSpeed + a.First.maxSpeed) / 2, a.First.GetComponent<TrackController> ().moebiusPosition.z - a.Second));
	}

	[Fact]
	public void RacerRightBehindAnotherInItsLaneIsHeldBackWhileOneInAnotherLaneGoesBy ()
	{
		foreach (float lane in new[] { 0f, 1f }) {
			Build (1, 0);
			// In lane 0 the player starts 0.005 behind the last AI at z 0.03. Lane 1 takes it out
			// of that AI's lane.
			player.startingPosition = new Vector3 (lane, 0, 0.025f);
			Race.Run (6);
			Assert.Equal (lane != 0, player.moebiusPosition.z > racers[3].moebiusPosition.z);
		}
	}

	[Fact]
	public void PlaceMarkersFollowTheLapOrder ()
	{
		Build (1, 1);
		Race.Run (0.04f);
		HasPlaceMarker[] markers = UnityEngine.Object.FindObjectsOfType<HasPlaceMarker> ();
		Func<HasPlaceMarker, (float, float, float)> show = m => (MathF.Round (m.markerTransform.localPosition.y, 3), m.markerMeshFilter.mesh.uv[0].x, m.markerMeshFilter.mesh.uv[0].y);
		// In creation order (player, then the three AIs), heights step by 2/3 from places.bottom y
		// -1 to top y 1. The lowest z gets the bottom.
		Assert.Equal (new[] { (-1f, 0.5f, 0.5f), (-0.333f, 0.25f, 0.5f), (0.333f, 0, 0), (1f, 0.25f, 0) }, markers.Select (show));
		Race.Run (8);
		// markers[0] is the player, which is expected to reach the top after 8 s more.
		Assert.Equal ((1f, 0.75f, 0f), show (markers[0]));
	}

	[Fact]
	public void ChaseCameraClosesOnItsTargetAndSkyCameraTakesItsRotation ()
	{
		Build (0, 0);
		Race.Run (0.02f);
		FluidCamera chase = Race.Find<FluidCamera> ();
		chase.transform.position = chase.cameraTarget.position + new Vector3 (10, 0, 0);
		Race.Run (1);
		// Starting 10 units off, the chase camera is expected 10 × 0.1 = 1 from its target after
		// one second.
		Near (10 * chase.positionDrag, (chase.transform.position - chase.cameraTarget.position).magnitude);
		Near (0, (Race.Find<MatchCamera> ().transform.rotation * Vector3.forward - chase.cameraTarget.rotation * Vector3.forward).magnitude);
	}

	[Fact]
	public void StarsLieOnTheUpperHalfOfTheirSphere ()
	{
		Build (0, 0);
		Stars stars = Race.Find<Stars> ();
		// The stars are moved before the first frame, which is where Start runs.
		stars.transform.position = new Vector3 (100, 0, 0);
		Race.Run (0.02f);
		Assert.Equal (stars.count, Race.Under (stars).Length);
		Assert.All (Race.Under (stars), t => Assert.True (t.position.y >= 0 && Math.Abs ((t.position - stars.transform.position).magnitude - stars.radius) < 1e-2f));
	}

	[Fact]
	public void BubblesRiseWrapBelowMaxHeightAndPulseBetweenTheirScales ()
	{
		Build (0, 0);
		BubbleGenerator generator = Race.Find<BubbleGenerator> ();
		generator.transform.position = new Vector3 (0, 100, 0);
		Race.Run (0.02f);
		Transform[] bubbles = Race.Under (generator);
		Assert.Equal (generator.count, bubbles.Length);
		// Placed 0.01 below the top, so this frame's rise of 2 × 0.02 = 0.04 carries the bubble
		// past maxHeight.
		bubbles[0].position = new Vector3 (0, 100 + generator.maxHeight - 0.01f, 0);
		float[] y = bubbles.Select (b => b.position.y + generator.speed * PlayerLoop.frameTime).ToArray ();
		float[] scale = bubbles.Select (b => b.localScale.x).ToArray ();
		Race.Run (0.02f);
		// Expected to wrap down by maxHeight: 100 + 30 - 0.01 + 0.04 - 30 = 100.03.
		y[0] -= generator.maxHeight;
		Bubble prefab = Race.Find<Bubble> ();
		for (int i = 0; i < bubbles.Length; i++) {
			Near (y[i], bubbles[i].position.y);
			Assert.InRange (bubbles[i].localScale.x, prefab.scale1.x, prefab.scale2.x);
			Assert.NotEqual (scale[i], bubbles[i].localScale.x);
		}
	}

	[Fact]
	public void MusicPlaysAtTheFirstFrameThenOnceEveryLoopTime ()
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		Build (0, 0);
		// Counts every "race music" line written so far, so the counts add up across calls.
		Func<float, int> playsAfter = s => { Race.Run (s); return output.ToString ().Split ("race music").Length - 1; };
		// Expected counts are 1 after the first frame, still 1 at 7.92 s, and 2 by 8.12 s, with a
		// loopTime of 8.
		Assert.Equal (new[] { 1, 1, 2 }, new[] { playsAfter (0.02f), playsAfter (7.9f), playsAfter (0.2f) });
		Console.SetOut (console);
	}
}
