/*
 * Drives the player along the track from input in fixed steps once the countdown ends. The
 * horizontal axis steers across the strip and tilts the model by yaw, the vertical axis sets
 * forward speed, and TrackController.MoveTo applies the move.
 */
using UnityEngine;

[RequireComponent(typeof(TrackController))]
public class PlayerMove : MonoBehaviour
{
	public float maxForwardSpeed;
	
	public float minForwardSpeed;
	
	public float acceleration;
	
	public float horizontalSpeed;
	
	public float yawVariation;
	
	float _forwardSpeed;
	
	TrackController _trackController;
	
	// Use this for initialization
	void Start()
	{
		_trackController = GetComponent<TrackController> ();
		_forwardSpeed = (minForwardSpeed + maxForwardSpeed) * 0.5f;
	}
	
	// Update is called once per frame
	void FixedUpdate()
	{
		if (_trackController.started) {
			Vector3 mp = _trackController.moebiusPosition;
			
			mp.x += Input.GetAxis ("Horizontal") * horizontalSpeed;
			// Clamping to -1..1 keeps the player inside the strip edges, measured in track units.
			mp.x = Mathf.Clamp (mp.x, -1.0f, 1.0f);

			// The vertical axis range -1..1 is mapped to 0..1, so neutral input gives the midpoint
			// speed.
			_forwardSpeed = Mathf.Lerp(minForwardSpeed, maxForwardSpeed, Input.GetAxis("Vertical") * 0.5f + 0.5f);
			
			mp.z += Time.deltaTime * _forwardSpeed;
			
			_trackController.yaw = -Input.GetAxis ("Horizontal") * yawVariation;
			
			_trackController.MoveTo (mp);
			
		}
	}
}
