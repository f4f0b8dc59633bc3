/*
 * Tool that turns a raycast hit on a mesh collider into a vertex index, taking whichever corner of
 * the hit triangle lies nearest the hit point. FindVertexEditor appends that vertex to the
 * attached AnimationBuilder's animation, OnMouseUpdate tracks the hovered vertex and gizmo
 * position, and GetLinePoints returns a segment from the animation's last point to the hovered
 * vertex.
 */
using UnityEngine;

[RequireComponent(typeof(AnimationBuilder))]
public class VertexFinder : MonoBehaviour
{
    public KeyCode MapPointKey = KeyCode.P;
    public KeyCode DrawLineKey = KeyCode.L;

    [HideInInspector]
    public int CurrentVertex = 0;
    [HideInInspector]
    public Vector3 GizmoPos;

    public GameObject newTarget;


    public void FindVertexEditor(RaycastHit hit)
    {
        CurrentVertex = _getVertIndex(hit);
        // A hit without a mesh collider or mesh gives -1, so nothing is added.
        if (CurrentVertex >= 0)
        {
            AnimationBuilder ab = this.gameObject.GetComponent<AnimationBuilder>();
            if (ab.TutorialAnimation != null)
            {
                ab.TutorialAnimation.Points.Add(new VertexData(CurrentVertex));
            }
        }
    }

    public void OnMouseUpdate(RaycastHit hit)
    {
        CurrentVertex = _getVertIndex(hit);

        //set gizmo position for debuging so we can ensure we are clicking on the correct vert
        GizmoPos = hit.point;
    }

    public Vector3[] GetLinePoints(RaycastHit hit)
    {
        // Both ends stay Vector3.zero when the hit has no vertex or the animation has no points.
        Vector3[] pos = new Vector3[2];

        int vertIndex = _getVertIndex(hit);
        if (vertIndex >= 0)
        {
            AnimationBuilder ab = this.gameObject.GetComponent<AnimationBuilder>();
            if (ab.TutorialAnimation != null && ab.TutorialAnimation.Points.Count > 0)
            {
                pos[0] = ab.GetLastPoint();
                GameObject hitObject = hit.collider.gameObject;
                // This cast can't be null here, since _getVertIndex returns 0 or more only for a
                // MeshCollider hit with a mesh.
                Mesh mesh = (hit.collider as MeshCollider).sharedMesh;
                // The start comes from the AnimationBuilder target's mesh, the end from the hit
                // collider's mesh.
                pos[1] = hitObject.transform.TransformPoint(mesh.vertices[vertIndex]);            
            }
        }

        return pos;

    }

    void OnDrawGizmos()
    {
        //Draw a green sphere at the gizmo position
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(GizmoPos, 0.005f);
    }

    /// <summary>
    /// Takes the hit triangle's three corners from the triangle list and returns the vertex of the
    /// corner nearest the hit. For example, triangle 10 with nearest corner 2 gives triangles[32].
    /// </summary>
    int _getVertIndex(RaycastHit hit)
    {
        MeshCollider mc = hit.collider as MeshCollider;
        if (mc != null && mc.sharedMesh != null)
        {
            Mesh mesh = mc.sharedMesh;
            int index = (hit.triangleIndex * 3);

            Vector3[] hitVerts =
            {
                    mesh.vertices[mesh.triangles[index]],
                    mesh.vertices[mesh.triangles[index+1]],
                    mesh.vertices[mesh.triangles[index+2]]
                };
            // Adds the nearest corner's offset, 0 to 2, so index now points at that corner's entry
            // in the triangle list.
            index += _getVert(hit, hitVerts);
            return mesh.triangles[index];
        }

        return -1;
    }

    int _getVert(RaycastHit hit, Vector3[] points)
    {
        int closestIndex = 0;
        Transform objTra = hit.collider.gameObject.transform;
        float closestDist = Vector3.Distance(hit.point, objTra.TransformPoint(points[0]));
        for (int i = 1; i < points.Length; i++)
        {
            // Corners are compared in world space; strict less-than means a tie keeps the earlier
            // corner.
            if (Vector3.Distance(hit.point, objTra.TransformPoint(points[i])) < closestDist)
            {
                closestIndex = i;
                closestDist = Vector3.Distance(hit.point, objTra.TransformPoint(points[i]));
            }
        }

        return closestIndex;
    }
}
