using UnityEngine;

public class Bubble : MonoBehaviour
{
	public float period;
	
	public Vector3 scale1;
	
	public Vector3 scale2;
	
	float _offset;
	
	// Use this for initialization
	void Start()
	{
		// A random phase in 0..6, about one sine cycle, keeps bubbles from pulsing in step.
		_offset = Random.value * 6;
	}
	
	// Update is called once per frame
	void Update()
	{
		transform.localScale = Vector3.Lerp (scale1, scale2, Mathf.Sin (Time.time * period + _offset) * 0.5f + 0.5f);
	}
}
