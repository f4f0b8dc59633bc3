/*
 * Fills the inherited mesh from an EyeShadowGenerator created in _onStart. Each UpdateMesh copies
 * the generator's raw vertices, triangles and UVs into the mesh.
 */
using UnityEngine;

public class EyeShadowAR : ARBase
{
    private EyeShadowGenerator _eyeShadowGen;

    protected override void _onStart()
    {
        base._onStart();
        _eyeShadowGen = new EyeShadowGenerator();
    }

    protected override void _onUpdate()
    {
        base._onUpdate();
        _eyeShadowGen.GetRawModel(out _vertices, out _vertexCount, out _triangles, out _triangleCount, out _texCoords, out _texCoordsCount);
        // Vertices are assigned before triangles so the indices are checked against the new vertex
        // count.
        _meshFilter.mesh.vertices = _vertices;
        _meshFilter.mesh.triangles = _triangles;
        _meshFilter.mesh.uv = _texCoords;
        _meshFilter.mesh.RecalculateNormals();
        _meshFilter.mesh.RecalculateBounds();
    }
}
