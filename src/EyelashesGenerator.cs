/*
 * Builds a layered mesh from twenty 3D feature points read from the native tracker. The points
 * form four blocks of five, and each block becomes five stacked tiers. Each tier is a spline
 * through the block's five points, shifted in y by a multiple of TierHeight, with one extra wing
 * point added. The constructor parses fixed texture coordinates and builds the triangle index list
 * once. GetVertices queries the tracker again on every GetRawModel or GetMeshFilter call. Vertices
 * are laid out curve by curve with n points each, and the indices stitch neighbouring curves of a
 * block into strips. The vertex layout, the per-curve point count and the index formulas must
 * therefore change together.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;


/// <summary>
/// Only the texture coordinates, the index list, ratio and the four shape properties persist
/// between calls. All tracker positions and spline curves are local to GetVertices.
/// </summary>
public class EyelashesGenerator
{

    #region Model

    /// <summary>
    /// One (u, v) pair per vertex, in the same order GetVertices writes vertices. GetRawModel hands
    /// out this array itself, not a copy.
    /// </summary>
    private Vector2[] texCoords;
    /// <summary>
    /// Three vertex indices per triangle, built once from ratio in the constructor. Every index
    /// points into the array GetVertices returns, so it is only valid while that array keeps its 20
    /// curves of n points.
    /// </summary>
    private int[] triangles;

    /// <summary>
    /// Space-separated floats read two at a time as u then v. The number of pairs must equal the
    /// vertex count GetVertices produces, because both arrays go straight onto the same mesh.
    /// </summary>
    private const string vt = "0.5547 0.467 0.5827 0.4914 0.6115 0.5121 0.6399 0.5226 0.6697 0.5277 0.7078 0.5288 0.7454 0.5236 0.7738 0.5094 0.806 0.4948 0.8794 0.4943 0.9632 0.4911 0.9525 0.5694 0.8828 0.5714 0.8188 0.5725 0.7807 0.5714 0.746 0.5697 0.7078 0.568 0.6702 0.567 0.6412 0.568 0.6123 0.5692 0.5796 0.5694 0.5462 0.5694 0.5429 0.6088 0.5783 0.6088 0.6128 0.6086 0.6419 0.6074 0.6707 0.6064 0.708 0.6074 0.7465 0.6091 0.7846 0.6107 0.8253 0.6117 0.8789 0.6108 0.9354 0.6092 0.9182 0.6489 0.8747 0.6502 0.8317 0.6509 0.7887 0.65 0.747 0.6485 0.7083 0.6468 0.6712 0.6458 0.6425 0.6467 0.6133 0.6479 0.5771 0.6482 0.5397 0.6483 0.5364 0.6877 0.5759 0.6877 0.6139 0.6873 0.6431 0.6861 0.6718 0.6851 0.7087 0.6861 0.7475 0.6878 0.7935 0.6893 0.8382 0.6902 0.8664 0.6897 0.8933 0.6889 0.5547 0.467 0.5844 0.4573 0.6139 0.4487 0.6421 0.4422 0.6708 0.4392 0.7093 0.444 0.747 0.4556 0.7746 0.4759 0.806 0.4948 0.8791 0.4927 0.9632 0.4911 0.9503 0.4023 0.8804 0.4043 0.8166 0.4054 0.7798 0.4042 0.7463 0.4025 0.708 0.4008 0.6703 0.3998 0.6419 0.4008 0.6133 0.402 0.5791 0.4023 0.544 0.4023 0.5375 0.3631 0.5759 0.363 0.6128 0.3627 0.6415 0.3614 0.6698 0.3605 0.7073 0.3615 0.7458 0.3632 0.7823 0.3648 0.8213 0.3659 0.8747 0.365 0.9314 0.3634 0.9125 0.3244 0.8688 0.3257 0.826 0.3264 0.785 0.3254 0.7452 0.3238 0.7066 0.3221 0.6692 0.3211 0.6411 0.3221 0.6123 0.3233 0.5726 0.3237 0.531 0.3238 0.5245 0.2846 0.5694 0.2844 0.6118 0.2839 0.6407 0.2827 0.6687 0.2818 0.7059 0.2828 0.7447 0.2844 0.7883 0.286 0.8307 0.2869 0.8588 0.2865 0.8857 0.2857 0.4678 0.467 0.4434 0.4912 0.4156 0.5129 0.3807 0.5294 0.3447 0.5397 0.3056 0.5397 0.2696 0.5317 0.2463 0.5167 0.2172 0.5021 0.1313 0.5034 0.0321 0.5026 0.0455 0.5884 0.1279 0.5884 0.2027 0.5879 0.2392 0.5861 0.2706 0.5838 0.3077 0.5811 0.3462 0.5791 0.382 0.5792 0.4172 0.5795 0.449 0.5787 0.4791 0.5774 0.4831 0.6167 0.4511 0.618 0.4174 0.6188 0.3819 0.6185 0.3461 0.6184 0.3079 0.6204 0.2704 0.6231 0.2354 0.6254 0.1961 0.6272 0.1334 0.6276 0.0663 0.6276 0.0872 0.6668 0.1392 0.6668 0.1894 0.6665 0.2314 0.6647 0.2703 0.6624 0.308 0.6597 0.3461 0.6577 0.3819 0.6578 0.4176 0.6582 0.4532 0.6573 0.4872 0.656 0.4912 0.6953 0.4552 0.6966 0.4178 0.6975 0.3818 0.6972 0.3461 0.697 0.3082 0.699 0.2701 0.7017 0.2267 0.704 0.1828 0.7058 0.1498 0.706 0.1175 0.7059 0.4678 0.467 0.4382 0.459 0.4068 0.4515 0.3733 0.4442 0.3399 0.441 0.3047 0.4498 0.2722 0.4654 0.2479 0.4848 0.2172 0.5021 0.1312 0.5018 0.0321 0.5026 0.044 0.4108 0.1264 0.4109 0.2011 0.4104 0.2382 0.4085 0.2695 0.4061 0.3034 0.4035 0.3383 0.4015 0.3715 0.4017 0.4054 0.4021 0.4417 0.4012 0.4768 0.3998 0.482 0.3603 0.4437 0.3618 0.4043 0.3627 0.3701 0.3623 0.3369 0.362 0.3024 0.364 0.2685 0.3667 0.2335 0.3691 0.1935 0.3709 0.1308 0.3713 0.0637 0.3712 0.0837 0.3317 0.1356 0.3317 0.1858 0.3314 0.2282 0.3296 0.2668 0.3272 0.3011 0.3246 0.3355 0.3226 0.3686 0.3228 0.4032 0.3233 0.4457 0.3223 0.4873 0.3208 0.4926 0.2813 0.4476 0.2829 0.402 0.2838 0.3671 0.2833 0.334 0.2831 0.2998 0.2851 0.2652 0.2877 0.2223 0.2902 0.1781 0.2919 0.1451 0.2922 0.1129 0.2921";

    /// <summary>
    /// Twenty (group, index) pairs sent to the tracker in this order. GetVertices slices the result
    /// in blocks of five points: the first five feed the center tiers, the next five the right
    /// tiers, then the left, then the right-lower. Within a block, the first and fifth points
    /// become the tier ends and the third sets the flat height.
    /// </summary>
    private int[] points =  { 3,8,12,6, 3,2,12,10, 3,12,3,11, 12,9,3,1, 12,5,3,7,
        3,8,12,8, 3,4,12,12, 3,12,3,11, 12,11,3,3, 12,7,3,7};

    /// <summary>
    /// Passed to every Spline.CalcSpline call and used in GetTriangles as n = 6 + 5 * ratio. The
    /// index formulas assume each six-point control list yields that many curve points; with ratio
    /// 1, n is 11.
    /// </summary>
    private int ratio = 1;
    private const int N_TIER0 = 6;

    /// <summary>
    /// Parses the texture coordinates, precomputes indices and sets default shape values. Neither
    /// step reads the tracker, so construction works without tracked points.
    /// </summary>
    public EyelashesGenerator()
    {
        // Tokens must be separated by single spaces; a doubled space yields an empty token that
        // float.Parse rejects.
        string[] textCoords = vt.Split(' ');
        List<Vector2> texCoordsList = new List<Vector2>();
        // Steps by two to form pairs, which requires an even token count; an odd count would read
        // one past the end of the array on the last pair.
        for (int i = 0; i < textCoords.Length; i = i + 2)
            texCoordsList.Add( new Vector2(float.Parse(textCoords[i], CultureInfo.InvariantCulture), float.Parse(textCoords[i + 1], CultureInfo.InvariantCulture)));
        this.texCoords = texCoordsList.ToArray();
        // Indices depend only on ratio, so one list serves every later vertex update.
        this.triangles = GetTriangles();

        // Defaults are in the same units as the tracker's relative 3D positions, since they are
        // added directly to those coordinates.
        TierHeight = 0.005f;
        TierOuterWidth = 0.0015f;
        TierInnerWidth = 0.00125f;
        WingWidth = 0.02f;
    }

    /// <summary>
    /// Step in y between successive tiers. It is added as +1..+4 times for the center and right
    /// blocks and -1..-4 times for the left and right-lower blocks.
    /// </summary>
    public float TierHeight { get; set; }
    /// <summary>
    /// Shifts the x of tier 1's end at the fifth point away from that point's tracked x. That shift
    /// fixes the slope of the line used to place the same end on tiers 2 to 4, and it forms the
    /// denominator of that slope.
    /// </summary>
    public float TierOuterWidth { get; set; }
    /// <summary>
    /// Same as TierOuterWidth but for tier 1's end at the first point; it is the denominator of the
    /// second slope.
    /// </summary>
    public float TierInnerWidth { get; set; }
    /// <summary>
    /// X distance of the extra wing control point past the fifth point's end. It is scaled by 1,
    /// 0.85, 0.7, 0.55 and 0.35 for tiers 0 to 4, so higher tiers have shorter wings.
    /// </summary>
    public float WingWidth { get; set; }  

    #endregion

    #region Public methods 

    /// <summary>
    /// Every call queries the tracker through GetVertices, so vertices are fresh each time. The
    /// triangles and texCoords outputs are the shared fields, so writing into them changes every
    /// later result.
    /// </summary>
    public void GetRawModel(out Vector3[] vertices, out int vertexCount, out int[] triangles,
        out int triangleCount, out Vector2[] texCoords, out int texCoordsCount)
    {
        triangleCount = 0;
        texCoordsCount = 0;

        vertices = GetVertices();
        vertexCount = vertices.Length;
        triangles = this.triangles;
        // Three indices per triangle; with n = 11 this gives 16 strips of 20, so 320 triangles.
        triangleCount = triangles.Length / 3;
        texCoords = this.texCoords;
        texCoordsCount = texCoords.Length;
    }

    /// <summary>
    /// Rebuilds the MeshFilter's mesh from current tracker positions using the fixed indices and
    /// texture coordinates.
    /// </summary>
    public void GetMeshFilter(MeshFilter filter)
    {
        // Clearing first keeps the old triangle list from being checked against a new vertex array
        // it does not fit.
        filter.mesh.Clear();

        int vertexCount, triangleCount, texCoordsCount;
        Vector3[] vertices = null;
        int[] triangles = null;
        Vector2[] texCoords = null;
        GetRawModel(out vertices, out vertexCount, out triangles, out triangleCount,out texCoords, out texCoordsCount);

        // Vertices go in before triangles because Unity checks assigned triangle indices against
        // the current vertex count.
        filter.mesh.vertices = vertices;
        filter.mesh.triangles = triangles;
        filter.mesh.uv = texCoords;
        // Normals are recalculated only after vertices and triangles are set, so they follow the
        // new positions and the winding chosen in GetTriangles.
        filter.mesh.RecalculateNormals();
        filter.mesh.RecalculateBounds();
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Emits n triangles joining two curves, starting at vertex lowerCounter on one and
    /// upperCounter on the other. Each pair of steps forms one quad. An even step uses two
    /// lower-curve vertices and one upper; an odd step uses one lower and two upper, then advances
    /// both counters. incrementFliped picks the direction each counter moves. windingFliped swaps
    /// the first two indices of every triangle.
    /// </summary>
    private List<int> GetTriangles(int lowerCounter, int upperCounter, int n, bool incrementFliped, bool windingFliped)
    {
        List<int> indices = new List<int>();
        int counter = 0;

        // Lower counter walks down and upper walks up. This joins a curve stored in reverse to the
        // next curve stored forward, whose points meet at the last index of one and the first of
        // the other.
        if (incrementFliped)
        {
            for (;counter < n; counter++)
            {
                // Example with lower 21, upper 22, not winding-flipped. Step 0 emits (20, 21, 22),
                // step 1 emits (20, 22, 23), then lower becomes 20 and upper 23.
                if (counter % 2 == 0)
                {
                    // Swapping the first two indices reverses the triangle's orientation, which
                    // flips its computed normal and its front-facing side.
                    indices.Add(windingFliped == false ? lowerCounter - 1 : lowerCounter);
                    indices.Add(windingFliped == false ? lowerCounter : lowerCounter - 1);
                    indices.Add(upperCounter);
                }
                else
                {
                    indices.Add(windingFliped == false ? lowerCounter - 1 : upperCounter);
                    indices.Add(windingFliped == false ? upperCounter : lowerCounter - 1);
                    indices.Add(upperCounter + 1);
                    // Counters move only after an odd step, so both triangles of a quad share the
                    // same lower pair and upper pair.
                    upperCounter++;
                    lowerCounter--;
                }
            }
        }
        else
        {
            // Lower counter walks up and upper walks down, for a forward curve followed by a
            // reversed one. Example with lower 0, upper 21: (1, 0, 21), then (1, 21, 20), then
            // lower 1 and upper 20.
            for (;counter < n; counter++)
            {
                if (counter % 2 == 0)
                {
                    indices.Add(windingFliped == false ? lowerCounter + 1 : lowerCounter);
                    indices.Add(windingFliped == false ? lowerCounter : lowerCounter + 1);
                    indices.Add(upperCounter);
                }
                else
                {
                    indices.Add(windingFliped == false ? lowerCounter + 1 : upperCounter);
                    indices.Add(windingFliped == false ? upperCounter : lowerCounter + 1);
                    indices.Add(upperCounter - 1);

                    upperCounter--;
                    lowerCounter++;
                }
            }
        }

        // Holds 3 * n ints. With n = 2 * (points - 1), the strip covers every point of both curves
        // exactly once as a quad corner pair.
        return indices;
    }

    /// <summary>
    /// Builds four strips per block (tiers 0-1, 1-2, 2-3, 3-4) for the four blocks in vertex order.
    /// Curves alternate direction within a block, so strips alternate incrementFliped. Each
    /// lowerCounter/upperCounter pair is the first index of the strip, written as a multiple of n.
    /// Curve c occupies vertices c*n to c*n+n-1.
    /// </summary>
    private int[] GetTriangles()
    {
        // Must match the point count of each spline curve; with ratio 1 it is 11, giving 220
        // vertices in all.
        int n = 6 + 5 * ratio;
        List<int> indices = new List<int>();

        //tier -3
        int lowerCounter = 0;
        // Curve 1 is stored reversed, so its last vertex, 2n-1 (21 for n = 11), sits opposite
        // curve 0's first vertex, 0.
        int upperCounter = n * 2 - 1;
        // (n - 1) * 2 triangles are the n - 1 quads between two n-point curves; every strip here
        // uses the same count.
        List<int> tier3 = GetTriangles(lowerCounter, upperCounter, (n - 1) * 2, false, false);
        indices.AddRange(tier3);

        //tier -2
        lowerCounter = upperCounter;
        // Starts at curve 1's last vertex (2n-1) and curve 2's first (2n), which are the same end
        // of the block.
        upperCounter = lowerCounter + 1;
        List<int> tier2 = GetTriangles(lowerCounter, upperCounter, (n - 1) * 2, true, false);
        indices.AddRange(tier2);

        //tier -1
        lowerCounter = upperCounter;
        // With lower 2n, lower * 2 - 1 is 4n-1, the last vertex of reversed curve 3 (43 for n =
        // 11).
        upperCounter = lowerCounter * 2 - 1;
        List<int> tier1 = GetTriangles(lowerCounter, upperCounter, (n - 1) * 2, false, false);
        indices.AddRange(tier1);

        //tier 0
        lowerCounter = upperCounter;
        // Joins curve 3's last vertex 4n-1 to curve 4's first, 4n. This is the block's final
        // strip, so curve 4 has no strip above it.
        upperCounter = lowerCounter + 1;
        List<int> tier0 = GetTriangles(lowerCounter, upperCounter, (n - 1) * 2, true, false);
        indices.AddRange(tier0);
        //tier 1
        lowerCounter = upperCounter + n;
        // (5n - n) * 2 - n - 1 = 7n-1 (76), the last vertex of curve 6. Winding is flipped because
        // this block's tiers step downward, which reverses the orientation its strips would
        // otherwise have.
        upperCounter = (lowerCounter - n) * 2 - n - 1;
        List<int> tier_1 = GetTriangles(lowerCounter, upperCounter, (n - 1) * 2, false, true);
        indices.AddRange(tier_1);

        // Curve 6's last vertex 7n-1 to curve 7's first 7n (76 to 77).
        lowerCounter = upperCounter;
        upperCounter = lowerCounter + 1;
        List<int> tier_2 = GetTriangles(lowerCounter, upperCounter, (n - 1) * 2, true, true);
        indices.AddRange(tier_2);

        //tier 2
        lowerCounter = upperCounter;
        // (7n - 2n) * 2 - n - 1 = 9n-1 (98), the last vertex of curve 8.
        upperCounter = (lowerCounter - 2 * n) * 2 - n - 1;
        List<int> tier_3 = GetTriangles(lowerCounter, upperCounter, (n - 1) * 2, false, true);
        indices.AddRange(tier_3);

        // Curve 8's last vertex 9n-1 to curve 9's first 9n (98 to 99).
        lowerCounter = upperCounter;
        upperCounter = lowerCounter + 1;
        List<int> tier_4 = GetTriangles(lowerCounter, upperCounter, (n - 1) * 2, true, true);
        indices.AddRange(tier_4);

        //tier 3
        lowerCounter = upperCounter + n;
        upperCounter = (lowerCounter - 3 * n) * 2 - 2 * n - 1;
        List<int> tier_5 = GetTriangles(lowerCounter, upperCounter, (n - 1) * 2, false, true);
        indices.AddRange(tier_5);

        // Curve 11's last vertex 12n-1 to curve 12's first 12n.
        lowerCounter = upperCounter;
        upperCounter = lowerCounter + 1;
        List<int> tier_6 = GetTriangles(lowerCounter, upperCounter, (n - 1) * 2, true, true);
        indices.AddRange(tier_6);

        //tier 4
        lowerCounter = upperCounter;
        // (12n - 4n) * 2 - 2n - 1 = 14n-1 (153), the last vertex of curve 13.
        upperCounter = (lowerCounter - 4 * n) * 2 - 2 * n - 1;
        List<int> tier_7 = GetTriangles(lowerCounter, upperCounter, (n - 1) * 2, false, true);
        indices.AddRange(tier_7);

        // Curve 13's last vertex 14n-1 to curve 14's first 14n.
        lowerCounter = upperCounter;
        upperCounter = lowerCounter + 1;
        List<int> tier_8 = GetTriangles(lowerCounter, upperCounter, (n - 1) * 2, true, true);
        indices.AddRange(tier_8);

        //tier 5
        lowerCounter = upperCounter + n;
        upperCounter = (lowerCounter - 5 * n) * 2 - 3 * n - 1;
        List<int> tier_9 = GetTriangles(lowerCounter, upperCounter, (n - 1) * 2, false, false);
        indices.AddRange(tier_9);

        lowerCounter = upperCounter;
        upperCounter = lowerCounter + 1;
        List<int> tier_10 = GetTriangles(lowerCounter, upperCounter, (n - 1) * 2, true, false);
        indices.AddRange(tier_10);

        //tier 6
        lowerCounter = upperCounter;
        // (17n - 6n) * 2 - 3n - 1 = 19n-1 (208), the last vertex of curve 18.
        upperCounter = (lowerCounter - 6 * n) * 2 - 3 * n - 1;
        List<int> tier_11 = GetTriangles(lowerCounter, upperCounter, (n - 1) * 2, false, false);
        indices.AddRange(tier_11);

        // The final strip runs from 19n-1 up through curve 19, ending at 20n-1 (219), the last
        // vertex.
        lowerCounter = upperCounter;
        upperCounter = lowerCounter + 1;
        List<int> tier_12 = GetTriangles(lowerCounter, upperCounter, (n - 1) * 2, true, false);
        indices.AddRange(tier_12);

        // For n = 11 this is 16 strips * 20 triangles * 3 = 960 indices.
        return indices.ToArray();
    }

    /// <summary>
    /// Reads exactly the first five points (15 floats) of pointsForTier and adds height to each y
    /// only. flip reverses the order of the points, not their coordinates. The result is always a
    /// new 15-float list, so callers can edit it without touching the source.
    /// </summary>
    private List<float> GetTier(List<float> pointsForTier, float height, bool flip)
    {
        List<float> vertexList = new List<float>();

        vertexList.AddRange(new List<float>() { pointsForTier[0], pointsForTier[1] + height, pointsForTier[2] });
        vertexList.AddRange(new List<float>() { pointsForTier[3], pointsForTier[4] + height, pointsForTier[5] });
        vertexList.AddRange(new List<float>() { pointsForTier[6], pointsForTier[7] + height, pointsForTier[8] });
        vertexList.AddRange(new List<float>() { pointsForTier[9], pointsForTier[10] + height, pointsForTier[11] });
        vertexList.AddRange(new List<float>() { pointsForTier[12], pointsForTier[13] + height, pointsForTier[14] });


        List<float> flipVertexList = new List<float>();

        if (flip == true)
        {
            // Walks points from last to first, copying each x, y, z triple in its original order.
            for (int i = vertexList.Count / 3 - 1; i >= 0; i--)
            {
                float x = vertexList[3 * i];
                float y = vertexList[3 * i + 1];
                float z = vertexList[3 * i + 2];

                flipVertexList.AddRange(new List<float>() { x, y, z });

            }

            return flipVertexList;
        }
        else
            return vertexList;

    }

    /// <summary>
    /// For each of the four blocks, builds five control lists, adds a wing point and runs the
    /// spline. It then packs all 20 curves into one array in the fixed order the index list
    /// expects: center, left, right, right-lower.
    /// </summary>
    private Vector3[] GetVertices()
    {
        // Forty ints give 20 points.
        int pointCount = points.Length / 2;
        int[] pointGroups = new int[pointCount];
        int[] pointIndices = new int[pointCount];
        for (int i = 0; i < pointCount; i++)
        {
            // Even entries are group numbers and odd entries are indices within the group, passed
            // to the tracker as two parallel arrays.
            pointGroups[i] = points[2 * i];
            pointIndices[i] = points[2 * i + 1];
        }

        // Three floats per point, filled in place by the native call.
        float[] positions = new float[pointCount * 3];

        // positions receives three floats per requested point: 60 floats for 20 points.
        VisageTrackerNative._getFeaturePoints3DRel(pointCount, pointGroups, pointIndices, positions);
        // Floats 0 to 14 are the first five requested points; this is the center block.
        List<float> pointsCenter = positions.Take(15).ToList();

        // Tier 0 is unflattened and unshifted: the tracked points themselves, in forward order.
        List<float> controlTier0 = GetTier(pointsCenter, 0, false);

        List<float> curveTier0 = new List<float>();


        Vector3 left_right = new Vector3();
        // The wing point copies the fifth point's y and z and moves it WingWidth toward -x.
        // Appended, it gives tier 0 six control points.
        left_right.x = controlTier0[controlTier0.Count - 3] - WingWidth;
        left_right.y = controlTier0[controlTier0.Count - 2];
        left_right.z = controlTier0[controlTier0.Count - 1];

        controlTier0.AddRange(new List<float>() { left_right.x, left_right.y, left_right.z });

        // Fills curveTier0 from the six control points. The vertex and index layout assume it
        // holds n = 6 + 5 * ratio points.
        Spline.CalcSpline(ref controlTier0, ratio, ref curveTier0);
        // Count-5 is the y of the second-to-last curve point and Count-2 the y of the last. For n
        // = 11, index 28 takes the value at index 31 plus 0.0001.
        curveTier0[curveTier0.Count - 5] = curveTier0[curveTier0.Count - 2] + 0.0001f;

        // Raised by TierHeight and reversed, so index 0 is now the fifth point. This gives
        // consecutive curves alternating direction, matching the strips in GetTriangles.
        List<float> controlTier1 = GetTier(pointsCenter, TierHeight, true);


        // Index (15 - 1) / 2 = 7 is the y of the third point, which stays in the middle after
        // reversal.
        float middleY = controlTier1[(controlTier1.Count - 1) / 2];

        // Sets every y (indices 1, 4, 7, 10, 13) to the middle height, making the tier flat in y.
        for (int i = 1; i < controlTier1.Count; i += 3)
            controlTier1[i] = middleY;

        controlTier1[(controlTier1.Count - 1) / 2] = middleY;
        // The fifth point's end moves TierOuterWidth toward -x from its tracked x. The first
        // point's end, now last in the list, moves TierInnerWidth toward +x.
        controlTier1[0] = pointsCenter[6 * 2] - TierOuterWidth;
        controlTier1[controlTier1.Count - 3] = pointsCenter[0] + TierInnerWidth;

        // Line y = m1 * x + c1 through the tracked fifth point and tier 1's end above it; its
        // denominator equals -TierOuterWidth. Example: tracked (0.100, 0.000) and end (0.0985,
        // 0.005) give m1 = -3.333 and c1 = 0.3333. A tier at y 0.010 then puts this end at x
        // 0.097.
        float m1 = (controlTier1[1] - pointsCenter[6 * 2 + 1]) / (controlTier1[0] - pointsCenter[6 * 2]);
        float c1 = controlTier1[1] - m1 * controlTier1[0];


        // Same construction through the tracked first point and tier 1's opposite end; the
        // denominator equals TierInnerWidth.
        float m2 = (controlTier1[controlTier1.Count - 2] - pointsCenter[0 + 1]) / (controlTier1[controlTier1.Count - 3] - pointsCenter[0]);
        float c2 = controlTier1[controlTier1.Count - 2] - m2 * controlTier1[controlTier1.Count - 3];


        Vector3 left_right1 = new Vector3();
        // Uses tier 1's fifth-point end, so the wing extends past the end that already moved
        // outward, at 0.85 of WingWidth.
        left_right1.x = controlTier1[0] - 0.85f * WingWidth;
        left_right1.y = controlTier1[1];
        left_right1.z = controlTier1[2];

        // Inserted only after m1, c1, m2 and c2 are computed, because inserting shifts the entries
        // at 0 to 2 that those lines read.
        controlTier1.Insert(0, left_right1.x);
        controlTier1.Insert(1, left_right1.y);
        controlTier1.Insert(2, left_right1.z);


        List<float> curveTier1 = new List<float>();
        Spline.CalcSpline(ref controlTier1, ratio, ref curveTier1);

        List<float> controlTier2 = GetTier(pointsCenter, 2 * TierHeight, false);
        middleY = controlTier2[(controlTier2.Count - 1) / 2];

        for (int i = 1; i < controlTier2.Count; i += 3)
            controlTier2[i] = middleY;

        // Solving the line for this tier's flat y gives x = (y - c) / m. Both ends of tiers 2 to 4
        // therefore lie on the two lines set by tier 0 and tier 1.
        controlTier2[0] = (controlTier2[1] - c2) / m2;
        controlTier2[controlTier2.Count - 3] = (controlTier2[controlTier2.Count - 2] - c1) / m1;


        Vector3 left_right2 = new Vector3();
        // The fifth point's end is last in this forward list, so the wing at 0.7 of WingWidth is
        // appended.
        left_right2.x = controlTier2[controlTier2.Count - 3] - 0.7f * WingWidth;
        left_right2.y = controlTier2[controlTier2.Count - 2];
        left_right2.z = controlTier2[controlTier2.Count - 1];

        controlTier2.AddRange(new List<float>() { left_right2.x, left_right2.y, left_right2.z });

        List<float> curveTier2 = new List<float>();
        Spline.CalcSpline(ref controlTier2, ratio, ref curveTier2);

        List<float> controlTier3 = GetTier(pointsCenter, 3 * TierHeight, true);

        middleY = controlTier3[(controlTier3.Count - 1) / 2];

        for (int i = 1; i < controlTier3.Count; i += 3)
            controlTier3[i] = middleY;

        controlTier3[0] = (controlTier3[1] - c1) / m1;
        controlTier3[controlTier3.Count - 3] = (controlTier3[controlTier3.Count - 2] - c2) / m2;


        Vector3 left_right3 = new Vector3();
        // The fifth point's end is first, so the wing at 0.55 of WingWidth is inserted at the
        // front.
        left_right3.x = controlTier3[0] - 0.55f * WingWidth;
        left_right3.y = controlTier3[1];
        left_right3.z = controlTier3[2];

        controlTier3.Insert(0, left_right3.x);
        controlTier3.Insert(1, left_right3.y);
        controlTier3.Insert(2, left_right3.z);

        List<float> curveTier3 = new List<float>();
        Spline.CalcSpline(ref controlTier3, ratio, ref curveTier3);

        List<float> controlTier4 = GetTier(pointsCenter, 4 * TierHeight, false);

        middleY = controlTier4[(controlTier4.Count - 1) / 2];
        for (int i = 1; i < controlTier4.Count; i += 3)
            controlTier4[i] = middleY;

        controlTier4[0] = (controlTier4[1] - c2) / m2;
        controlTier4[controlTier4.Count - 3] = (controlTier4[controlTier4.Count - 2] - c1) / m1;


        Vector3 left_right4 = new Vector3();
        // Smallest wing, 0.35 of WingWidth, appended after the fifth point's end.
        left_right4.x = controlTier4[controlTier4.Count - 3] - 0.35f * WingWidth;
        left_right4.y = controlTier4[controlTier4.Count - 2];
        left_right4.z = controlTier4[controlTier4.Count - 1];

        controlTier4.AddRange(new List<float>() { left_right4.x, left_right4.y, left_right4.z });

        List<float> curveTier4 = new List<float>();
        Spline.CalcSpline(ref controlTier4, ratio, ref curveTier4);

        ///////////////////////////////////////////
        //left/////////////////////////////////////
        ///////////////////////////////////////////

        List<float> pointsLeft = positions.Skip(30).Take(15).ToList();



        // The left block uses floats 30 to 44 and repeats the center steps with the same x
        // offsets. Its tier heights are negated, so the tiers step downward.
        List<float> controlTier0_1 = GetTier(pointsLeft, 0, false);

        List<float> curveTier0_1 = new List<float>();


        Vector3 left_right1_1 = new Vector3();
        left_right1_1.x = controlTier0_1[controlTier0_1.Count - 3] - WingWidth;
        left_right1_1.y = controlTier0_1[controlTier0_1.Count - 2];
        left_right1_1.z = controlTier0_1[controlTier0_1.Count - 1];

        controlTier0_1.AddRange(new List<float>() { left_right1_1.x, left_right1_1.y, left_right1_1.z });

        Spline.CalcSpline(ref controlTier0_1, ratio, ref curveTier0_1);
        // The second-to-last point's y is set 0.0001 below the last point's y, the same direction
        // the tiers step here.
        curveTier0_1[curveTier0_1.Count - 5] = curveTier0_1[curveTier0_1.Count - 2] - 0.0001f;

        // Negative height and reversed order, so index 0 is again the fifth point's end.
        List<float> controlTier1_1 = GetTier(pointsLeft, -TierHeight, true);


        middleY = controlTier1_1[(controlTier1_1.Count - 1) / 2];

        for (int i = 1; i < controlTier1_1.Count; i += 3)
            controlTier1_1[i] = middleY;

        controlTier1_1[(controlTier1_1.Count - 1) / 2] = middleY;
        // X offsets use the same signs as the center block; only the y direction differs.
        controlTier1_1[0] = pointsLeft[6 * 2] - TierOuterWidth;
        controlTier1_1[controlTier1_1.Count - 3] = pointsLeft[0] + TierInnerWidth;

        // m1, c1, m2 and c2 are overwritten with this block's lines. The center block's values are
        // no longer needed, but this block's tier 2 to 4 steps must run after this point.
        m1 = (controlTier1_1[1] - pointsLeft[6 * 2 + 1]) / (controlTier1_1[0] - pointsLeft[6 * 2]);
        c1 = controlTier1_1[1] - m1 * controlTier1_1[0];


        m2 = (controlTier1_1[controlTier1_1.Count - 2] - pointsLeft[0 + 1]) / (controlTier1_1[controlTier1_1.Count - 3] - pointsLeft[0]);
        c2 = controlTier1_1[controlTier1_1.Count - 2] - m2 * controlTier1_1[controlTier1_1.Count - 3];


        Vector3 left_right2_1 = new Vector3();
        left_right2_1.x = controlTier1_1[0] - 0.85f * WingWidth;
        left_right2_1.y = controlTier1_1[1];
        left_right2_1.z = controlTier1_1[2];

        controlTier1_1.Insert(0, left_right2_1.x);
        controlTier1_1.Insert(1, left_right2_1.y);
        controlTier1_1.Insert(2, left_right2_1.z);


        List<float> curveTier1_1 = new List<float>();
        Spline.CalcSpline(ref controlTier1_1, ratio, ref curveTier1_1);

        List<float> controlTier2_1 = GetTier(pointsLeft, -2 * TierHeight, false);
        middleY = controlTier2_1[(controlTier2_1.Count - 1) / 2];

        for (int i = 1; i < controlTier2_1.Count; i += 3)
            controlTier2_1[i] = middleY;

        controlTier2_1[0] = (controlTier2_1[1] - c2) / m2;
        controlTier2_1[controlTier2_1.Count - 3] = (controlTier2_1[controlTier2_1.Count - 2] - c1) / m1;


        Vector3 left_right3_1 = new Vector3();
        left_right3_1.x = controlTier2_1[controlTier2_1.Count - 3] - 0.7f * WingWidth;
        left_right3_1.y = controlTier2_1[controlTier2_1.Count - 2];
        left_right3_1.z = controlTier2_1[controlTier2_1.Count - 1];

        controlTier2_1.AddRange(new List<float>() { left_right3_1.x, left_right3_1.y, left_right3_1.z });

        List<float> curveTier2_1 = new List<float>();
        Spline.CalcSpline(ref controlTier2_1, ratio, ref curveTier2_1);

        List<float> controlTier3_1 = GetTier(pointsLeft, -3 * TierHeight, true);

        middleY = controlTier3_1[(controlTier3_1.Count - 1) / 2];

        for (int i = 1; i < controlTier3_1.Count; i += 3)
            controlTier3_1[i] = middleY;

        controlTier3_1[0] = (controlTier3_1[1] - c1) / m1;
        controlTier3_1[controlTier3_1.Count - 3] = (controlTier3_1[controlTier3_1.Count - 2] - c2) / m2;


        Vector3 left_right4_1 = new Vector3();
        left_right4_1.x = controlTier3_1[0] - 0.55f * WingWidth;
        left_right4_1.y = controlTier3_1[1];
        left_right4_1.z = controlTier3_1[2];

        controlTier3_1.Insert(0, left_right4_1.x);
        controlTier3_1.Insert(1, left_right4_1.y);
        controlTier3_1.Insert(2, left_right4_1.z);

        List<float> curveTier3_1 = new List<float>();
        Spline.CalcSpline(ref controlTier3_1, ratio, ref curveTier3_1);

        // Forward at -4 * TierHeight, the lowest tier of the left block.
        List<float> controlTier4_1 = GetTier(pointsLeft, -4 * TierHeight, false);

        middleY = controlTier4_1[(controlTier4_1.Count - 1) / 2];
        for (int i = 1; i < controlTier4_1.Count; i += 3)
            controlTier4_1[i] = middleY;

        controlTier4_1[0] = (controlTier4_1[1] - c2) / m2;
        controlTier4_1[controlTier4_1.Count - 3] = (controlTier4_1[controlTier4_1.Count - 2] - c1) / m1;


        Vector3 left_right5_1 = new Vector3();
        left_right5_1.x = controlTier4_1[controlTier4_1.Count - 3] - 0.35f * WingWidth;
        left_right5_1.y = controlTier4_1[controlTier4_1.Count - 2];
        left_right5_1.z = controlTier4_1[controlTier4_1.Count - 1];

        controlTier4_1.AddRange(new List<float>() { left_right5_1.x, left_right5_1.y, left_right5_1.z });

        List<float> curveTier4_1 = new List<float>();
        Spline.CalcSpline(ref controlTier4_1, ratio, ref curveTier4_1);

        ///////////////////////////////////////////
        //right/////////////////////////////////////
        ///////////////////////////////////////////

        List<float> pointsRight = positions.Skip(15).Take(15).ToList();



        // The right block uses floats 15 to 29, with every x offset mirrored toward +x and tiers
        // stepping upward.
        List<float> controlTier0_2 = GetTier(pointsRight, 0, false);
        List<float> curveTier0_2 = new List<float>();



        Vector3 left_right1_2 = new Vector3();
        // The wing is placed at +WingWidth, opposite to the center and left blocks.
        left_right1_2.x = controlTier0_2[controlTier0_2.Count - 3] + WingWidth;
        left_right1_2.y = controlTier0_2[controlTier0_2.Count - 2];
        left_right1_2.z = controlTier0_2[controlTier0_2.Count - 1];

        controlTier0_2.AddRange(new List<float>() { left_right1_2.x, left_right1_2.y, left_right1_2.z });

        Spline.CalcSpline(ref controlTier0_2, ratio, ref curveTier0_2);
        // The second-to-last point's y is set 0.0001 above the last point's y, matching the upward
        // tiers.
        curveTier0_2[curveTier0_2.Count - 5] = curveTier0_2[curveTier0_2.Count - 2] + 0.0001f;

        List<float> controlTier1_2 = GetTier(pointsRight, TierHeight, true);



        middleY = controlTier1_2[(controlTier1_2.Count - 1) / 2];

        for (int i = 1; i < controlTier1_2.Count; i += 3)
            controlTier1_2[i] = middleY;

        // Mirrored offsets: the fifth point's end moves TierOuterWidth toward +x and the first
        // point's end moves TierInnerWidth toward -x.
        controlTier1_2[0] = pointsRight[6 * 2] + TierOuterWidth;
        controlTier1_2[controlTier1_2.Count - 3] = pointsRight[0] - TierInnerWidth;

        // Recomputed from this block's tier 1 before tiers 2 to 4 below read them, exactly as in
        // the center block.
        m1 = (controlTier1_2[1] - pointsRight[6 * 2 + 1]) / (controlTier1_2[0] - pointsRight[6 * 2]);
        c1 = controlTier1_2[1] - m1 * controlTier1_2[0];


        m2 = (controlTier1_2[controlTier1_2.Count - 2] - pointsRight[0 + 1]) / (controlTier1_2[controlTier1_2.Count - 3] - pointsRight[0]);
        c2 = controlTier1_2[controlTier1_2.Count - 2] - m2 * controlTier1_2[controlTier1_2.Count - 3];


        Vector3 left_right2_2 = new Vector3();
        // The wing goes toward +x at 0.85 of WingWidth and is inserted in front, where the
        // reversed list holds the fifth point's end.
        left_right2_2.x = controlTier1_2[0] + 0.85f * WingWidth;
        left_right2_2.y = controlTier1_2[1];
        left_right2_2.z = controlTier1_2[2];

        controlTier1_2.Insert(0, left_right2_2.x);
        controlTier1_2.Insert(1, left_right2_2.y);
        controlTier1_2.Insert(2, left_right2_2.z);

        List<float> curveTier1_2 = new List<float>();
        Spline.CalcSpline(ref controlTier1_2, ratio, ref curveTier1_2);

        List<float> controlTier2_2 = GetTier(pointsRight, 2 * TierHeight, false);

        middleY = controlTier2_2[(controlTier2_2.Count - 1) / 2];

        for (int i = 1; i < controlTier2_2.Count; i += 3)
            controlTier2_2[i] = middleY;

        controlTier2_2[0] = (controlTier2_2[1] - c2) / m2;
        controlTier2_2[controlTier2_2.Count - 3] = (controlTier2_2[controlTier2_2.Count - 2] - c1) / m1;


        Vector3 left_right3_2 = new Vector3();
        // Appended wing toward +x at 0.7 of WingWidth.
        left_right3_2.x = controlTier2_2[controlTier2_2.Count - 3] + 0.7f * WingWidth;
        left_right3_2.y = controlTier2_2[controlTier2_2.Count - 2];
        left_right3_2.z = controlTier2_2[controlTier2_2.Count - 1];

        controlTier2_2.AddRange(new List<float>() { left_right3_2.x, left_right3_2.y, left_right3_2.z });

        List<float> curveTier2_2 = new List<float>();
        Spline.CalcSpline(ref controlTier2_2, ratio, ref curveTier2_2);

        List<float> controlTier3_2 = GetTier(pointsRight, 3 * TierHeight, true);

        middleY = controlTier3_2[(controlTier3_2.Count - 1) / 2];

        for (int i = 1; i < controlTier3_2.Count; i += 3)
            controlTier3_2[i] = middleY;

        controlTier3_2[0] = (controlTier3_2[1] - c1) / m1;
        controlTier3_2[controlTier3_2.Count - 3] = (controlTier3_2[controlTier3_2.Count - 2] - c2) / m2;


        Vector3 left_right4_2 = new Vector3();
        // Inserted wing toward +x at 0.55 of WingWidth.
        left_right4_2.x = controlTier3_2[0] + 0.55f * WingWidth;
        left_right4_2.y = controlTier3_2[1];
        left_right4_2.z = controlTier3_2[2];

        controlTier3_2.Insert(0, left_right4_2.x);
        controlTier3_2.Insert(1, left_right4_2.y);
        controlTier3_2.Insert(2, left_right4_2.z);

        List<float> curveTier3_2 = new List<float>();
        Spline.CalcSpline(ref controlTier3_2, ratio, ref curveTier3_2);

        List<float> controlTier4_2 = GetTier(pointsRight, 4 * TierHeight, false);

        middleY = controlTier4_2[(controlTier4_2.Count - 1) / 2];
        for (int i = 1; i < controlTier4_2.Count; i += 3)
            controlTier4_2[i] = middleY;

        controlTier4_2[0] = (controlTier4_2[1] - c2) / m2;
        controlTier4_2[controlTier4_2.Count - 3] = (controlTier4_2[controlTier4_2.Count - 2] - c1) / m1;


        Vector3 left_right5_2 = new Vector3();
        // Appended wing toward +x at 0.35 of WingWidth.
        left_right5_2.x = controlTier4_2[controlTier4_2.Count - 3] + 0.35f * WingWidth;
        left_right5_2.y = controlTier4_2[controlTier4_2.Count - 2];
        left_right5_2.z = controlTier4_2[controlTier4_2.Count - 1];

        controlTier4_2.AddRange(new List<float>() { left_right5_2.x, left_right5_2.y, left_right5_2.z });

        List<float> curveTier4_2 = new List<float>();
        Spline.CalcSpline(ref controlTier4_2, ratio, ref curveTier4_2);

        // Floats 45 to 59 form the right-lower block: mirrored x like the right block, with tiers
        // stepping downward like the left block.
        List<float> pointsRightLower = positions.Skip(45).Take(15).ToList();

        List<float> controlTier0_3 = GetTier(pointsRightLower, 0, false);

        Vector3 left_right1_3 = new Vector3();
        // The wing goes toward +x, as in the right block.
        left_right1_3.x = controlTier0_3[controlTier0_3.Count - 3] + WingWidth;
        left_right1_3.y = controlTier0_3[controlTier0_3.Count - 2];
        left_right1_3.z = controlTier0_3[controlTier0_3.Count - 1];

        controlTier0_3.AddRange(new List<float>() { left_right1_3.x, left_right1_3.y, left_right1_3.z });

        List<float> curveTier0_3 = new List<float>();
        Spline.CalcSpline(ref controlTier0_3, ratio, ref curveTier0_3);
        // The second-to-last point's y is set 0.0001 below the last point's y, matching the
        // downward tiers.
        curveTier0_3[curveTier0_3.Count - 5] = curveTier0_3[curveTier0_3.Count - 2] - 0.0001f;

        // Negative height and reversed order, as in the left block.
        List<float> controlTier1_3 = GetTier(pointsRightLower, -TierHeight, true);

        middleY = controlTier1_3[(controlTier1_3.Count - 1) / 2];

        for (int i = 1; i < controlTier1_3.Count; i += 3)
            controlTier1_3[i] = middleY;

        // Mirrored offsets, as in the right block.
        controlTier1_3[0] = pointsRightLower[6 * 2] + TierOuterWidth;
        controlTier1_3[controlTier1_3.Count - 3] = pointsRightLower[0] - TierInnerWidth;

        // The shared slope variables are overwritten a final time for this block's tiers 2 to 4.
        m1 = (controlTier1_3[1] - pointsRightLower[6 * 2 + 1]) / (controlTier1_3[0] - pointsRightLower[6 * 2]);
        c1 = controlTier1_3[1] - m1 * controlTier1_3[0];


        m2 = (controlTier1_3[controlTier1_3.Count - 2] - pointsRightLower[0 + 1]) / (controlTier1_3[controlTier1_3.Count - 3] - pointsRightLower[0]);
        c2 = controlTier1_3[controlTier1_3.Count - 2] - m2 * controlTier1_3[controlTier1_3.Count - 3];


        Vector3 left_right2_3 = new Vector3();
        // Wing toward +x at 0.85 of WingWidth, inserted at the front.
        left_right2_3.x = controlTier1_3[0] + 0.85f * WingWidth;
        left_right2_3.y = controlTier1_3[1];
        left_right2_3.z = controlTier1_3[2];

        controlTier1_3.Insert(0, left_right2_3.x);
        controlTier1_3.Insert(1, left_right2_3.y);
        controlTier1_3.Insert(2, left_right2_3.z);

        List<float> curveTier1_3 = new List<float>();
        Spline.CalcSpline(ref controlTier1_3, ratio, ref curveTier1_3);

        List<float> controlTier2_3 = GetTier(pointsRightLower, -2 * TierHeight, false);

        middleY = controlTier2_3[(controlTier2_3.Count - 1) / 2];

        for (int i = 1; i < controlTier2_3.Count; i += 3)
            controlTier2_3[i] = middleY;

        controlTier2_3[0] = (controlTier2_3[1] - c2) / m2;
        controlTier2_3[controlTier2_3.Count - 3] = (controlTier2_3[controlTier2_3.Count - 2] - c1) / m1;


        Vector3 left_right3_3 = new Vector3();
        left_right3_3.x = controlTier2_3[controlTier2_3.Count - 3] + 0.7f * WingWidth;
        left_right3_3.y = controlTier2_3[controlTier2_3.Count - 2];
        left_right3_3.z = controlTier2_3[controlTier2_3.Count - 1];

        controlTier2_3.AddRange(new List<float>() { left_right3_3.x, left_right3_3.y, left_right3_3.z });

        List<float> curveTier2_3 = new List<float>();
        Spline.CalcSpline(ref controlTier2_3, ratio, ref curveTier2_3);

        List<float> controlTier3_3 = GetTier(pointsRightLower, -3 * TierHeight, true);

        middleY = controlTier3_3[(controlTier3_3.Count - 1) / 2];

        for (int i = 1; i < controlTier3_3.Count; i += 3)
            controlTier3_3[i] = middleY;

        controlTier3_3[0] = (controlTier3_3[1] - c1) / m1;
        controlTier3_3[controlTier3_3.Count - 3] = (controlTier3_3[controlTier3_3.Count - 2] - c2) / m2;


        Vector3 left_right4_3 = new Vector3();
        left_right4_3.x = controlTier3_3[0] + 0.55f * WingWidth;
        left_right4_3.y = controlTier3_3[1];
        left_right4_3.z = controlTier3_3[2];

        controlTier3_3.Insert(0, left_right4_3.x);
        controlTier3_3.Insert(1, left_right4_3.y);
        controlTier3_3.Insert(2, left_right4_3.z);

        List<float> curveTier3_3 = new List<float>();
        Spline.CalcSpline(ref controlTier3_3, ratio, ref curveTier3_3);

        List<float> controlTier4_3 = GetTier(pointsRightLower, -4 * TierHeight, false);

        middleY = controlTier4_3[(controlTier4_3.Count - 1) / 2];
        for (int i = 1; i < controlTier4_3.Count; i += 3)
            controlTier4_3[i] = middleY;

        // The lowest tier of the last block, at -4 * TierHeight.
        controlTier4_3[0] = (controlTier4_3[1] - c2) / m2;
        controlTier4_3[controlTier4_3.Count - 3] = (controlTier4_3[controlTier4_3.Count - 2] - c1) / m1;


        Vector3 left_right5_3 = new Vector3();
        left_right5_3.x = controlTier4_3[controlTier4_3.Count - 3] + 0.35f * WingWidth;
        left_right5_3.y = controlTier4_3[controlTier4_3.Count - 2];
        left_right5_3.z = controlTier4_3[controlTier4_3.Count - 1];

        controlTier4_3.AddRange(new List<float>() { left_right5_3.x, left_right5_3.y, left_right5_3.z });

        List<float> curveTier4_3 = new List<float>();
        Spline.CalcSpline(ref controlTier4_3, ratio, ref curveTier4_3);

        // Total floats divided by three; with n = 11 this is 20 curves * 11 = 220 vertices.
        Vector3[] vertices = new Vector3[(curveTier0.Count + curveTier1.Count + curveTier2.Count
            + curveTier3.Count + curveTier4.Count + curveTier0_1.Count + curveTier1_1.Count + curveTier2_1.Count
            + curveTier3_1.Count + curveTier4_1.Count 
            + curveTier0_2.Count + curveTier1_2.Count + curveTier2_2.Count + curveTier3_2.Count + curveTier4_2.Count
            + curveTier0_3.Count + curveTier1_3.Count + curveTier2_3.Count + curveTier3_3.Count + curveTier4_3.Count) / 3];

        // Every curve is assumed to hold exactly n points, the point count of center tier 0.
        int n = curveTier0.Count / 3;
        int k = 0;

        // Curve k fills vertices k*n to k*n+n-1; for example, k = 1 covers 11 to 21. This is the
        // layout GetTriangles indexes.
        for (int i = 0; i < n; i++)
        {
            vertices[k * n + i] = new Vector3( curveTier0[3 * i], curveTier0[3 * i + 1], curveTier0[3 * i + 2] );
        }
        k++;

        for (int i = 0; i < n; i++)
        {
            vertices[k * n + i] = new Vector3(curveTier1[3 * i], curveTier1[3 * i + 1], curveTier1[3 * i + 2]);
        }
        k++;

        for (int i = 0; i < n; i++)
        {
            vertices[k * n + i] = new Vector3(curveTier2[3 * i], curveTier2[3 * i + 1], curveTier2[3 * i + 2]);
        }
        k++;

        for (int i = 0; i < n; i++)
        {
            vertices[k * n + i] = new Vector3(curveTier3[3 * i], curveTier3[3 * i + 1], curveTier3[3 * i + 2]);
        }
        k++;

        for (int i = 0; i < n; i++)
        {
            vertices[k * n + i] = new Vector3(curveTier4[3 * i], curveTier4[3 * i + 1], curveTier4[3 * i + 2]);
        }
        k++;

        /////////////////left
        for (int i = 0; i < n; i++)
        {
            // The left block takes curves 5 to 9, vertices 5n to 10n-1 (55 to 109).
            vertices[k * n + i] = new Vector3(curveTier0_1[3 * i], curveTier0_1[3 * i + 1], curveTier0_1[3 * i + 2]);
        }
        k++;

        for (int i = 0; i < n; i++)
        {
            vertices[k * n + i] = new Vector3(curveTier1_1[3 * i], curveTier1_1[3 * i + 1], curveTier1_1[3 * i + 2]);
        }
        k++;

        for (int i = 0; i < n; i++)
        {
            vertices[k * n + i] = new Vector3(curveTier2_1[3 * i], curveTier2_1[3 * i + 1], curveTier2_1[3 * i + 2]);
        }
        k++;

        for (int i = 0; i < n; i++)
        {
            vertices[k * n + i] = new Vector3(curveTier3_1[3 * i], curveTier3_1[3 * i + 1], curveTier3_1[3 * i + 2]);
        }
        k++;

        for (int i = 0; i < n; i++)
        {
            vertices[k * n + i] = new Vector3(curveTier4_1[3 * i], curveTier4_1[3 * i + 1], curveTier4_1[3 * i + 2]);
        }
        k++;


        ////////////////////right
        for (int i = 0; i < n; i++)
        {
            // The right block takes curves 10 to 14, vertices 10n to 15n-1 (110 to 164).
            vertices[k * n + i] = new Vector3(curveTier0_2[3 * i], curveTier0_2[3 * i + 1], curveTier0_2[3 * i + 2]);
        }
        k++;

        for (int i = 0; i < n; i++)
        {
            vertices[k * n + i] = new Vector3(curveTier1_2[3 * i], curveTier1_2[3 * i + 1], curveTier1_2[3 * i + 2]);
        }
        k++;

        for (int i = 0; i < n; i++)
        {
            vertices[k * n + i] = new Vector3(curveTier2_2[3 * i], curveTier2_2[3 * i + 1], curveTier2_2[3 * i + 2]);
        }
        k++;

        for (int i = 0; i < n; i++)
        {
            vertices[k * n + i] = new Vector3(curveTier3_2[3 * i], curveTier3_2[3 * i + 1], curveTier3_2[3 * i + 2]);
        }
        k++;

        for (int i = 0; i < n; i++)
        {
            vertices[k * n + i] = new Vector3(curveTier4_2[3 * i], curveTier4_2[3 * i + 1], curveTier4_2[3 * i + 2]);
        }
        k++;

        for (int i = 0; i < n; i++)
        {
            // The right-lower block takes curves 15 to 19, vertices 15n to 20n-1 (165 to 219).
            vertices[k * n + i] = new Vector3(curveTier0_3[3 * i], curveTier0_3[3 * i + 1], curveTier0_3[3 * i + 2]);
        }
        k++;

        for (int i = 0; i < n; i++)
        {
            vertices[k * n + i] = new Vector3(curveTier1_3[3 * i], curveTier1_3[3 * i + 1], curveTier1_3[3 * i + 2]);
        }
        k++;

        for (int i = 0; i < n; i++)
        {
            vertices[k * n + i] = new Vector3(curveTier2_3[3 * i], curveTier2_3[3 * i + 1], curveTier2_3[3 * i + 2]);
        }
        k++;

        for (int i = 0; i < n; i++)
        {
            vertices[k * n + i] = new Vector3(curveTier3_3[3 * i], curveTier3_3[3 * i + 1], curveTier3_3[3 * i + 2]);
        }
        k++;

        for (int i = 0; i < n; i++)
        {
            vertices[k * n + i] = new Vector3(curveTier4_3[3 * i], curveTier4_3[3 * i + 1], curveTier4_3[3 * i + 2]);
        }

        // The array lines up one-to-one with texCoords and is indexed by the precomputed triangle
        // list.
        return vertices;
    }

    #endregion
}
