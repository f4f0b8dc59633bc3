/*
 * Serializable path point: a vertex index, its cached position and per-point changes; BuildPoint
 * caches the vertex in world space, BuildLocalPoint in mesh space.
 */
using System;
using UnityEngine;


[Serializable]
public class VertexData
{
    public int Vertex;
    public Vector3 Point;
    public bool HasAdvancedAnimation = false;
    public AnimationData AnimationUpdates = new AnimationData();

    public VertexData(int vertex)
    {
        Vertex = vertex;
    }

    public void BuildPoint(Transform t, Mesh m)
    {
        Point = t.TransformPoint(m.vertices[Vertex]);
    }

    public void BuildLocalPoint(Mesh m)
    {
        Point = m.vertices[Vertex];
    }
}
