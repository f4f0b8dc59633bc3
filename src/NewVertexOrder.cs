using UnityEngine;

[CreateAssetMenu(fileName = "VertexOrder" , menuName = "ZenroNex/Vertex/New Order Reference" , order= 1 )]

public class NewVertexOrder : ScriptableObject {
    public int[] VertexOrder;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
