/*
 * Copies the tracked face model from the native tracker into the inherited mesh on each update. It
 * reuses fixed-size buffers passed to the native call and reallocates the mesh arrays only when
 * the counts change.
 */
using UnityEngine;

public class FaceAR : ARBase
{
    /// <summary>
    /// The buffers allow 1024 vertices and 2048 triangles, which is 3072 vertex floats and 6144
    /// triangle indices.
    /// </summary>
    const int MAX_V = 1024;
    const int MAX_F = MAX_V * 2;

    private float[] _rawVerts;
    private int[] _rawTriangles;
    private Vector2[] _rawUVs;
    private float[] _tempCoords;

    protected override void _onStart()
    {
        base._onStart();
        _rawVerts = new float[MAX_V * 3];
        _rawTriangles = new int[MAX_F * 3];
        _tempCoords = new float[MAX_F];
        // Empty arrays make the first update allocate arrays sized to the tracked counts.
        _vertices = new Vector3[0];
        _triangles = new int[0];
        _texCoords = new Vector2[0];

    }

    /// <summary>
    /// This override does not call the base hook, so the arrays survive between frames and are
    /// reused.
    /// </summary>
    protected override void _onUpdate()
    {
        _rawUVs = FaceTracker.Instance.GetUVs();
        VisageTrackerNative._getFaceModel(out _vertexCount, _rawVerts, out _triangleCount, _rawTriangles, _tempCoords);

        if (_vertices.Length != _vertexCount)
        {
            _vertices = new Vector3[_vertexCount];
        }

        for (int i = 0; i < _vertexCount; i++)
        {
            // Positions are packed as x, y, z, so vertex 2 reads floats 6, 7 and 8.
            _vertices[i] = new Vector3(_rawVerts[(i * 3) + 0], _rawVerts[(i * 3) + 1], _rawVerts[(i * 3) + 2]);
        }

        if (_triangles.Length != _triangleCount * 3)
        {
            _triangles = new int[_triangleCount * 3];
        }

        for (int i = 0; i < _triangles.Length; i++)
        {
            _triangles[i] = _rawTriangles[i];
        }

        if (_texCoords.Length != _vertexCount)
        {
            _texCoords = new Vector2[_vertexCount];
        }

        for (int i = 0; i < _vertexCount; i++)
        {
            // This needs GetUVs to return at least _vertexCount entries.
            _texCoords[i] = new Vector2(_rawUVs[i].x,_rawUVs[i].y);
        }

        _meshFilter.mesh.vertices = _vertices;
        _meshFilter.mesh.triangles = _triangles;
        _meshFilter.mesh.uv = _texCoords;
        _meshFilter.mesh.uv2 = _texCoords;
        _meshFilter.mesh.RecalculateNormals();
        _meshFilter.mesh.RecalculateBounds();
    }
}
