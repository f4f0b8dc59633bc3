/*
 * Regenerates this object's mesh on every frame from an EyelashesGenerator: the MeshFilter's mesh
 * is cleared, GetRawModel supplies vertex, triangle and UV arrays, and they are written back
 * before normals and bounds are recomputed.
 */
using System.Collections.Generic;
using UnityEngine;

public class Eyelash : MonoBehaviour {    
    private EyelashesGenerator generator = new EyelashesGenerator();
	public float WingWidth{ get; set;}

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

        Debug.Log("vertices " + filter.mesh.vertices.Length);
        Debug.Log("triangles " + filter.mesh.triangles.Length);

        // Vertices go in before triangles because Unity checks triangle indices against the
        // current vertex count when they are assigned.
        filter.mesh.vertices = vertices;
        filter.mesh.triangles = triangles;
        filter.mesh.uv = texCoords;
        
        filter.mesh.RecalculateNormals();
        filter.mesh.RecalculateBounds();
    }
}
