/*
 * Rebuilds this object's mesh on every frame: the attached MeshFilter's mesh is cleared, an
 * EyeShadowGenerator fills vertex, triangle and UV arrays through GetRawModel, and those arrays
 * are assigned before normals and bounds are recalculated.
 */
using System.Collections.Generic;
using UnityEngine;

public class EyeShadow : MonoBehaviour {

    private EyeShadowGenerator generator = new EyeShadowGenerator();

	public List<GameObject> spheres = new List<GameObject>(); 

	// Use this for initialization
	void Start () {
       
    }
	
	// Update is called once per frame
	void Update () {

        MeshFilter filter = GetComponent<MeshFilter>();

        filter.mesh.Clear();

        int vertexCount, triangleCount, texCoordsCount;
        Vector3[] vertices = null;
        int[] triangles = null;
        Vector2[] texCoords = null;
        
        generator.GetRawModel( 
                out vertices, out vertexCount,
                out triangles, out triangleCount,
                out texCoords, out texCoordsCount);

        // Clear has already run, so these logs report the emptied mesh rather than the arrays
        // about to be set.
        Debug.Log("vertices " + filter.mesh.vertices.Length);
        Debug.Log("triangles " + filter.mesh.triangles.Length);

        filter.mesh.vertices = vertices;
        filter.mesh.triangles = triangles;
        filter.mesh.uv = texCoords;
        
        filter.mesh.RecalculateNormals();
        filter.mesh.RecalculateBounds();
        
    }
}
