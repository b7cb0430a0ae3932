/*
 * Copies another camera's rotation onto this one every frame.
 */
using UnityEngine;

public class MatchCamera : MonoBehaviour
{
	public Transform otherCamera;
	
	void Start()
	{
		
	}

	void Update()
	{
		transform.rotation = otherCamera.rotation;
	}
}
