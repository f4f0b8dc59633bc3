/*
 * Builds an eyeliner mesh from tracked face feature points. The constructor parses a fixed UV
 * table and computes the triangle index list once; each GetRawModel call then asks the native
 * tracker for 20 feature points, runs them through Spline in four groups of five, and turns each
 * curve into a band of vertices offset by Thickness, plus four tip vertices shifted by
 * PointLength. The vertex layout is the contract between GetVertices and GetTriangles: four bands
 * of 26 vertices, which assumes 13 spline points per curve, followed by the tips at 104 to 107.
 * GetMeshFilter wraps GetRawModel to fill a Unity mesh directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class EyelinerGenerator
{
    /// <summary>
    /// Number of tip vertices written to the last slots of the vertex array; GetTriangles also uses
    /// it for the cap count, which is twice this when four bands each get two caps.
    /// </summary>
    private const int POINT_VERTICES = 4;
    private const int ratio = 2;
    private const int nPointsLashLine = 5;
    /// <summary>
    /// UV pairs, read two floats at a time in the constructor and returned unchanged; their pair
    /// count has to equal the vertex count GetVertices produces, since Unity expects one UV per
    /// vertex.
    /// </summary>
    private const string vt = "0.8481 0.3636 0.7933 0.3878 0.7384 0.4121 0.6809 0.4315 0.6176 0.4471 0.5515 0.4577 0.4844 0.457 0.421 0.444 0.3567 0.4216 0.2962 0.3918 0.242 0.3528 0.1917 0.3063 0.1414 0.2599 0.1424 0.2249 0.1927 0.2714 0.2431 0.3178 0.2972 0.3568 0.3577 0.3866 0.422 0.409 0.4854 0.422 0.5526 0.4227 0.6187 0.4121 0.682 0.3965 0.7395 0.3771 0.7943 0.3528 0.8492 0.3286 0.7917 0.6954 0.7442 0.7409 0.6968 0.7864 0.6451 0.8244 0.586 0.8533 0.5226 0.8746 0.4606 0.8863 0.3952 0.8851 0.3315 0.8722 0.2708 0.854 0.2162 0.8319 0.1645 0.8048 0.1127 0.7778 0.1138 0.7428 0.1655 0.7698 0.2172 0.7969 0.2718 0.819 0.3325 0.8372 0.3963 0.8501 0.4617 0.8514 0.5237 0.8396 0.587 0.8183 0.6462 0.7894 0.6978 0.7514 0.7453 0.7059 0.7927 0.6605 0.8492 0.3286 0.7989 0.2906 0.7486 0.2525 0.6947 0.2184 0.6327 0.1854 0.5667 0.1567 0.4982 0.1412 0.4332 0.1436 0.3662 0.1567 0.302 0.1726 0.2472 0.1884 0.1948 0.2067 0.1424 0.2249 0.1434 0.1899 0.1959 0.1717 0.2483 0.1534 0.3031 0.1376 0.3673 0.1217 0.4342 0.1087 0.4992 0.1062 0.5677 0.1217 0.6337 0.1504 0.6958 0.1834 0.7496 0.2175 0.7999 0.2556 0.8502 0.2936 0.7927 0.6605 0.7403 0.6447 0.6878 0.6289 0.634 0.6143 0.5759 0.5984 0.5164 0.5838 0.4584 0.5784 0.3944 0.5889 0.3323 0.6114 0.2728 0.639 0.2182 0.6703 0.166 0.7066 0.1138 0.7428 0.1148 0.7078 0.167 0.6716 0.2192 0.6354 0.2739 0.604 0.3334 0.5764 0.3955 0.5539 0.4594 0.5434 0.5175 0.5488 0.577 0.5634 0.6351 0.5793 0.6888 0.5939 0.7413 0.6097 0.7938 0.6255 0.9195 0.3306 0.072 0.2229 0.8631 0.6624 0.0434 0.7408";
    /// <summary>
    /// Consecutive pairs are split into the two index arrays the native tracker takes; 40 ints give
    /// 20 points, consumed in groups of five per curve.
    /// </summary>
    private int[] points = new[]
        { 3, 12, 12, 10, 3, 2, 12, 6, 3, 8, 3, 11, 12, 9, 3, 1, 12, 5, 3, 7, 3, 12, 12, 12, 3, 4, 12, 8, 3, 8, 3, 11, 12, 11, 3, 3, 12, 7, 3, 7 };

    /// <summary>
    /// Only the field initializer sets this, and the constructor reads it through GetTriangles, so
    /// the triangle list keeps the four-band layout for the object's lifetime.
    /// </summary>
    private bool DrawWholeEye = true;
    private int[] triangles;
    private Vector2[] texCoords;
    
    /// <summary>
    /// These are added directly to spline coordinates; at their default of zero the bands collapse
    /// onto the curve itself and the tips sit on the curve ends.
    /// </summary>
    public float Thickness { get; set; }
    public float WingUpDown { get; set; }
    public float WingLength { get; set; }
    public float PointLength { get; set; }
    
    public EyelinerGenerator()
    {
        var coordinates = vt.Split(' ');

        var tmpCoords = new List<Vector2>();
        for (int i = 0; i < coordinates.Length; i += 2)
        {
            // Assumes an even number of tokens; an odd count reads past the end. The invariant
            // culture keeps '.' as the decimal point whatever the device locale is.
            tmpCoords.Add(new Vector2(float.Parse(coordinates[i], CultureInfo.InvariantCulture), float.Parse(coordinates[i + 1], CultureInfo.InvariantCulture)));
        }

        texCoords = tmpCoords.ToArray();

        // Triangles depend only on DrawWholeEye and the fixed point counts, so they are computed
        // once here while vertices are rebuilt on each GetRawModel call.
        triangles = GetTriangles();
    }

    public void GetRawModel(out Vector3[] vertices, out int vertexCount, out int[] triangles, out int triangleCount,
        out Vector2[] texCoords, out int texCoordsCount)
    {
        // The out parameters must be assigned on every path.
        triangleCount = 0;
        texCoordsCount = 0;

        // Vertices come fresh from the tracker on every call; triangles and UVs are the cached
        // arrays handed out by reference, so a caller writing into them changes later results.
        vertices = GetVertices();
        vertexCount = vertices.Length;
        triangles = this.triangles;
        // The count is of triangles, not indices: 312 indices give 104 triangles.
        triangleCount = triangles.Length / 3;
        texCoords = this.texCoords;
        texCoordsCount = texCoords.Length;
    }

    /// <summary>
    /// Clears the given filter's mesh and fills it from GetRawModel; vertices are assigned before
    /// triangles because Unity checks indices against the current vertex count.
    /// </summary>
    public void GetMeshFilter(MeshFilter filter)
    {
        filter.mesh.Clear();

        int vertexCount, triangleCount, texCoordsCount;
        Vector3[] vertices = null;
        int[] triangles = null;
        Vector2[] texCoords = null;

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
        // The points table holds pairs, so half its length is the number of feature points
        // requested.
        int g_pointsCount = points.Length / 2;

        int[] pointVertexPairsX = new int[g_pointsCount];
        int[] pointVertexPairsY = new int[g_pointsCount];

        for (int i = 0; i < g_pointsCount; i++)
        {
            pointVertexPairsX[i] = points[i * 2];
            pointVertexPairsY[i] = points[i * 2 + 1];
        }

        // Three floats per point, filled by the native call and read back as x, y, z; the code
        // below slices it in chunks of 15 floats, five points each.
        float[] g_pointsBuf = new float[g_pointsCount * 3];

        VisageTrackerNative._getFeaturePoints3DRel(g_pointsCount, pointVertexPairsX, pointVertexPairsY, g_pointsBuf);

        // The first 15 floats are the 5 points of line one.
        var g_points_forLine1 = g_pointsBuf.Take(15).ToList();
        var line1 = new List<float>();
        Spline.CalcSpline(ref g_points_forLine1, ratio, ref line1);

        // Twice the spline's point count k: slots 0 to k-1 hold the curve raised by Thickness in
        // forward order, slots k to 2k-1 the untouched curve in reverse, so slot i and slot 2k-1-i
        // come from the same spline point. With k = 13 that is 26 vertices.
        Vector3[] tmpVert1 = new Vector3[line1.Count * 2 / 3];

        for (int i = 0; i < line1.Count / 3; i++)
        {
            // The raised copy of the first spline point becomes the wing tip, moved by -WingLength
            // in x and lifted by WingUpDown on top of Thickness.
            if (i == 0)
            {
                tmpVert1[tmpVert1.Length - 1 - i] = new Vector3(line1[3 * i], line1[3 * i + 1], line1[3 * i + 2]);
                tmpVert1[i] = new Vector3(line1[3 * i] - WingLength, line1[3 * i + 1] + Thickness + WingUpDown, line1[3 * i + 2]);
            }
            else
            {
                tmpVert1[tmpVert1.Length - 1 - i] = new Vector3(line1[3 * i], line1[3 * i + 1], line1[3 * i + 2]);
                tmpVert1[i] = new Vector3(line1[3 * i], line1[3 * i + 1] + Thickness, line1[3 * i + 2]);
            }
        }

        var g_points_forLine2 = g_pointsBuf.Skip(15).Take(15).ToList();
        var line2 = new List<float>();
        Spline.CalcSpline(ref g_points_forLine2, ratio, ref line2);

        Vector3[] tmpVert2 = new Vector3[line2.Count * 2 / 3];

        // The loop bound comes from line1 while tmpVert2 is sized from line2, so line2 is expected
        // to have the same number of spline points.
        for (int i = 0; i < line1.Count / 3; i++)
        {
            // On this curve the wing sits on the last point, moved by +WingLength in x, mirroring
            // line one's first point.
            if (i == line1.Count / 3 - 1)
            {
                tmpVert2[tmpVert2.Length - 1 - i] = new Vector3(line2[3 * i], line2[3 * i + 1], line2[3 * i + 2]);
                tmpVert2[i] = new Vector3(line2[3 * i] + WingLength, line2[3 * i + 1] + Thickness + WingUpDown, line2[3 * i + 2]);
            }
            else
            {
                tmpVert2[tmpVert2.Length - 1 - i] = new Vector3(line2[3 * i], line2[3 * i + 1], line2[3 * i + 2]);
                tmpVert2[i] = new Vector3(line2[3 * i], line2[3 * i + 1] + Thickness, line2[3 * i + 2]);
            }
        }

        // These stay empty when only the two upper bands are drawn, so they add nothing to the
        // length sums below.
        Vector3[] tmpVert3 = new Vector3[0];
        Vector3[] tmpVert4 = new Vector3[0];

        if (DrawWholeEye)
        {
            var g_points_forLine3 = g_pointsBuf.Skip(30).Take(15).ToList();
            var line3 = new List<float>();
            Spline.CalcSpline(ref g_points_forLine3, ratio, ref line3);

            // Same 2k layout as tmpVert1 but mirrored in thickness: the first half is the curve as
            // computed, the second half a reversed copy lowered by Thickness, since 2 * Thickness
            // / 2 equals Thickness.
            tmpVert3 = new Vector3[line3.Count * 2 / 3];

            for (int i = 0; i < line3.Count / 3; i++)
            {
                tmpVert3[i] = new Vector3(line3[3 * i], line3[3 * i + 1], line3[3 * i + 2]);
            }
            // i runs from 2k-1 down to k while the source index 2k-1-i runs up from 0; with k =
            // 13, slot 25 gets point 0 and slot 13 gets point 12.
            for (int i = line3.Count / 3 * 2 - 1; i > line3.Count / 3 - 1; i--)
            {
                tmpVert3[i] = new Vector3(line3[3 * (line3.Count / 3 * 2 - 1 - i)],
                    line3[3 * (line3.Count / 3 * 2 - 1 - i) + 1] - 2 * Thickness / 2,
                    line3[3 * (line3.Count / 3 * 2 - 1 - i) + 2]);
            }

            var g_points_forLine4 = g_pointsBuf.Skip(45).Take(15).ToList();
            var line4 = new List<float>();
            Spline.CalcSpline(ref g_points_forLine4, ratio, ref line4);

            tmpVert4 = new Vector3[line4.Count * 2 / 3];

            for (int i = 0; i < line4.Count / 3; i++)
            {
                tmpVert4[i] = new Vector3(line4[3 * i], line4[3 * i + 1], line4[3 * i + 2]);
            }
            for (int i = line4.Count / 3 * 2 - 1; i > line4.Count / 3 - 1; i--)
            {
                tmpVert4[i] = new Vector3(line4[3 * (line4.Count / 3 * 2 - 1 - i)],
                    line4[3 * (line4.Count / 3 * 2 - 1 - i) + 1] - 2 * Thickness / 2,
                    line4[3 * (line4.Count / 3 * 2 - 1 - i) + 2]);
            }
        }

        // Bands are laid out back to back, tmpVert1, tmpVert2, tmpVert3, tmpVert4, then the four
        // tip slots; with 26 vertices per band the tips land at 104 to 107, the indices
        // GetTriangles uses.
        Vector3[] g_verticesForTriangulation =
            new Vector3[tmpVert1.Length + tmpVert2.Length + tmpVert3.Length + tmpVert4.Length + POINT_VERTICES];

        // tmpVert2 is copied using tmpVert1's length, so both bands must be the same size.
        for (int i = 0; i < tmpVert1.Length; i++)
        {
            g_verticesForTriangulation[i] = tmpVert1[i];
            g_verticesForTriangulation[i + tmpVert1.Length] = tmpVert2[i];
        }

        if (DrawWholeEye)
        {
            // Likewise tmpVert4 is read using tmpVert3's length.
            for (int i = 0; i < tmpVert3.Length; i++)
            {
                g_verticesForTriangulation[i + tmpVert1.Length + tmpVert2.Length] = tmpVert3[i];
                g_verticesForTriangulation[i + tmpVert1.Length + tmpVert2.Length + tmpVert3.Length] = tmpVert4[i];
            }
        }

        // Tips fill the last four slots in order: line one's first point moved by -PointLength in
        // x, its last point moved by +PointLength, then the same two for line two. Index 2k-1 is
        // the unraised copy of spline point 0 and index k that of point k-1.
        int vertOffset = POINT_VERTICES;

        g_verticesForTriangulation[g_verticesForTriangulation.Length - vertOffset] =
            new Vector3(tmpVert1[line1.Count / 3 * 2 - 1].x - PointLength, tmpVert1[line1.Count / 3 * 2 - 1].y,
                tmpVert1[line1.Count / 3 * 2 - 1].z);
        vertOffset--;
        g_verticesForTriangulation[g_verticesForTriangulation.Length - vertOffset] =
            new Vector3(tmpVert1[line1.Count / 3].x + PointLength, tmpVert1[line1.Count / 3].y, tmpVert1[line1.Count / 3].z);
        vertOffset--;
        g_verticesForTriangulation[g_verticesForTriangulation.Length - vertOffset] =
            new Vector3(tmpVert2[line2.Count / 3 * 2 - 1].x - PointLength, tmpVert2[line2.Count / 3 * 2 - 1].y,
                tmpVert2[line2.Count / 3 * 2 - 1].z);
        vertOffset--;
        g_verticesForTriangulation[g_verticesForTriangulation.Length - vertOffset] =
            new Vector3(tmpVert2[line2.Count / 3].x + PointLength, tmpVert2[line2.Count / 3].y, tmpVert2[line2.Count / 3].z);
        vertOffset--;

        return g_verticesForTriangulation;
    }

    /// <summary>
    /// Builds each band as a strip of 24 triangles that pairs vertex offset+i with offset+25-i,
    /// walking both halves toward the middle, then adds two caps joining the band's end pairs to
    /// tip vertices. For the first band, step 0 gives (1, 0, 25), step 1 gives (25, 24, 1) and
    /// moves on to the pair 1 and 24.
    /// </summary>
    private int[] GetTriangles()
    {
        // The band count, not the spline ratio. It is 4 when the whole eye is drawn, so the point
        // vertices start at 4 * 13 * 2 = 104.
        int bandCount = DrawWholeEye ? 2 * 2 : 2;

        // Two caps per band, so 8 with four bands; the array then holds 3 * (12 * 2 * 4 + 8) = 312
        // indices, exactly 26 triangles per band.
        int pointTriangles = DrawWholeEye ? 2 * POINT_VERTICES : POINT_VERTICES;
        // Must match the number of points per spline curve that GetVertices produces, since its
        // band layout is 2 * 13 vertices.
        int nPointsLine = 13;
        int nPointsLine3 = 13;

        List<int> usedIndexes = new List<int>();

        int offset = 0;
        int cur = offset;
        // The partner of vertex 0 in the reversed half, 25 for a 13-point curve.
        int negCur = nPointsLine * 2 - 1;
        int indx = 0;

        int[] triangles = new int[3 * ((nPointsLine - 1) * 2 * bandCount + pointTriangles)];

        // Even steps use the current pair, odd steps close the quad and then move both ends
        // inward, so 24 steps cover the 12 quads between 13 pairs.
        for (int i = 0; i < (nPointsLine - 1) * 2; i++, indx++)
        {
            if (i % 2 == 0)
            {
                triangles[3 * i + 0] = cur + 1;
                triangles[3 * i + 1] = cur;
                triangles[3 * i + 2] = negCur;
            }
            else
            {
                triangles[3 * i + 0] = negCur;
                triangles[3 * i + 1] = negCur - 1;

                triangles[3 * i + 2] = cur + 1;
                cur++;
                negCur--;
            }
            if (!usedIndexes.Contains(triangles[3 * i + 0]))
                usedIndexes.Add(triangles[3 * i + 0]);
            if (!usedIndexes.Contains(triangles[3 * i + 1]))
                usedIndexes.Add(triangles[3 * i + 1]);
            if (!usedIndexes.Contains(triangles[3 * i + 2]))
                usedIndexes.Add(triangles[3 * i + 2]);
        }

        // Start cap: raised point 0 (the wing tip), tip vertex 104 and its unraised partner 25.
        triangles[3 * indx] = offset;
        triangles[3 * indx + 1] = bandCount * nPointsLine * 2;
        triangles[3 * indx + 2] = nPointsLine * 2 - 1;
        indx++;

        // After the loop cur is 12 and negCur is 13, the band's last pair, so this cap meets tip
        // vertex 105.
        triangles[3 * indx] = cur;
        triangles[3 * indx + 1] = negCur;
        triangles[3 * indx + 2] = bandCount * nPointsLine * 2 + 1;
        indx++;

        usedIndexes.Sort();

        // The second band starts at vertex 26, and its partner end is 26 + 25 = 51.
        offset += nPointsLine * 2;
        cur = offset;
        negCur = cur + nPointsLine * 2 - 1;
        int n = 0;

        // Triangle numbering continues after indx, which is 26 (24 strip triangles plus 2 caps),
        // so this band starts at triangle 26.
        for (; n < (nPointsLine - 1) * 2; n++)
        {
            if (n % 2 == 0)
            {
                triangles[3 * (indx + n) + 0] = cur + 1;
                triangles[3 * (indx + n) + 1] = cur;
                triangles[3 * (indx + n) + 2] = negCur;
            }
            else
            {
                triangles[3 * (indx + n) + 0] = negCur;
                triangles[3 * (indx + n) + 1] = negCur - 1;
                triangles[3 * (indx + n) + 2] = cur + 1;
                cur++;
                negCur--;
            }
            if (!usedIndexes.Contains(triangles[3 * (indx + n) + 0]))
                usedIndexes.Add(triangles[3 * (indx + n) + 0]);
            if (!usedIndexes.Contains(triangles[3 * (indx + n) + 1]))
                usedIndexes.Add(triangles[3 * (indx + n) + 1]);
            if (!usedIndexes.Contains(triangles[3 * (indx + n) + 2]))
                usedIndexes.Add(triangles[3 * (indx + n) + 2]);
        }

        // Line two's caps use tips 106 and 107, the ones built from line two's ends.
        triangles[3 * (indx + n) + 0] = offset;
        triangles[3 * (indx + n) + 1] = bandCount * nPointsLine * 2 + 2;
        triangles[3 * (indx + n) + 2] = offset + nPointsLine * 2 - 1;
        n++;
        triangles[3 * (indx + n) + 0] = cur;
        triangles[3 * (indx + n) + 1] = negCur;
        triangles[3 * (indx + n) + 2] = bandCount * nPointsLine * 2 + 3;
        n++;

        usedIndexes.Sort();

        // The lower bands start at vertices 52 and 78.
        if (DrawWholeEye)
        {
            offset += nPointsLine * 2;
            cur = offset;
            negCur = cur + nPointsLine3 * 2 - 1;
            int j = 0;

            for (; j < (nPointsLine3 - 1) * 2; j++)
            {
                if (j % 2 == 0)
                {
                    triangles[3 * (indx + n + j) + 0] = cur + 1;
                    triangles[3 * (indx + n + j) + 1] = cur;
                    triangles[3 * (indx + n + j) + 2] = negCur;
                }
                else
                {
                    triangles[3 * (indx + n + j) + 0] = negCur;
                    triangles[3 * (indx + n + j) + 1] = negCur - 1;
                    triangles[3 * (indx + n + j) + 2] = cur + 1;
                    cur++;
                    negCur--;
                }
                if (!usedIndexes.Contains(triangles[3 * (indx + n + j) + 0]))
                    usedIndexes.Add(triangles[3 * (indx + n + j) + 0]);
                if (!usedIndexes.Contains(triangles[3 * (indx + n + j) + 1]))
                    usedIndexes.Add(triangles[3 * (indx + n + j) + 1]);
                if (!usedIndexes.Contains(triangles[3 * (indx + n + j) + 2]))
                    usedIndexes.Add(triangles[3 * (indx + n + j) + 2]);
            }

            // The lower bands reuse the upper tips: line three caps on 104 and 105 here, line four
            // on 106 and 107 below.
            triangles[3 * (indx + n + j) + 0] = offset;
            triangles[3 * (indx + n + j) + 1] = bandCount * nPointsLine * 2;
            triangles[3 * (indx + n + j) + 2] = offset + nPointsLine * 2 - 1;
            j++;
            triangles[3 * (indx + n + j) + 0] = cur;
            triangles[3 * (indx + n + j) + 1] = negCur;
            triangles[3 * (indx + n + j) + 2] = bandCount * nPointsLine * 2 + 1;
            j++;

            usedIndexes.Sort();

            offset += nPointsLine3 * 2;
            cur = offset;
            negCur = cur + nPointsLine3 * 2 - 1;
            int x = 0;

            // The bound uses nPointsLine, which equals nPointsLine3, so this band also gets 24
            // strip triangles.
            for (; x < (nPointsLine - 1) * 2; x++)
            {
                if (x % 2 == 0)
                {
                    triangles[3 * (indx + n + j + x) + 0] = cur + 1;
                    triangles[3 * (indx + n + j + x) + 1] = cur;
                    triangles[3 * (indx + n + j + x) + 2] = negCur;
                }
                else
                {
                    triangles[3 * (indx + n + j + x) + 0] = negCur;
                    triangles[3 * (indx + n + j + x) + 1] = negCur - 1;
                    triangles[3 * (indx + n + j + x) + 2] = cur + 1;
                    cur++;
                    negCur--;
                }
                if (!usedIndexes.Contains(triangles[3 * (indx + n + j + x) + 0]))
                    usedIndexes.Add(triangles[3 * (indx + n + j + x) + 0]);
                if (!usedIndexes.Contains(triangles[3 * (indx + n + j + x) + 1]))
                    usedIndexes.Add(triangles[3 * (indx + n + j + x) + 1]);
                if (!usedIndexes.Contains(triangles[3 * (indx + n + j + x) + 2]))
                    usedIndexes.Add(triangles[3 * (indx + n + j + x) + 2]);
            }

            triangles[3 * (indx + n + j + x) + 0] = offset;
            triangles[3 * (indx + n + j + x) + 1] = bandCount * nPointsLine * 2 + 2;
            triangles[3 * (indx + n + j + x) + 2] = offset + nPointsLine * 2 - 1;
            x++;
            triangles[3 * (indx + n + j + x) + 0] = cur;
            triangles[3 * (indx + n + j + x) + 1] = negCur;
            triangles[3 * (indx + n + j + x) + 2] = bandCount * nPointsLine * 2 + 3;
            x++;

            usedIndexes.Sort();
        }
        // The last cap lands at triangle 103, the final slot of the 104-triangle array.
        return triangles;
    }
}
