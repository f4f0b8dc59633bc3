/*
 * Gives the world-space position of the last vertex in the tutorial animation's point list,
 * reading that vertex from the target's shared mesh and transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationBuilder : MonoBehaviour
{
    public AnimationController AnimationHandler;
    public SkinnedMeshRenderer Target;
    public TutorialAnimationAsset TutorialAnimation;

    public Vector3 GetLastPoint()
    {
        List<VertexData> points = TutorialAnimation.Points;
        return Target.gameObject.transform.TransformPoint(Target.sharedMesh.vertices[points[points.Count - 1].Vertex]);
    }
}
