using UnityEngine;
using System.Collections.Generic;

public class FixAspect : MonoBehaviour {

	public GameObject cube;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	Vector3[] GetVerticesInChildren(GameObject go)
	{
		MeshFilter[] meshFilters = go.GetComponentsInChildren<MeshFilter>();
		List<Vector3> verts = new List<Vector3>();
		foreach (var meshFilter in meshFilters)
		{
			// Vertices stay in each mesh's own local space. Reading .mesh gives each filter its
			// own mesh instance.
			verts.AddRange(meshFilter.mesh.vertices);
		}
		return verts.ToArray();
	}
}
