/*
 * Builds a mesh over the lips from 26 tracked feature points. The constructor parses a fixed UV
 * table and builds the triangle list once; each GetRawModel call fetches the points from the
 * native tracker, splits them into four curves of seven, seven, seven and five points, pushes the
 * curve ends apart by EdgeWidth, smooths each with Spline and stores the results back to back. The
 * first curve's interior is lifted by UpperLipThickness and the fourth's lowered by
 * LowerLipThickness, with end points left in place. GetTriangles stitches curves one and two, and
 * three and four, into strips that assume 25 spline points per curve.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class LipStickGenerator
{
    /// <summary>
    /// UV pairs read in order by the constructor; the pair count has to match the vertex count from
    /// GetVertices.
    /// </summary>
    private const string vt = "0.9827 0.5596 0.9166 0.6342 0.8486 0.6501 0.7838 0.6655 0.7272 0.6798 0.6882 0.6928 0.655 0.7064 0.6242 0.7168 0.5923 0.7204 0.5684 0.7159 0.5447 0.7071 0.5208 0.6983 0.4966 0.6943 0.4711 0.6978 0.445 0.706 0.4193 0.7147 0.3949 0.7195 0.3667 0.7181 0.3422 0.7116 0.3159 0.7021 0.2826 0.692 0.2278 0.6782 0.1629 0.6618 0.094 0.6443 0.0269 0.5684 0.0269 0.5684 0.0467 0.5695 0.066 0.5709 0.0864 0.5719 0.1095 0.5722 0.1598 0.57 0.2188 0.5655 0.2806 0.5599 0.3389 0.5545 0.3816 0.5498 0.4233 0.5445 0.4644 0.54 0.5053 0.5377 0.5434 0.5388 0.5807 0.5419 0.6187 0.5457 0.6586 0.5484 0.7154 0.5495 0.7768 0.5494 0.8362 0.5493 0.8874 0.5506 0.9141 0.5524 0.9377 0.5547 0.9599 0.5572 0.9827 0.5596 0.9824 0.4634 0.9594 0.4612 0.9371 0.4588 0.9135 0.4566 0.887 0.4549 0.8375 0.4538 0.7807 0.454 0.7219 0.4541 0.6666 0.4528 0.6262 0.4494 0.5872 0.4447 0.5486 0.4407 0.5095 0.4395 0.4677 0.4428 0.4259 0.4491 0.3835 0.4563 0.3403 0.4624 0.2814 0.4685 0.2192 0.4741 0.1599 0.4783 0.1093 0.4804 0.0862 0.4802 0.0658 0.4793 0.0464 0.4781 0.0266 0.477 0.0266 0.477 0.0675 0.3814 0.1091 0.3586 0.1507 0.3359 0.1923 0.314 0.2338 0.2938 0.2753 0.2762 0.3119 0.2618 0.3483 0.2479 0.3846 0.2353 0.4211 0.225 0.4578 0.2178 0.4948 0.2149 0.5317 0.2165 0.5688 0.2222 0.6062 0.231 0.6437 0.242 0.6814 0.2545 0.7194 0.2676 0.7625 0.2841 0.8061 0.3034 0.8499 0.3245 0.8939 0.3466 0.9379 0.3686 0.9824 0.4634";
    /// <summary>
    /// Spline ratio for the three seven-point curves; the five-point fourth curve uses
    /// ratioLowerLipDown instead.
    /// </summary>
    private const int ratio = 3;
    private const int ratioLowerLipDown = 5;
    /// <summary>
    /// These describe the tracked input points per curve; GetTriangles declares same-named locals
    /// of 25 that hide them.
    /// </summary>
    private const int nPointsUpperLipUp = 7;
    private const int nPointsUpperLipDown = 7;
    private const int nPointsLowerLipUp = 7;
    private const int nPointsLowerLipDown = 5;

    /// <summary>
    /// Pairs are split into the tracker's two index arrays: 52 ints give 26 points, 78 floats,
    /// sliced as 21, 21, 21 and 15.
    /// </summary>
    private int[] points = new[] { 8, 4, 8, 6, 8, 9, 8, 1, 8, 10, 8, 5, 8, 3, 8, 3, 2, 4, 2, 6, 2, 2, 2, 7, 2, 5, 8, 4, 8, 4, 2, 5, 2, 9, 2, 3, 2, 8, 2, 4, 8, 3, 8, 3, 8, 7, 8, 2, 8, 8, 8, 4 };
    private Vector2[] texCoords;
    private int[] triangles;

    public LipStickGenerator()
    {
        var coordinates = vt.Split(' ');

        var tmpCoords = new List<Vector2>();
        for (int i = 0; i < coordinates.Length; i += 2)
        {
            tmpCoords.Add(new Vector2(float.Parse(coordinates[i], CultureInfo.InvariantCulture), float.Parse(coordinates[i + 1], CultureInfo.InvariantCulture)));
        }

        texCoords = tmpCoords.ToArray();

        // Computed once; only the vertices change between GetRawModel calls.
        triangles = GetTriangles();
    }

    public float UpperLipThickness { get; set; }
    public float LowerLipThickness { get; set; }
    public float EdgeWidth { get; set; }

    public void GetRawModel(out Vector3[] vertices, out int vertexCount, out int[] triangles, out int triangleCount,
        out Vector2[] texCoords, out int texCoordsCount)
    {
        triangleCount = 0;
        texCoordsCount = 0;

        vertices = GetVertices();
        vertexCount = vertices.Length;
        triangles = this.triangles;
        // Triangles, not indices: 288 indices give 96 triangles.
        triangleCount = triangles.Length / 3;
        texCoords = this.texCoords;
        texCoordsCount = texCoords.Length;
    }

    public void GetMeshFilter(MeshFilter filter)
    {
        int vertexCount, triangleCount, texCoordsCount;
        Vector3[] vertices = null;
        int[] triangles = null;
        Vector2[] texCoords = null;

        // Clearing first and then setting vertices before triangles keeps Unity's index check from
        // seeing old triangles against new vertices.
        filter.mesh.Clear();

        GetRawModel(
            out vertices, out vertexCount,
            out triangles, out triangleCount,
            out texCoords, out texCoordsCount);

        filter.mesh.vertices = vertices;
        filter.mesh.triangles = triangles;
        filter.mesh.uv = texCoords;
        filter.mesh.RecalculateNormals();
        filter.mesh.RecalculateBounds();
    }

    private Vector3[] GetVertices()
    {
        int g_pointsCount = points.Length / 2;

        int[] pointVertexPairsX = new int[g_pointsCount];
        int[] pointVertexPairsY = new int[g_pointsCount];

        for (int i = 0; i < g_pointsCount; i++)
        {
            pointVertexPairsX[i] = points[i * 2];
            pointVertexPairsY[i] = points[i * 2 + 1];
        }

        float[] g_pointsBuf = new float[g_pointsCount * 3];

        VisageTrackerNative._getFeaturePoints3DRel(g_pointsCount, pointVertexPairsX, pointVertexPairsY, g_pointsBuf);

        // Each point is three floats, so 21 floats are seven points; the fourth slice takes the
        // last five.
        var g_points_forLine1 = g_pointsBuf.Take(21).ToList();
        var g_points_forLine2 = g_pointsBuf.Skip(21).Take(21).ToList();
        var g_points_forLine3 = g_pointsBuf.Skip(42).Take(21).ToList();
        var g_points_forLine4 = g_pointsBuf.Skip(63).Take(15).ToList();

        var line1 = new List<float>();
        var line2 = new List<float>();
        var line3 = new List<float>();
        var line4 = new List<float>();

        // Index 0 and Count - 3 are the x of the first and last points, so EdgeWidth stretches
        // each curve along x before it is smoothed.
        g_points_forLine1[0] = g_points_forLine1[0] - EdgeWidth;
        g_points_forLine1[g_points_forLine1.Count - 3] = g_points_forLine1[g_points_forLine1.Count - 3] + EdgeWidth;

        // The signs flip on the second curve of each pair, matching the reversed order in which
        // GetTriangles walks it.
        g_points_forLine2[0] = g_points_forLine2[0] + EdgeWidth;
        g_points_forLine2[g_points_forLine2.Count - 3] = g_points_forLine2[g_points_forLine2.Count - 3] - EdgeWidth;

        g_points_forLine3[0] = g_points_forLine3[0] - EdgeWidth;
        g_points_forLine3[g_points_forLine3.Count - 3] = g_points_forLine3[g_points_forLine3.Count - 3] + EdgeWidth;

        g_points_forLine4[0] = g_points_forLine4[0] + EdgeWidth;
        g_points_forLine4[g_points_forLine4.Count - 3] = g_points_forLine4[g_points_forLine4.Count - 3] - EdgeWidth;

        // The fourth curve has five input points and uses ratioLowerLipDown instead of ratio;
        // GetTriangles expects every curve to come out with 25 points.
        Spline.CalcSpline(ref g_points_forLine1, ratio, ref line1);
        Spline.CalcSpline(ref g_points_forLine2, ratio, ref line2);
        Spline.CalcSpline(ref g_points_forLine3, ratio, ref line3);
        Spline.CalcSpline(ref g_points_forLine4, ratioLowerLipDown, ref line4);

        Vector3[] g_verticesForTriangulationUpper = new Vector3[(line1.Count + line2.Count) / 3];
        Vector3[] g_verticesForTriangulationBottom = new Vector3[(line3.Count + line4.Count) / 3];
        // Curves are stored back to back, so curve two starts at line1.Count / 3 and curves three
        // and four follow; with 25 points each they start at 0, 25, 50 and 75.
        Vector3[] g_verticesForTriangulation = new Vector3[(line1.Count + line2.Count + line3.Count + line4.Count) / 3];

        for (int i = 0; i < line1.Count / 3; i++)
        {
            Vector3 vert;
            // End points keep their tracked height; only the interior points are raised by
            // UpperLipThickness.
            if (i == 0)
            {
                vert = new Vector3(line1[3 * i], line1[3 * i + 1], line1[3 * i + 2]);
            }
            else if (i == line1.Count / 3 - 1)
            {
                vert = new Vector3(line1[3 * i], line1[3 * i + 1], line1[3 * i + 2]);
            }
            else
            {
                vert = new Vector3(line1[3 * i], line1[3 * i + 1] + UpperLipThickness, line1[3 * i + 2]);
            }
            g_verticesForTriangulation[i] = new Vector3(vert.x, vert.y, vert.z);
            g_verticesForTriangulationUpper[i] = new Vector3(vert.x, vert.y, vert.z);
        }

        for (int i = 0; i < line2.Count / 3; i++)
        {
            Vector3 vert = new Vector3(line2[3 * i], line2[3 * i + 1], line2[3 * i + 2]);
            g_verticesForTriangulation[i + line1.Count / 3] = new Vector3(vert.x, vert.y, vert.z);
            g_verticesForTriangulationUpper[i + line1.Count / 3] = new Vector3(vert.x, vert.y, vert.z);
        }
        for (int i = 0; i < line3.Count / 3; i++)
        {
            Vector3 vert = new Vector3(line3[3 * i], line3[3 * i + 1], line3[3 * i + 2]);
            g_verticesForTriangulation[i + (line1.Count + line2.Count) / 3] = new Vector3(vert.x, vert.y, vert.z);
            g_verticesForTriangulationBottom[i] = new Vector3(vert.x, vert.y, vert.z);
        }
        for (int i = 0; i < line4.Count / 3; i++)
        {
            Vector3 vert;
            // Mirror of the first curve: the ends stay put and interior points move down by
            // LowerLipThickness.
            if (i == 0)
            {
                vert = new Vector3(line4[3 * i], line4[3 * i + 1], line4[3 * i + 2]);
            }
            else if (i == line4.Count / 3 - 1)
            {
                vert = new Vector3(line4[3 * i], line4[3 * i + 1], line4[3 * i + 2]);
            }
            else
            {
                vert = new Vector3(line4[3 * i], line4[3 * i + 1] - LowerLipThickness, line4[3 * i + 2]);
            }
            g_verticesForTriangulation[i + (line1.Count + line2.Count + line3.Count) / 3] = new Vector3(vert.x, vert.y, vert.z);
            g_verticesForTriangulationBottom[i + line3.Count / 3] = new Vector3(vert.x, vert.y, vert.z);
        }

        return g_verticesForTriangulation;
    }

    /// <summary>
    /// Stitches curve one to curve two and curve three to curve four as strips of 48 triangles
    /// each, pairing index i of the first curve with the mirrored index of the second; no cap
    /// triangles are added.
    /// </summary>
    private int[] GetTriangles()
    {
        List<int> usedIndexes = new List<int>();

        // These locals hide the class constants of the same names, so the indices below use 25
        // points per curve.
        int nPointsUpperLipUp = 25;
        int nPointsUpperLipDown = 25;
        int nPointsLowerLipUp = 25;
        int nPointsLowerLipDown = 25;

        // (25 - 1) * 2 * 3 twice: 288 indices, 96 triangles.
        int[] triangles = new int[(nPointsUpperLipUp - 1) * 2 * 3 + (nPointsLowerLipUp - 1) * 2 * 3];

        int cur = 0;
        // 24 + 25 = 49, the last vertex of curve two, paired with vertex 0.
        int negCur = nPointsUpperLipUp - 1 + nPointsUpperLipDown;
        int n = 0;

        // Step 0 gives (1, 0, 49), step 1 gives (49, 48, 1) and moves on to the pair 1 and 48;
        // after 48 steps cur is 24 and negCur 25.
        for (; n < (nPointsUpperLipUp - 1) * 2; n++)
        {
            if (n % 2 == 0)
            {
                triangles[3 * n + 0] = cur + 1;
                triangles[3 * n + 1] = cur;
                triangles[3 * n + 2] = negCur;
            }
            else
            {
                triangles[3 * n + 0] = negCur;
                triangles[3 * n + 1] = negCur - 1;
                triangles[3 * n + 2] = cur + 1;
                cur++;
                negCur--;
            }
        }
        usedIndexes.Sort();

        // Curve three starts at vertex 50, and its partner end is 50 + 25 + 25 - 1 = 99.
        cur = nPointsUpperLipUp + nPointsUpperLipDown;
        negCur = cur + nPointsLowerLipUp + nPointsLowerLipDown - 1;

        // n carries on from 48, which is even, so the even/odd alternation lines up with the first
        // strip.
        for (; n < (nPointsUpperLipUp - 1) * 2 + (nPointsLowerLipUp - 1) * 2; n++)
        {
            if (n % 2 == 0)
            {
                triangles[3 * n + 0] = cur + 1;
                triangles[3 * n + 1] = cur;
                triangles[3 * n + 2] = negCur;
            }
            else
            {
                triangles[3 * n + 0] = negCur;
                triangles[3 * n + 1] = negCur - 1;
                triangles[3 * n + 2] = cur + 1;
                negCur--;
                cur++;
            }
        }
        usedIndexes.Sort();
        return triangles;
    }
}
