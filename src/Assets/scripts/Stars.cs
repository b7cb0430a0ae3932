/*
 * Scatters count copies of prefab over a sphere of the given radius around this object. It retries
 * any point that lands below world height 0. Each copy faces outward with a random roll, and bias
 * reshapes the height before normalising.
 */
using UnityEngine;

public class Stars : MonoBehaviour
{
	public Transform prefab;
	
	public int count;
	
	public float radius;
	
	public float bias;
	
	void Start()
	{
		for (int i = 0; i < count; i++) {
			bool generated = false;
			while (!generated) {
				Vector3 p = Random.onUnitSphere;
				p.y = Mathf.Pow (p.y, bias);
				p.Normalize ();
				p *= radius;
				p = transform.TransformPoint (p);
				if (p.y >= 0) {
					Quaternion q = Quaternion.LookRotation (p - transform.position, Random.onUnitSphere);
					Transform t = (Transform)Instantiate (prefab, p, q);
					t.parent = transform;
					t.gameObject.layer = gameObject.layer;
					generated = true;
				} else {
					generated = false;
				}
			}
		}
	}

	void Update()
	{
	}
}
