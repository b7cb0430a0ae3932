/*
 * Builds the track surface as one child object per segment. Each child holds a four-sided tube
 * spanning z/segments to (z+1)/segments, using this object's layer and materials. The start prefab
 * is then placed at startOffset along the track.
 */
using UnityEngine;

[RequireComponent(typeof(MoebiusDefinition))]
public class MoebiusMesh : MonoBehaviour
{
	public float u0;
	
	public float u1;
	
	public float u2;
	
	public float u3;
	
	public float u4;
	
	public Transform startPrefab;
	
	public float startOffset;
	
	MoebiusDefinition _definition;

	// Use this for initialization
	void Start()
	{
		_definition = GetComponent<MoebiusDefinition> ();
		
		// Create a mesh for each segment
		for (int z = 0; z < _definition.segments; z++) {
			
			// Vertices
			Vector3[] vertices = new Vector3[10];

			// UVs
			Vector2[] uvs = new Vector2[10];
			
			// Faces
			int[] indices = new int[24];
			
			// Segment vertices
			for (int j = 0; j <= 1; j++) {
				// Each ring gets five vertices: the four cross-section corners plus a repeat of
				// the first corner, so the closing face can use its own u4 texture seam. Ring j=0
				// fills indices 0-4 and ring j=1 fills indices 5-9.
				vertices [j * 5] = _definition.MoebiusToLocal (-1, 1, (float)(z + j) / _definition.segments);
				vertices [j * 5 + 1] = _definition.MoebiusToLocal (1, 1, (float)(z + j) / _definition.segments);
				vertices [j * 5 + 2] = _definition.MoebiusToLocal (1, -1, (float)(z + j) / _definition.segments);
				vertices [j * 5 + 3] = _definition.MoebiusToLocal (-1, -1, (float)(z + j) / _definition.segments);
				vertices [j * 5 + 4] = vertices [j * 5];
				uvs [j * 5] = new Vector2 (u0, j);
				uvs [j * 5 + 1] = new Vector2 (u1, j);
				uvs [j * 5 + 2] = new Vector2 (u2, j);
				uvs [j * 5 + 3] = new Vector2 (u3, j);
				uvs [j * 5 + 4] = new Vector2 (u4, j);
			}
			
			// Segment triangle indices
			for (int i = 0; i < 4; i++) {
				int j = i * 6;
				// Face i joins corners i and i+1 of both rings with two triangles.
				indices [j] = GetVertexIndex (0, i);
				indices [j + 1] = GetVertexIndex (1, i);
				indices [j + 2] = GetVertexIndex (1, i + 1);
				indices [j + 3] = GetVertexIndex (0, i);
				indices [j + 4] = GetVertexIndex (1, i + 1);
				indices [j + 5] = GetVertexIndex (0, i + 1);
			}

			MeshRenderer renderer = GetComponent<MeshRenderer> ();
			GameObject g = new GameObject ();
			g.layer = this.gameObject.layer;
			g.transform.parent = this.transform;
			g.transform.position = this.transform.position;
			MeshFilter f = g.AddComponent<MeshFilter> ();
			MeshRenderer r = g.AddComponent<MeshRenderer> ();
			// The new pieces copy materials from this object's own MeshRenderer, so one must be
			// present.
			r.sharedMaterials = renderer.sharedMaterials;

			// Mesh descriptor
			Mesh m = new Mesh ();
			m.vertices = vertices;
			m.uv = uvs;
			m.triangles = indices;

			// Fix normals & bounds
			m.RecalculateBounds ();
			// Normals come from the triangles, so the triangles must be assigned first. Because
			// corner 0 is duplicated as corner 4, the normals stay unsmoothed across that seam.
			m.RecalculateNormals ();
			
			// Assign to mesh component
			f.mesh = m;
			
		}
		
		// Place start
		Transform s = (Transform)Instantiate (startPrefab);
		s.parent = transform;
		// The start sits on the strip's centre line, oriented to the track frame there.
		s.localPosition = _definition.MoebiusToLocal (0, 0, startOffset);
		s.localRotation = _definition.RotationAt (startOffset, 0);
		
	}
	
	int GetVertexIndex(int argZ, int argAngle)
	{
		// This file only ever passes rings 0 and 1. With two or more segments the result is
		// ring*5+corner, so ring 1, corner 2 gives 7.
		if (argZ < _definition.segments) {
			return argZ * 5 + argAngle;
		} else {
			Debug.Log (argZ);
			return GetVertexIndex (argZ - _definition.segments, argAngle + 2);
		}
	}

	// Update is called once per frame
	void Update()
	{
	}
}
