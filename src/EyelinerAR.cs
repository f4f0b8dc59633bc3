/*
 * Rebuilds the inherited mesh from an EyelinerGenerator and pushes the wing, thickness and point
 * settings into the generator before each rebuild.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class EyelinerAR : ARBase
{
    public float WingUpDown;
    public float WingLength;
    public float Thickness = 0.0015f;
    public float PointLength = 0.003f;

    private EyelinerGenerator _eyelinerGen;

    protected override void _onStart()
    {
        base._onStart();
        _eyelinerGen = new EyelinerGenerator();
    }

    protected override void _onUpdate()
    {
        base._onUpdate();

        // These values are copied on every update, so changes to the public fields show on the
        // next UpdateMesh call.
        _eyelinerGen.WingUpDown = WingUpDown;
        _eyelinerGen.WingLength = WingLength;
        _eyelinerGen.Thickness = Thickness;
        _eyelinerGen.PointLength = PointLength;

        _eyelinerGen.GetRawModel(out _vertices, out _vertexCount, out _triangles, out _triangleCount, out _texCoords, out _texCoordsCount);
        _meshFilter.mesh.vertices = _vertices;
        _meshFilter.mesh.triangles = _triangles;
        _meshFilter.mesh.uv = _texCoords;
        // The second UV set receives the same coordinates as the first.
        _meshFilter.mesh.uv2 = _texCoords;
        _meshFilter.mesh.RecalculateNormals();
        _meshFilter.mesh.RecalculateBounds();
    }
}
