/*
 * Base for components that rebuild a MeshFilter's mesh: Start gives the filter a new Mesh, and the
 * public calls then forward to virtual hooks that subclasses override.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class ARBase : MonoBehaviour
{
    protected MeshFilter _meshFilter;
    protected int _vertexCount;
    protected int _triangleCount;
    protected int _texCoordsCount;
    protected Vector3[] _vertices;
    protected int[] _triangles;
    protected Vector2[] _texCoords;

    private void Start()
    {
        _meshFilter = GetComponent<MeshFilter>();
        _meshFilter.mesh = new Mesh();
        _onStart();
    }

    public void Clear()
    {
        // This needs _meshFilter from Start, so calling Clear earlier throws.
        _meshFilter.mesh.Clear();
        _onClear();
    }

    public void UpdateMesh()
    {
        _onUpdate();
    }

    public void SetColour(Color colour)
    {
        _setColour(colour);
    }

    protected virtual void _onStart()
    {
    }

    protected virtual void _onClear()
    {
    }

    protected virtual void _onUpdate()
    {
        // Subclasses call this first and then refill these arrays through out parameters.
        _vertices = null;
        _triangles = null;
        _texCoords = null;
    }

    protected virtual void _setColour(Color colour)
    {
    }
}
