/*
 * Reports this racer's distance along the track, the z of its TrackController position, to a
 * shared Places board every frame. Places fills in the marker fields on the first report.
 */
using UnityEngine;

public class HasPlaceMarker : MonoBehaviour
{
	public Places places;
	
	public bool isPlayer;
	
	public Transform markerTransform;

	public MeshFilter markerMeshFilter;
	
	TrackController _trackController;
	
	void Start()
	{
		_trackController = GetComponent<TrackController> ();
	}
	
	void Update()
	{
		places.UpdatePosition (this, _trackController.moebiusPosition.z);
	}
	
	public float z
	{
		get {
			return _trackController.moebiusPosition.z;
		}
	}
}
