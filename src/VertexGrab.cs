/*
 * Each frame, caches the vertex positions of a master mesh and a slave mesh. Check then writes
 * into the _NewVertexOrder asset, for each master vertex, the index of the slave vertex at the
 * same position. Check needs Update to have run at least once so the arrays exist.
 */
using UnityEngine;

public class VertexGrab : MonoBehaviour {

    [Header("Master Object (the original object)")]
    public SkinnedMeshRenderer _Master;
    Vector3[] _MasterVertices;
    int[] _MasterID;
    public int _MasterCount;

    [Header("Slave Object (the updated object)")]
    public SkinnedMeshRenderer _Slave;
    Vector3[] _SlaveVertices;
    int[] _SlaveID;
    public int _SlaveCount;

    [Header("Output Asset")]
    public NewVertexOrder _NewVertexOrder;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        Mesh _MasterMesh = _Master.sharedMesh;
        _MasterCount = _MasterMesh.vertexCount;
        _MasterVertices = _MasterMesh.vertices;



        Mesh _SlaveMesh = _Slave.sharedMesh;
        _SlaveCount = _SlaveMesh.vertexCount;
        _SlaveVertices = _SlaveMesh.vertices;

       
    }

    public void Check()
    {
        // The table has one entry per master vertex, so it can be indexed by original vertex
        // number.
        _NewVertexOrder.VertexOrder = new int[_MasterVertices.Length];

        for (int masterIndex = 0 ; masterIndex < _MasterCount ; masterIndex++ )
        {

            for (int slaveIndex = 0; slaveIndex < _SlaveCount; slaveIndex++)
            {

                // Unity's Vector3 equality tolerates tiny differences. If several slave vertices
                // match, the last one wins, and a master vertex with no match keeps 0.
                if (_MasterVertices[masterIndex] == _SlaveVertices[slaveIndex])
                {
                    _NewVertexOrder.VertexOrder[masterIndex] = slaveIndex;
                }

            }
        }

        print("Finished");
    }

   
}
