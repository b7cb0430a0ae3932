/*
 * Defines a looped, twisted strip track and converts track coordinates into local and world space.
 * x runs across the width and y through the thickness, scaled by width and thickness. z runs along
 * the loop, where one unit is a full lap with half a turn of twist. It also counts down
 * countdownTime before reporting started.
 */
using UnityEngine;

public class MoebiusDefinition : MonoBehaviour
{
	public float radius;
	
	public float width;
	
	public float thickness;
	
	public int segments;
	
	public float countdownTime;
	
	float _countdown;
	
	bool _started;

	public void Start()
	{
		_countdown = countdownTime;
		_started = false;
	}

	void Update()
	{
		if (!_started) {
			_countdown -= Time.deltaTime;
			// Once set, started stays true for the rest of the run.
			if (_countdown <= 0) {
				_started = true;
			}
		}
	}
	
	public Vector3 MoebiusToWorld(Vector3 argMoebius)
	{
		return transform.TransformPoint (MoebiusToLocal (argMoebius));
	}
	
	public Vector3 MoebiusToLocal(float argX, float argY, float argZ)
	{
		return MoebiusToLocal (new Vector3 (argX, argY, argZ));
	}

	public Vector3 MoebiusToLocal(Vector3 argMoebius)
	{
		// Only x and y are rotated into the cross-section, while z chooses the ring point and its
		// frame. For example, z=0.25 gives a centre of (0,0,radius), a ring angle of 90° and a
		// twist of 45°.
		float z = argMoebius.z;
		argMoebius.z = 0;
		
		argMoebius.x *= width;
		argMoebius.y *= thickness;
		
		Vector3 offset = CenterAt (z);
		Vector3 direction = RotationAt (z, 0) * argMoebius;

		return offset + direction;
	}
	
	public float AngleAt(float argZ)
	{
		return argZ * Mathf.PI * 2;
	}
	
	public float TwistAt(float argZ)
	{
		return argZ * Mathf.PI;
	}
	
	public Vector3 CenterAt(float argZ)
	{
		float a = AngleAt (argZ);
		return new Vector3 (Mathf.Cos (a) * radius, 0, Mathf.Sin (a) * radius);
	}
	
	public Quaternion RotationAt(float argZ, float argYaw)
	{
		Quaternion q = Quaternion.identity;
		// Quaternion products apply the right-hand rotation first in the local frame. The extra
		// yaw tilts about forward, the twist is applied inside that, and the ring yaw about up is
		// applied last.
		q *= Quaternion.AngleAxis (-Mathf.Rad2Deg * AngleAt(argZ), Vector3.up);
		q *= Quaternion.AngleAxis (-Mathf.Rad2Deg * TwistAt(argZ), Vector3.forward);
		q *= Quaternion.AngleAxis (argYaw, Vector3.forward);
		return q;
		
	}
	
	public bool started
	{
		get {
			return _started;
		}
	}
	
}
