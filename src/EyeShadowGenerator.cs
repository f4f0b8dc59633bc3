/*
 * Builds a layered strip mesh from tracked 3D feature points and loads it into a Unity MeshFilter.
 * The constructor parses a fixed UV table and computes the triangle indices once, while
 * GetVertices queries the native tracker again on every GetRawModel call. Each five-point group is
 * raised and offset by GetTier and the edge tweaks, smoothed by Spline.CalcSpline, and stored as
 * one of fourteen equal rows. GetTriangles stitches neighbouring rows into strips by index, so the
 * row order in GetVertices and the strip order in GetTriangles must change together.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using System.Linq;

public class EyeShadowGenerator
{
	#region Private Variables
	/// <summary>
	/// One UV pair per generated vertex, matched by index; GetRawModel returns this same array
	/// instance, not a copy.
	/// </summary>
	Vector2[] texCoords;
	/// <summary>
	/// Flat pairs of tracker point ids; GetVertices splits each pair into pointsX and pointsY and
	/// reads the resulting points in blocks of N_TIER0, so a pair's position decides which row it
	/// feeds.
	/// </summary>
	int[] points;
	/// <summary>
	/// Passed to every spline call; GetTriangles assumes each smoothed row holds N_TIER0 + 4 *
	/// ratio points, which is nine for ratio 1.
	/// </summary>
	int ratio;
	int[] triangles;
	/// <summary>
	/// Recomputed on every GetVertices call from the measured opening height; all three tiers
	/// currently get the same value.
	/// </summary>
	float TierZeroHeight;
	float TierOneHeight;
	float TierTwoHeight;
	/// <summary>
	/// Points per row before smoothing; GetTier reads exactly this many points (15 floats).
	/// </summary>
	const int N_TIER0 = 5;
    /// <summary>
    /// Space-separated x y pairs parsed into texCoords, paired by index with the vertices
    /// GetVertices returns.
    /// </summary>
    private const string vt = "0.5429 0.4422 0.576 0.4746 0.6104 0.503 0.6467 0.5216 0.6846 0.5314 0.7287 0.5272 0.7712 0.5135 0.8057 0.4952 0.8382 0.4743 0.8952 0.4749 0.8316 0.5102 0.7707 0.5397 0.7263 0.5539 0.6842 0.5576 0.6474 0.5481 0.61 0.5292 0.556 0.489 0.5002 0.4417 0.5022 0.4942 0.557 0.5266 0.6096 0.5554 0.6472 0.5734 0.6838 0.5838 0.7244 0.5786 0.7703 0.5659 0.8563 0.5479 0.9514 0.5279 0.9795 0.5544 0.8685 0.5741 0.7699 0.5921 0.7235 0.6047 0.6833 0.61 0.6466 0.5997 0.6092 0.5816 0.5592 0.5529 0.5075 0.5204 0.5404 0.6026 0.5799 0.6332 0.6224 0.6603 0.6795 0.6794 0.7403 0.691 0.8027 0.6995 0.8614 0.6958 0.9077 0.669 0.9506 0.634 0.441 0.4404 0.4113 0.4715 0.3795 0.4994 0.3424 0.5205 0.3037 0.5329 0.2616 0.53 0.2227 0.5161 0.1926 0.4958 0.1649 0.472 0.1079 0.4714 0.1663 0.5103 0.2223 0.5423 0.2633 0.5567 0.3033 0.5591 0.3406 0.547 0.3791 0.5256 0.4309 0.4862 0.4837 0.4409 0.4801 0.4932 0.4286 0.5238 0.3787 0.5518 0.34 0.5723 0.3029 0.5853 0.2646 0.5814 0.2219 0.5685 0.1405 0.5475 0.0501 0.5232 0.0212 0.5491 0.1275 0.5735 0.2214 0.5947 0.2647 0.6075 0.3024 0.6115 0.3398 0.5986 0.3783 0.578 0.4256 0.55 0.474 0.5194 0.4384 0.6042 0.4038 0.6321 0.3656 0.6568 0.3072 0.6742 0.2457 0.6847 0.1886 0.694 0.136 0.6927 0.0937 0.6698 0.0542 0.6394 0.5429 0.4422 0.5776 0.431 0.6127 0.4215 0.6504 0.4155 0.6886 0.4139 0.7329 0.4186 0.7748 0.4303 0.8077 0.4506 0.8382 0.4743 0.8952 0.4749 0.8346 0.4239 0.7756 0.3828 0.7319 0.3698 0.6893 0.3664 0.652 0.3665 0.6135 0.3739 0.5578 0.4037 0.5002 0.4417 0.441 0.4404 0.4076 0.4322 0.3736 0.4242 0.3367 0.4147 0.3002 0.4095 0.2609 0.417 0.2244 0.4323 0.1939 0.451 0.1649 0.472 0.1079 0.4714 0.1681 0.424 0.2251 0.3848 0.2634 0.3681 0.3009 0.362 0.3367 0.3655 0.3743 0.3767 0.4281 0.4056 0.4837 0.4409";

    #endregion

    /// <summary>
    /// Parses the UVs, builds the index list and sets the default offsets; HeightReduce is left at
    /// zero.
    /// </summary>
    public EyeShadowGenerator()
	{
        points = new[] { 3, 8, 12, 6, 3, 2, 12, 10, 3, 12, 3, 11, 12, 9, 3, 1, 12, 5, 3, 7, 3, 8, 12, 8, 3, 4, 12, 12, 3, 12, 3, 11, 12, 11, 3, 3, 12, 7, 3, 7, 4, 2, 14, 2, 4, 4, 14, 4, 4, 6, 4, 1, 14, 1, 4, 3, 14, 3, 4, 5 };
        ratio = 1;
        // Splitting on a single space means a doubled space yields an empty token that
        // double.Parse rejects, and an odd token count makes Vtexcoords[i + 1] run past the end.
        string[] Vtexcoords = vt.Split(new char[]{' '});
        List<Vector2> coords = new List<Vector2>();
        for (int i=0;i<Vtexcoords.Length;i+=2)
        {
            // InvariantCulture keeps '.' as the decimal separator whatever the machine locale is.
            double x = double.Parse(Vtexcoords[i], CultureInfo.InvariantCulture);
            double y = double.Parse(Vtexcoords[i + 1], CultureInfo.InvariantCulture);
            Vector2 vec = new Vector2((float)(x),(float)(y));
            vec.x = (float)x;
            vec.y = (float)y;
            coords.Add(vec);
        }
        texCoords = coords.ToArray();
        // Indices depend only on N_TIER0 and ratio, not on tracking, so they are built here once.
        triangles = GetTriangles();
        TierMinusOneHeight = 0.005f;
        HeightIncrease = 0.002f;
        EdgeWidth = 0.006f;
    }

	/// <summary>
	/// Applied negated through GetTier to the Tier1 and Tier3 outer rows, so a larger value lowers
	/// those rows in y before their ends are pinned.
	/// </summary>
	public float TierMinusOneHeight { get; set; }

	public float HeightReduce { get; set; }

	/// <summary>
	/// Added to the bottom y when measuring the opening height, and to the last two points of the
	/// newEyeUp and newEyeBottom rows.
	/// </summary>
	public float HeightIncrease { get; set; }    

	/// <summary>
	/// Horizontal step applied at row ends; with the default 0.006, one end moves by 0.75, 0.7 or
	/// 0.6 times it and the other by 1, 2 or 2.5 times it.
	/// </summary>
	public float EdgeWidth { get; set; }

	/// <summary>
	/// Vertices are regenerated from the tracker on each call; the counts derive from array
	/// lengths, e.g. 10 strips of 16 triangles give 480 indices and a triangleCount of 160.
	/// </summary>
	public void GetRawModel(out Vector3[] vertices, out int vertexCount, out int[] triangles, out int triangleCount, out Vector2[] texCoords, out int texCoordsCount)
	{
		triangleCount = 0;
		texCoordsCount = 0;

        vertices = GetVertices();
        vertexCount = vertices.Length;
        // The field array itself is handed out, so a caller that edits it changes what every later
        // call returns.
        triangles = this.triangles;
        triangleCount = triangles.Length / 3;
        texCoords = this.texCoords;
        texCoordsCount = texCoords.Length;
    }

	public void GetMeshFilter(MeshFilter filter)
	{
		int vertexCount;
		int triangleCount;
		int texCoordCount;
		Vector3[] vertices = null;
		int[] triangles = null;
		Vector2[] texCoords = null;
		// Clearing first stops Unity from checking the old triangle indices against a new vertex
		// array of a different length.
		filter.mesh.Clear();
		GetRawModel(out vertices, out vertexCount, out triangles, out triangleCount, out texCoords, out texCoordCount);
		// Vertices must be set before triangles, since Unity validates indices against the current
		// vertex count; the uv array is expected to have one entry per vertex.
		filter.mesh.vertices = vertices;
		filter.mesh.triangles = triangles;
		filter.mesh.uv = texCoords;
		filter.mesh.RecalculateNormals();
		filter.mesh.RecalculateBounds();
	}

	/// <summary>
	/// Emits a triangle strip between two rows of vertices: even steps add a triangle with two
	/// lower-row vertices, odd steps add one with two upper-row vertices and then advance both
	/// counters. Without incrementFliped, lower goes up and upper goes down; e.g. lower 0, upper 17
	/// gives (1,0,17), then (1,17,16), then (2,1,16). windingFliped swaps the first two indices of
	/// each triangle, which reverses the face's winding.
	/// </summary>
	private List<int> GetTriangles(int lowerCounter, int upperCounter, int n, bool incrementFliped, bool windingFliped)
	{
		List<int> ans = new List<int>();
		int counter = 0;
		// Mirror case: the lower row walks downward and the upper row walks upward, starting one
		// index below lowerCounter.
		if (incrementFliped)
		{
			while (counter < n)
			{
				if (counter % 2 == 0)
				{
					ans.Add(!windingFliped ? lowerCounter - 1 : lowerCounter);
					ans.Add(!windingFliped ? lowerCounter : lowerCounter - 1);
					ans.Add(upperCounter);
				}
				else
				{
					ans.Add(!windingFliped ? lowerCounter - 1 : upperCounter);
					ans.Add(!windingFliped ? upperCounter : lowerCounter - 1);
					ans.Add(upperCounter + 1);
					upperCounter++;
					lowerCounter--;
				}
				counter++;
			}
		}
		else
		{
			while (counter < n)
			{
				if (counter % 2 == 0)
				{
					ans.Add(!windingFliped ? lowerCounter + 1 : lowerCounter);
					ans.Add(!windingFliped ? lowerCounter : lowerCounter + 1);
					ans.Add(upperCounter);
				}
				else
				{
					ans.Add(!windingFliped ? lowerCounter + 1 : upperCounter);
					ans.Add(!windingFliped ? upperCounter : lowerCounter + 1);
					ans.Add(upperCounter - 1);
					upperCounter--;
					lowerCounter++;
				}
				counter++;
			}
		}
		return ans;
	}

	/// <summary>
	/// Ten strips over fourteen rows of nine vertices: rows 0-4 and rows 5-9 form two chains, and
	/// rows 10-11 and 12-13 form single strips. Each call's n of (9 - 1) * 2 = 16 covers the eight
	/// quads between two nine-point rows.
	/// </summary>
	private int[] GetTriangles()
	{
		int numberOfpTier0=N_TIER0 + 4 * ratio;
        List<int> ans = new List<int>();
        int currentLower = 0;
        int currentUpper = numberOfpTier0 * 2 - 1;
        // Row 0 (0..8) forward against row 1 (9..17) backward from 17, ending at lower 8 and upper
        // 9.
        List<int> tempTriangles = GetTriangles(currentLower, currentUpper, (numberOfpTier0 - 1) * 2, false, false);
        ans.AddRange(tempTriangles);
        // The next strip starts where the last row ended, so with incrementFliped set, row 1 is
        // walked 17 down to 9 against row 2 (18..26) walked up.
        currentLower = currentUpper;
        currentUpper = currentLower + 1;
        tempTriangles = GetTriangles(currentLower, currentUpper, (numberOfpTier0 - 1) * 2, true, false);
        ans.AddRange(tempTriangles);
        currentLower = currentUpper;
        // 18 * 2 - 1 = 35, the last vertex of row 3 (27..35).
        currentUpper = currentLower * 2 - 1;
        tempTriangles = GetTriangles(currentLower, currentUpper, (numberOfpTier0 - 1) * 2, false, false);
        ans.AddRange(tempTriangles);
        currentLower = currentUpper;
        currentUpper = currentLower + 1;
        tempTriangles = GetTriangles(currentLower, currentUpper, (numberOfpTier0 - 1) * 2, true, false);
        ans.AddRange(tempTriangles);
        // 36 + 9 = 45 jumps from the start of row 4 to the start of row 5, so no strip joins row 4
        // to row 5.
        currentLower = currentUpper + numberOfpTier0;
        // (45 - 9) * 2 - 9 - 1 = 62, the last vertex of row 6 (54..62); this chain uses flipped
        // winding.
        currentUpper = (currentLower-numberOfpTier0) * 2 - numberOfpTier0 - 1;
        tempTriangles = GetTriangles(currentLower, currentUpper, (numberOfpTier0 - 1) * 2, false, true);
        ans.AddRange(tempTriangles);
        currentLower = currentUpper;
        currentUpper = currentLower + 1;
        tempTriangles = GetTriangles(currentLower, currentUpper, (numberOfpTier0 - 1) * 2, true, true);
        ans.AddRange(tempTriangles);
        currentLower = currentUpper;
        // (63 - 18) * 2 - 9 - 1 = 80, the last vertex of row 8 (72..80).
        currentUpper = (currentLower - 2 * numberOfpTier0) * 2 - numberOfpTier0 - 1;
        tempTriangles = GetTriangles(currentLower, currentUpper, (numberOfpTier0 - 1) * 2, false, true);
        ans.AddRange(tempTriangles);
        currentLower = currentUpper;
        currentUpper = currentLower + 1;
        tempTriangles = GetTriangles(currentLower, currentUpper, (numberOfpTier0 - 1) * 2, true, true);
        ans.AddRange(tempTriangles);

        // 81 + 9 = 90 and 90 + 17 = 107, so rows 10 (90..98) and 11 (99..107) form one strip with
        // flipped winding.
        currentLower = currentUpper +numberOfpTier0;
        currentUpper = currentLower+2 * numberOfpTier0 - 1;
        tempTriangles = GetTriangles(currentLower, currentUpper, (numberOfpTier0 - 1) * 2, false, true);
        ans.AddRange(tempTriangles);

        // Rows 12 (108..116) and 13 (117..125), with normal winding.
        currentLower = currentUpper + 1;
        currentUpper = currentLower + 2 * numberOfpTier0 - 1;
        tempTriangles = GetTriangles(currentLower, currentUpper, (numberOfpTier0 - 1) * 2, false, false);
        ans.AddRange(tempTriangles);

        return ans.ToArray();
	}

	/// <summary>
	/// Copies the first five xyz points with height added to each y; with flip set, the point order
	/// is reversed. Rows alternate between reversed and not so the strip builder, which walks the
	/// second row backward, pairs points from the same end.
	/// </summary>
	private List<float> GetTier(List<float> pointsForTier, float height, bool flip)
	{
		List<float> tier = new List<float>();
		tier.AddRange(new List<float> { pointsForTier[0], pointsForTier[1] + height, pointsForTier[2] });
		tier.AddRange(new List<float> { pointsForTier[3], pointsForTier[4] + height, pointsForTier[5] });
		tier.AddRange(new List<float> { pointsForTier[6], pointsForTier[7] + height, pointsForTier[8] });
		tier.AddRange(new List<float> { pointsForTier[9], pointsForTier[10] + height, pointsForTier[11] });
		tier.AddRange(new List<float> { pointsForTier[12], pointsForTier[13] + height, pointsForTier[14] });
		List<float> ans = new List<float>();
		if (flip)
		{
			for (int i = tier.Count / 3 - 1; i >= 0; i--)
			{
				float x = tier[3 * i];
				float y = tier[3 * i + 1];
				float z = tier[3 * i + 2];
				ans.AddRange(new List<float> { x,y,z });
			}
			return ans;
		}
		return tier;
	}

	/// <summary>
	/// Pulls 30 tracked points, derives tier heights from the opening height, then builds fourteen
	/// smoothed rows and packs them in the order GetTriangles indexes.
	/// </summary>
	private Vector3[] GetVertices()
	{
		int numberOfPoints=points.Length/2;
		int[] pointsX=new int[numberOfPoints];
		int[] pointsY=new int[numberOfPoints];
		for (int i = 0; i < numberOfPoints;i++ )
		{
			pointsX[i] = points[2 * i];
			pointsY[i] = points[2 * i + 1];
		}
        float[] vertices3D =new float[numberOfPoints*3];
        // Fills vertices3D with three floats per requested point, read below as x, y, z triples in
        // the order of points.
        VisageTrackerNative._getFeaturePoints3DRel(numberOfPoints,pointsX,pointsY,vertices3D);
        // Float offsets 6, 66, 21 and 81 are points 2, 22, 7 and 27.
        List<float> cornerLeft = vertices3D.Skip(6).Take(3).ToList();
		List<float> bottomLeft = vertices3D.Skip(66).Take(3).ToList();
		List<float> cornerRight = vertices3D.Skip(21).Take(3).ToList();
		List<float> bottomRight = vertices3D.Skip(81).Take(3).ToList();
        
		// Tier spacing scales with the tracked eye-opening height. For example, dyLeft 0.02 and
		// dyRight 0.03 give dy 0.025, so each tier is 0.00375 higher.
		float dyLeft = Mathf.Abs(bottomLeft[1] + HeightIncrease - cornerLeft[1]);
		float dyRight = Mathf.Abs(bottomRight[1] + HeightIncrease - cornerRight[1]);
        float dy = 0.5f * (dyLeft + dyRight);
        TierZeroHeight = 0.15f * dy; TierOneHeight = 0.15f * dy; TierTwoHeight = 0.15f * dy;
        
        // Points 0-4; the unshifted row becomes row 0 after smoothing.
        List<float> Tier0 = vertices3D.Take(N_TIER0 * 3).ToList();
        List<float> Tier0temp = GetTier(Tier0, 0, false);
        List<float> Tier0Dot1 = new List<float>();
        Spline.CalcSpline(ref Tier0temp, ratio, ref Tier0Dot1);
        List<float> Tier0Dot1Temp = GetTier(Tier0, TierZeroHeight, true);
        Vector3 tempVec = new Vector3();
        // After the flip, slot 0 holds Tier0's point 4, so both row ends are pinned back to base y
        // and pushed sideways in x; z keeps the GetTier value.
        Tier0Dot1Temp[0] = Tier0[12] - EdgeWidth;
        Tier0Dot1Temp[1] = Tier0[13];
        Tier0Dot1Temp[Tier0Dot1Temp.Count - 3] = Tier0[0] + 0.75f * EdgeWidth;
        Tier0Dot1Temp[Tier0Dot1Temp.Count - 2] = Tier0[1];
		List<float> Tier0Dot2 = new List<float>();
        Spline.CalcSpline(ref Tier0Dot1Temp, ratio, ref Tier0Dot2);
        List<float> Tier0Dot25Temp = GetTier(Tier0, TierZeroHeight + TierOneHeight, false);
        // The last slot is Tier0 point 4, moved a further EdgeWidth sideways and raised by 2 *
        // TierOneHeight, so x4 - 2 * 0.006 = x4 - 0.012 by default.
        Tier0Dot25Temp[Tier0Dot25Temp.Count-3] = Tier0Dot1Temp[0] - EdgeWidth;
        Tier0Dot25Temp[Tier0Dot25Temp.Count - 2] = Tier0Dot1Temp[1]+2*TierOneHeight;
        Tier0Dot25Temp[Tier0Dot25Temp.Count - 1] = Tier0Dot1Temp[2];
        // Only x of the first point is changed; its y keeps the raised height.
        Tier0Dot25Temp[0] = Tier0[0] + 0.7f * EdgeWidth;

        List<float> Tier0Dot25 = new List<float>();
        Spline.CalcSpline(ref Tier0Dot25Temp, ratio, ref Tier0Dot25);
        List<float> Tier0Dot75Temp = GetTier(Tier0, TierZeroHeight + TierOneHeight + TierTwoHeight, true);
        // x4 - EdgeWidth - EdgeWidth - 0.5 * EdgeWidth, i.e. x4 - 0.015 with the default width.
        tempVec.x = Tier0Dot1Temp[0] - EdgeWidth - 0.5f*EdgeWidth;
        tempVec.y = Tier0Dot1Temp[1] + 2 * TierOneHeight + TierTwoHeight;
        tempVec.z = Tier0Dot1Temp[2];
        Tier0Dot75Temp[0] = tempVec.x;
        Tier0Dot75Temp[1] = tempVec.y;
        Tier0Dot75Temp[2] = tempVec.z;

        // Only x of the last point is set; its y and z stay as GetTier produced them.
        Tier0Dot75Temp[Tier0Dot75Temp.Count-3] = Tier0[0] + 0.6f * EdgeWidth;
        List<float> Tier0Dot75 = new List<float>();
        Spline.CalcSpline(ref Tier0Dot75Temp, ratio, ref Tier0Dot75);
        
        // Points 20-24 supply x and y for this row, while z and the first point's x come from
        // Tier0.
        List<float> Tier0Inst = vertices3D.Skip(N_TIER0 * 3 * 4).Take(N_TIER0 * 3).ToList();
        List<float> newEyeUp = new List<float>();
        newEyeUp.AddRange(new List<float> { Tier0[0], Tier0Inst[1], Tier0[2] });
        newEyeUp.AddRange(new List<float> { Tier0Inst[3], Tier0Inst[4], Tier0[5]});
        newEyeUp.AddRange(new List<float> { Tier0Inst[6], Tier0Inst[7],Tier0[8]});
        newEyeUp.AddRange(new List<float> { Tier0Inst[9], Tier0Inst[10]+HeightIncrease, Tier0[11] });
        newEyeUp.AddRange(new List<float> {Tier0Inst[12],Tier0Inst[13]+HeightIncrease,Tier0[14] });

        List<float> Tier0NewEye = new List<float>();
        Spline.CalcSpline(ref newEyeUp, ratio, ref Tier0NewEye);

        // Points 10-14; its outer row is lowered by TierMinusOneHeight, and its ends are pinned to
        // Tier0's corners, not Tier1's.
        List<float> Tier1 = vertices3D.Skip(N_TIER0 * 3 * 2).Take(N_TIER0*3).ToList();
        List<float> Tier1temp = GetTier(Tier1, 0, false);
        List<float> Tier1Dot1 = new List<float>();
        Spline.CalcSpline(ref Tier1temp, ratio, ref Tier1Dot1);
        List<float> Tier1Dot1Temp = GetTier(Tier1, -TierMinusOneHeight, true);
        Tier1Dot1Temp[0] = Tier0[12] - EdgeWidth;
        Tier1Dot1Temp[1] = Tier0[13];
        Tier1Dot1Temp[Tier1Dot1Temp.Count - 3] = Tier0[0] + 0.75f * EdgeWidth;
        Tier1Dot1Temp[Tier1Dot1Temp.Count - 2] = Tier0[1];
        List<float> Tier1Dot2 = new List<float>();
        Spline.CalcSpline(ref Tier1Dot1Temp, ratio, ref Tier1Dot2);

        
        // Points 5-9, built like Tier0 but with the EdgeWidth offsets in the opposite x direction.
        List<float> Tier2 = vertices3D.Skip(N_TIER0 * 3).Take(N_TIER0 * 3).ToList();
        List<float> Tier2temp = GetTier(Tier2, 0, false);
        List<float> Tier2Dot1 = new List<float>();
        Spline.CalcSpline(ref Tier2temp, ratio, ref Tier2Dot1);
        List<float> Tier2Dot1Temp = GetTier(Tier2, TierZeroHeight, true);
        Tier2Dot1Temp[0] = Tier2[12] + EdgeWidth;
        Tier2Dot1Temp[1] = Tier2[13];
        Tier2Dot1Temp[Tier2Dot1Temp.Count - 3] = Tier2[0] - 0.75f * EdgeWidth;
        Tier2Dot1Temp[Tier2Dot1Temp.Count - 2] = Tier2[1];
        List<float> Tier2Dot2 = new List<float>();
        Spline.CalcSpline(ref Tier2Dot1Temp, ratio, ref Tier2Dot2);
        List<float> Tier2Dot25Temp = GetTier(Tier2, TierZeroHeight + TierOneHeight, false);
        tempVec.x = Tier2Dot1Temp[0] + EdgeWidth; 
        tempVec.y = Tier2Dot1Temp[1] + 2* TierOneHeight;
        tempVec.z = Tier2Dot1Temp[2];
        Tier2Dot25Temp[Tier2Dot25Temp.Count - 3] = tempVec.x;
        Tier2Dot25Temp[Tier2Dot25Temp.Count - 2] = tempVec.y;
        Tier2Dot25Temp[Tier2Dot25Temp.Count - 1] = tempVec.z;
        Tier2Dot25Temp[0] = Tier2[0] - 0.7f * EdgeWidth;
        
        List<float> Tier2Dot25 = new List<float>();
        Spline.CalcSpline(ref Tier2Dot25Temp, ratio, ref Tier2Dot25);
        List<float> Tier2Dot75Temp = GetTier(Tier2, TierZeroHeight + TierOneHeight + TierTwoHeight, true);
        tempVec.x = Tier2Dot1Temp[0] + EdgeWidth + 0.5f*EdgeWidth;
        tempVec.y = Tier2Dot1Temp[1] + 2 * TierOneHeight + TierTwoHeight;
        tempVec.z = Tier2Dot1Temp[2];
        Tier2Dot75Temp[0] = tempVec.x;
        Tier2Dot75Temp[1] = tempVec.y;
        Tier2Dot75Temp[2] = tempVec.z;

        Tier2Dot75Temp[Tier2Dot75Temp.Count - 3] = Tier2[0] - 0.6f * EdgeWidth;
        List<float> Tier2Dot75 = new List<float>();
        Spline.CalcSpline(ref Tier2Dot75Temp, ratio, ref Tier2Dot75);

        // Points 25-29 first, used only for the newEyeBottom row.
        List<float> Tier3 = vertices3D.Skip(N_TIER0 * 3 * 5).Take(N_TIER0 * 3).ToList();
        List<float> newEyeBottom = new List<float>();
        newEyeBottom.AddRange(new List<float> { Tier2[0], Tier3[1], Tier2[2] });
        newEyeBottom.AddRange(new List<float> { Tier3[3],Tier3[4], Tier2[5] });
        newEyeBottom.AddRange(new List<float> { Tier3[6], Tier3[7], Tier2[8] });
        newEyeBottom.AddRange(new List<float> { Tier3[9], Tier3[10]+HeightIncrease, Tier2[11] });
        newEyeBottom.AddRange(new List<float> { Tier3[12], Tier3[13] +HeightIncrease, Tier2[14] });

        List<float> newEyeBottoms = new List<float>();
        Spline.CalcSpline(ref newEyeBottom, ratio, ref newEyeBottoms);

        // Reassigned to points 15-19 for rows 12 and 13.
        Tier3 = vertices3D.Skip(N_TIER0 * 3 * 3).Take(N_TIER0 * 3).ToList();
        List<float> Tier3Temp = GetTier(Tier3, 0, false);
        // The first point takes Tier2 point 0's x, leaving its y and z from points 15-19.
        Tier3Temp[0] = Tier2[0];
        List<float> Tier3Dot1 = new List<float>();
        Spline.CalcSpline(ref Tier3Temp, ratio, ref Tier3Dot1);
        List<float> Tier3Dot1Temp = GetTier(Tier3, -TierMinusOneHeight, true);
        // Ends are pinned to Tier2's corners with the same mirrored offsets as Tier2Dot1Temp.
        Tier3Dot1Temp[0] = Tier2[12] + EdgeWidth;
        Tier3Dot1Temp[1] = Tier2[13];
        Tier3Dot1Temp[Tier3Dot1Temp.Count - 3] = Tier2[0] - 0.75f * EdgeWidth;
        Tier3Dot1Temp[Tier3Dot1Temp.Count - 2] = Tier2[1];
        List<float> Tier3Dot2 = new List<float>();
        Spline.CalcSpline(ref Tier3Dot1Temp, ratio, ref Tier3Dot2);

        Vector3[] finalVectices = new Vector3[(Tier0Dot2.Count + Tier0Dot1.Count + Tier0Dot25.Count + Tier0Dot2.Count + Tier0NewEye.Count + Tier2Dot2.Count
			+ Tier2Dot1.Count + Tier2Dot25.Count + Tier2Dot2.Count + newEyeBottoms.Count + Tier1Dot2.Count + Tier1Dot1.Count + Tier3Dot2.Count + Tier3Dot1.Count)/3];
		// Every row is copied using Tier0Dot1's point count, so a spline output with fewer points
		// throws and a longer one is cut short.
		int numberPerShape=Tier0Dot1.Count/3;
		int currentShape=0;
        // Row order here must match GetTriangles: rows 0-4 are the Tier0 chain, 5-9 the Tier2
        // chain, 10-11 Tier1 and 12-13 Tier3.
        for (int i = 0; i < numberPerShape; i++)
        {
            finalVectices[currentShape * numberPerShape + i] = new Vector3(Tier0Dot1[3*i],Tier0Dot1[3*i+1],Tier0Dot1[3*i+2]);
        }
        currentShape++;
        for (int i = 0; i < numberPerShape; i++)
        {
            finalVectices[currentShape * numberPerShape + i] = new Vector3(Tier0Dot2[3 * i], Tier0Dot2[3 * i + 1], Tier0Dot2[3 * i + 2]);
        }
        currentShape++;
        for (int i = 0; i < numberPerShape; i++)
        {
            finalVectices[currentShape * numberPerShape + i] = new Vector3(Tier0Dot25[3 * i], Tier0Dot25[3 * i + 1], Tier0Dot25[3 * i + 2]);
        }
        currentShape++;
        for (int i = 0; i < numberPerShape; i++)
        {
            finalVectices[currentShape * numberPerShape + i] = new Vector3(Tier0Dot75[3 * i], Tier0Dot75[3 * i + 1], Tier0Dot75[3 * i + 2]);
        }
        currentShape++;
		for (int i = 0; i < numberPerShape; i++)
        {
            // Row 4, the last row of the first chain, which no strip connects to row 5.
            finalVectices[currentShape * numberPerShape + i] = new Vector3(Tier0NewEye[3 * i], Tier0NewEye[3 * i + 1], Tier0NewEye[3 * i + 2]);
        }
        currentShape++;
        for (int i = 0; i < numberPerShape; i++)
        {
            finalVectices[currentShape * numberPerShape + i] = new Vector3(Tier2Dot1[3 * i], Tier2Dot1[3 * i + 1], Tier2Dot1[3 * i + 2]);
        }
        currentShape++;
        for (int i = 0; i < numberPerShape; i++)
        {
            finalVectices[currentShape * numberPerShape + i] = new Vector3(Tier2Dot2[3 * i], Tier2Dot2[3 * i + 1], Tier2Dot2[3 * i + 2]);
        }
        currentShape++;
        for (int i = 0; i < numberPerShape; i++)
        {
            finalVectices[currentShape * numberPerShape + i] = new Vector3(Tier2Dot25[3 * i], Tier2Dot25[3 * i + 1], Tier2Dot25[3 * i + 2]);
        }
        currentShape++;
        for (int i = 0; i < numberPerShape; i++)
        {
            finalVectices[currentShape * numberPerShape + i] = new Vector3(Tier2Dot75[3 * i], Tier2Dot75[3 * i + 1], Tier2Dot75[3 * i + 2]);
        }
        currentShape++;
        for (int i = 0; i < numberPerShape; i++)
        {
            // Row 9 closes the second chain.
            finalVectices[currentShape * numberPerShape + i] = new Vector3(newEyeBottoms[3 * i], newEyeBottoms[3 * i + 1], newEyeBottoms[3 * i + 2]);
        }
        currentShape++;
        for (int i = 0; i < numberPerShape; i++)
        {
            // Row 10, first of the two Tier1 rows joined by a single strip.
            finalVectices[currentShape * numberPerShape + i] = new Vector3(Tier1Dot1[3 * i], Tier1Dot1[3 * i + 1], Tier1Dot1[3 * i + 2]);
        }
        currentShape++;
        for (int i = 0; i < numberPerShape; i++)
        {
            finalVectices[currentShape * numberPerShape + i] = new Vector3(Tier1Dot2[3 * i], Tier1Dot2[3 * i + 1], Tier1Dot2[3 * i + 2]);
        }
        currentShape++;
        for (int i = 0; i < numberPerShape; i++)
        {
            // Row 12, first of the two Tier3 rows joined by the final strip.
            finalVectices[currentShape * numberPerShape + i] = new Vector3(Tier3Dot1[3 * i], Tier3Dot1[3 * i + 1], Tier3Dot1[3 * i + 2]);
        }
        currentShape++;
        for (int i = 0; i < numberPerShape; i++)
        {
            finalVectices[currentShape * numberPerShape + i] = new Vector3(Tier3Dot2[3 * i], Tier3Dot2[3 * i + 1], Tier3Dot2[3 * i + 2]);
        }
        return finalVectices;
    }
}
