/*
 * Scatters count copies of prefab inside a cylinder of the given radius that reaches maxHeight
 * below this object. Each frame it raises them at speed, and any that pass maxHeight above are
 * dropped back by maxHeight, so the column loops endlessly.
 */
using UnityEngine;

public class BubbleGenerator : MonoBehaviour
{
	public Transform prefab;
	
	public float radius;
	
	public int count;
	
	public float maxHeight;
	
	public float speed;
	
	Bubble[] _bubbles;
	
	int _i;
	
	void Start()
	{
		_bubbles = new Bubble[count];
		for (_i = 0; _i < count; _i++) {
			Vector2 v = Random.insideUnitCircle * radius;
			Vector3 offset = new Vector3 (v.x, -Random.value * maxHeight, v.y);

			Transform t = (Transform)Instantiate (prefab, transform.position + offset, Quaternion.identity);
			t.parent = transform;
			_bubbles [_i] = t.gameObject.GetComponent<Bubble> ();
		}			
	}
	
	void Update()
	{
		Vector3 dy = Time.deltaTime * speed * Vector3.up;
		
		for (_i = 0; _i < count; _i++) {
			_bubbles [_i].transform.position += dy;
			
			// The wrap subtracts exactly maxHeight, which keeps the spacing between bubbles
			// unchanged.
			if (_bubbles [_i].transform.position.y > transform.position.y + maxHeight) {
				_bubbles [_i].transform.position -= maxHeight * Vector3.up;
			}
		}
	}
}
