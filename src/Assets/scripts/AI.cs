using UnityEngine;

public class AI : MonoBehaviour
{
	public float maxSpeed;

	public float minSpeed;

	TrackController _trackController;

	float _speed;

	// Use this for initialization
	void Start()
	{
		_trackController = GetComponent<TrackController> ();
		_speed = (maxSpeed + minSpeed) / 2;
	}

	// Update is called once per frame
	void FixedUpdate()
	{
		if (_trackController.started) {
			Vector3 mp = _trackController.moebiusPosition;
			
			// Speed is in track z per second, and one unit of z is one full trip round the ring.
			mp.z += _speed * Time.deltaTime;
			
			_trackController.MoveTo (mp);
		}
	}

}
