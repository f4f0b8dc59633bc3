/*
 * This converts interleaved screen coordinates into 3D or 2D feature points through native tracker
 * calls. Each public method splits the input x0,y0,x1,y1,… into separate x and y arrays and sizes
 * an output buffer for the native call. It then unpacks that buffer into vectors with the x axis
 * negated.
 */
using UnityEngine;

public class VisageHelper
{
    public static Vector3[] GetFeaturePoints3D(int[] points)
    {
        // Integer division drops an odd trailing value. For example, an input of length 5 gives 2
        // points, and points[4] is ignored.
        int pointCount = points.Length / 2;
        var pointsX = new int[pointCount];
        var pointsY = new int[pointCount];
        for (var i = 0; i < pointCount; i++)
        {
            pointsX[i] = points[i*2];
            pointsY[i] = points[i*2 + 1];
        }
        float[] pointsOut = new float[pointCount*3];

        // The native call fills pointsOut with pointCount consecutive x,y,z triples.
        VisageTrackerNative._getFeaturePoints3D(pointCount, pointsX, pointsY, pointsOut);

        return _toVector3Array(pointsOut);
    }

    /// <summary>
    /// This works the same way as GetFeaturePoints3D but calls the native relative variant.
    /// </summary>
    public static Vector3[] GetFeaturePoints3DRelative(int[] points)
    {
        int pointCount = points.Length / 2;
        var pointsX = new int[pointCount];
        var pointsY = new int[pointCount];
        for (var i = 0; i < pointCount; i++)
        {
            pointsX[i] = points[i*2];
            pointsY[i] = points[i*2 + 1];
        }
        float[] pointsOut = new float[pointCount*3];

        // The native call fills pointsOut with pointCount consecutive x,y,z triples.
        VisageTrackerNative._getFeaturePoints3DRel(pointCount, pointsX, pointsY, pointsOut);

        return _toVector3Array(pointsOut);
    }

    public static Vector2[] GetFeaturePoints2D(int[] points)
    {
        int pointCount = points.Length / 2;
        var pointsX = new int[pointCount];
        var pointsY = new int[pointCount];
        for (var i = 0; i < pointCount; i++)
        {
            pointsX[i] = points[i*2];
            pointsY[i] = points[i*2 + 1];
        }
        // The buffer holds two floats per point because the 2D call writes pairs instead of
        // triples.
        float[] pointsOut = new float[pointCount*2];
        // The native call fills pointsOut with pointCount consecutive x,y pairs.
        VisageTrackerNative._getFeaturePoints2D(pointCount, pointsX, pointsY, pointsOut);
        return _toVector2Array(pointsOut);
    }

    static Vector3[] _toVector3Array(float[] points)
    {
        // There is one vector per complete triple, and any leftover floats are ignored.
        var v3 = new Vector3[points.Length / 3];
        for (var i = 0; i < v3.Length; i++)
        {
            // Only x is negated, so the triple (1, 2, 3) becomes (-1, 2, 3).
            v3[i] = new Vector3(-points[i*3], points[i*3 + 1], points[i*3 + 2]);
        }
        return v3;
    }

    static Vector2[] _toVector2Array(float[] points)
    {
        var v2 = new Vector2[points.Length / 2];
        for (var i = 0; i < v2.Length; i++)
        {
            // As in the 3D case, x is mirrored, so the pair (4, 5) becomes (-4, 5).
            v2[i] = new Vector2(-points[i*2], points[i*2+1]);
        }
        return v2;
    }
}
