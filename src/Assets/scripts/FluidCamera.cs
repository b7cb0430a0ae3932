/*
 * Eases this camera toward cameraTarget's position and rotation every frame, starting exactly on
 * the target.
 */
using UnityEngine;

public class FluidCamera : MonoBehaviour
{
	public Transform cameraTarget;
	
	public float positionDrag;
	
	public float rotationDrag;
	
	void Start()
	{
		transform.position = cameraTarget.position;
		transform.rotation = cameraTarget.rotation;
	}

	void Update()
	{
		// Raising the drag to deltaTime makes the smoothing independent of frame rate: a drag of
		// 0.1 leaves 10% of the gap after one second, however many frames that takes.
		transform.position = Vector3.Lerp(
			cameraTarget.position,
			transform.position, 
			Mathf.Pow(positionDrag, Time.deltaTime)
		);
		transform.rotation = Quaternion.Lerp(
			cameraTarget.rotation,
			transform.rotation,
			Mathf.Pow(rotationDrag, Time.deltaTime)
		);
	}
}
