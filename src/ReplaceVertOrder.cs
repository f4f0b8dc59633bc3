/*
 * Rewrites the vertex index of every point in the AnimationBuilder's TutorialAnimation through the
 * lookup table in _NewVertexOrder.
 */
using UnityEngine;

[RequireComponent(typeof(AnimationBuilder))]
public class ReplaceVertOrder : MonoBehaviour {




    public NewVertexOrder _NewVertexOrder;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


    public void UpdatePoints()
    {
        AnimationBuilder _AniBuild = gameObject.GetComponent<AnimationBuilder>();

        for (int i = 0; i < _AniBuild.TutorialAnimation.Points.Count; i++)
        {

            // Point i's vertex v becomes VertexOrder[v]; a point at vertex 5 moves to
            // VertexOrder[5]. Running this twice remaps twice, and each old index must lie inside
            // VertexOrder.
            _AniBuild.TutorialAnimation.Points[i].Vertex = _NewVertexOrder.VertexOrder[_AniBuild.TutorialAnimation.Points[i].Vertex];


        }
            
            print("Finished");

    }
}
