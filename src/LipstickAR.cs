/*
 * Rebuilds a lip mesh every update from a LipStickGenerator and shows it with the attached
 * MeshRenderer. _onStart creates the generator. _onUpdate copies the thickness and edge-width
 * values into it, reads its raw arrays and replaces the mesh's vertices, triangles and UVs before
 * recalculating normals and bounds. Colour changes tint the renderer's material.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class LipstickAR : ARBase
{
    public float LowerLipThickness;
    MeshRenderer _meshRenderer;
    LipStickGenerator _generator;
    public float UpperLipThickness = 0.0008f;
    public float EdgeWidth = 0.005f;

    protected override void _onStart()
    {
        base._onStart();

        _meshRenderer = GetComponent<MeshRenderer>();
        _generator = new LipStickGenerator();
    }

    protected override void _onUpdate()
    {
        base._onUpdate();

        // Copied every update, so edits to these fields take effect while running.
        _generator.UpperLipThickness = UpperLipThickness;
        _generator.LowerLipThickness = LowerLipThickness;
        _generator.EdgeWidth = EdgeWidth;

        _generator.GetRawModel(out _vertices, out _vertexCount, out _triangles, out _triangleCount, out _texCoords,out _texCoordsCount);

        _meshFilter.mesh.vertices = _vertices;
        _meshFilter.mesh.triangles = _triangles;
        _meshFilter.mesh.uv = _texCoords;
        _meshFilter.mesh.RecalculateNormals();
        _meshFilter.mesh.RecalculateBounds();
    }

    protected override void _setColour(Color colour)
    {
        base._setColour(colour);
        // Renderer.material gives this renderer its own material instance, so the tint affects
        // only this renderer.
        _meshRenderer.material.color = colour;
    }
}
