/*
 * Keeps an object's position in track coordinates and moves its Rigidbody there. MoveTo converts
 * the target to world space and sweeps the body along the move. Only if the path is clear does it
 * store the position, set the velocity that covers the step in one frame, and turn the mesh to the
 * track frame plus yaw.
 */
using UnityEngine;

public class TrackController : MonoBehaviour
{
	public MoebiusDefinition moebiusDefinition;
	
	public Vector3 startingPosition;
	
	public float yaw;
	
	public Transform mesh;
	
	Vector3 _moebiusPosition;

	Rigidbody _rigidbody;
	
	// Use this for initialization
	void Start()
	{
		_rigidbody = GetComponent<Rigidbody> ();
		_moebiusPosition = startingPosition;
		transform.position = moebiusDefinition.MoebiusToWorld (_moebiusPosition);
		transform.rotation = moebiusDefinition.RotationAt (_moebiusPosition.z, 0);
	}
	
	public Vector3 moebiusPosition
	{
		get {
			return _moebiusPosition;
		}
	}
	
	public void MoveTo(Vector3 argMoebiusPosition)
	{
		Vector3 newPosition = moebiusDefinition.MoebiusToWorld (argMoebiusPosition);
		Vector3 moved = newPosition - transform.position;
		RaycastHit hit;
		if (!_rigidbody.SweepTest (moved, out hit, moved.magnitude)) {
			_moebiusPosition = argMoebiusPosition;
			// For example, a move of 0.2 units over 0.02 seconds gives a velocity of 10 units per
			// second, which replaces the current velocity.
			Vector3 v = moved / Time.deltaTime;
			_rigidbody.AddForce (v - _rigidbody.velocity, ForceMode.VelocityChange);
			mesh.rotation = moebiusDefinition.RotationAt (moebiusPosition.z, yaw);
		}
	}
	
	public bool started
	{
		get {
			return moebiusDefinition.started;
		}
	}
}
