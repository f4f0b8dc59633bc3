// Stand-in for Visage|SDK's native face tracker and its camera (VisageTrackerNative, a device). The
// tracker's licence is checked inside the native library and stays in force: no key file ships, so it
// never tracks (_track answers 0) and reports no face; the camera info is a plain camera size. Feature
// points and a face model are given only by a test's own call (SetFeaturePointsForTest, SetFaceModelForTest).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class VisageTrackerNative
{
    static readonly Dictionary<long, float[]> _testPoints = new Dictionary<long, float[]>();

    static float[] _testFaceVertices = new float[0];
    static int[] _testFaceTriangles = new int[0];

    static long _key(int group, int index) { return ((long)group << 32) | (uint)index; }

    public static void _loadVisageVision() { }

    public static void _initTracker(string config, string license)
    {
        Debug.Log("VisageTrackerNative: no licence key file, the tracker will not track");
    }

    public static void _grabFrame() { }

    /// <summary>The tracker's status: always 0 (not tracking).</summary>
    public static int _track() { return 0; }

    public static void _getCameraInfo(out float focus, out int width, out int height)
    {
        focus = 3f;
        width = 640;
        height = 480;
    }

    /// <summary>The head's translation and rotation: no face, so zeros.</summary>
    public static void _get3DData(out float tx, out float ty, out float tz, out float rx, out float ry, out float rz)
    {
        tx = ty = tz = rx = ry = rz = 0f;
    }

    public static void _bindTexture(int texture) { }

    public static void _bindTextureMetal(IntPtr texture) { }

    /// <summary>No face: 0 vertices and 0 triangles, unless a test gave a face model (copied into the buffers).</summary>
    public static void _getFaceModel(out int vertexCount, float[] vertices, out int triangleCount, int[] triangles, float[] texCoords)
    {
        vertexCount = _testFaceVertices.Length / 3;
        triangleCount = _testFaceTriangles.Length / 3;
        Array.Copy(_testFaceVertices, vertices, _testFaceVertices.Length);
        Array.Copy(_testFaceTriangles, triangles, _testFaceTriangles.Length);
    }

    /// <summary>For each of the n points (group[i].index[i]) writes x, y, z at positions[3i..3i+2] if a
    /// test gave that point; other points are left as they are. Answers how many points were found.</summary>
    public static int _getFeaturePoints3DRel(int n, int[] groups, int[] indices, float[] positions)
    {
        int found = 0;
        for (int i = 0; i < n; i++)
        {
            float[] p;
            if (!_testPoints.TryGetValue(_key(groups[i], indices[i]), out p)) continue;
            positions[i * 3] = p[0];
            positions[i * 3 + 1] = p[1];
            positions[i * 3 + 2] = p[2];
            found++;
        }
        return found;
    }

    /// <summary>The points in the camera's space: no face moves the head from the origin (_get3DData answers
    /// zeros), so they are the points relative to the face.</summary>
    public static int _getFeaturePoints3D(int n, int[] groups, int[] indices, float[] positions)
    {
        return _getFeaturePoints3DRel(n, groups, indices, positions);
    }

    /// <summary>The points in the image: each found point's x, y at positions[2i..2i+1], the face seen straight on.</summary>
    public static int _getFeaturePoints2D(int n, int[] groups, int[] indices, float[] positions)
    {
        var xyz = new float[n * 3];
        int found = _getFeaturePoints3DRel(n, groups, indices, xyz);
        for (int i = 0; i < n; i++)
        {
            if (!_testPoints.ContainsKey(_key(groups[i], indices[i]))) continue;
            positions[i * 2] = xyz[i * 3];
            positions[i * 2 + 1] = xyz[i * 3 + 1];
        }
        return found;
    }

    /// <summary>Test hook: the feature point group.index is at (x, y, z), relative to the face.</summary>
    public static void SetFeaturePointsForTest(int group, int index, float x, float y, float z)
    {
        _testPoints[_key(group, index)] = new[] { x, y, z };
    }

    /// <summary>Test hook: the face model is these vertices (x, y, z each) and triangles (three indices each).</summary>
    public static void SetFaceModelForTest(float[] vertices, int[] triangles)
    {
        _testFaceVertices = vertices;
        _testFaceTriangles = triangles;
    }

    /// <summary>Test hook: takes every feature point and the face model a test gave away.</summary>
    public static void ClearFeaturePointsForTest()
    {
        _testPoints.Clear();
        _testFaceVertices = new float[0];
        _testFaceTriangles = new int[0];
    }
}
