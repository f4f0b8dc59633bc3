/*
 * Rebuilds the inherited mesh from an EyelashesGenerator, created in _onStart, each time
 * UpdateMesh runs.
 */
using UnityEngine;

public class EyelashAR : ARBase
{
    private EyelashesGenerator _eyelashGen;

    public float WingWidth { get; set; }

    protected override void _onStart()
    {
        base._onStart();
        _eyelashGen = new EyelashesGenerator();
    }

    protected override void _onUpdate()
    {
        base._onUpdate();
        _eyelashGen.GetRawModel(out _vertices, out _vertexCount, out _triangles, out _triangleCount, out _texCoords, out _texCoordsCount);
        _meshFilter.mesh.vertices = _vertices;
        _meshFilter.mesh.triangles = _triangles;
        _meshFilter.mesh.uv = _texCoords;
        // Normals and bounds are recomputed after each geometry change so that lighting and
        // culling follow the new shape.
        _meshFilter.mesh.RecalculateNormals();
        _meshFilter.mesh.RecalculateBounds();
    }
}
