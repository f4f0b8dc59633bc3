/*
 * Computes a centripetal Catmull–Rom spline through 3D points stored as a flat x, y, z float list.
 * CalcSpline pads the input with one extrapolated point at each end. It copies the original points
 * into the output at a stride of ratio + 1. It fills ratio points between each adjacent pair from
 * per-axis cubics built from four consecutive points. ListExtra.Resize sizes the output, and the
 * padding is removed from the input before returning.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public static class ListExtra
{
    /// <summary>
    /// Trims from the end or appends copies of c; resizing a 2-item list to 4 adds two c values.
    /// </summary>
    public static void Resize<T>(this List<T> list, int sz, T c = default(T))
	{
		int cur = list.Count;
		if(sz < cur)
    		list.RemoveRange(sz, cur - sz);
		else if(sz > cur)
		{
        	list.AddRange(Enumerable.Repeat(c, sz - cur));
		}
	}
}
public class Spline 
{
    struct Vec3D
    {
        public Vec3D(float _x, float _y, float _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }
        public float x;
        public float y;
        public float z;
    }

    struct CubicPoly
    {
        public float c0, c1, c2, c3;

        public float eval(float t)
        {
            float t2 = t * t;
            float t3 = t2 * t;
            return c0 + c1 * t + c2 * t2 + c3 * t3;
        }
    }

    static float VecDistSquared(ref Vec3D p, ref Vec3D q)
    {
        float dx = q.x - p.x;
        float dy = q.y - p.y;
        float dz = q.z - p.z;
        return dx * dx + dy * dy + dz * dz;
    }

    /// <summary>
    /// Hermite cubic with value x0 at t = 0, x1 at t = 1, and slopes t0 and t1 there.
    /// </summary>
    static void InitCubicPoly(float x0, float x1, float t0, float t1, ref CubicPoly p)
    {
        p.c0 = x0;
        p.c1 = t0;
        p.c2 = -3 * x0 + 3 * x1 - 2 * t0 - t1;
        p.c3 = 2 * x0 - 2 * x1 + t0 + t1;
    }

    static void InitNonuniformCatmullRom(float x0, float x1, float x2, float x3, float dt0, float dt1, float dt2, ref CubicPoly p)
    {
        // Tangents at x1 and x2 use the uneven parameter spacing; multiplying by dt1 rescales them
        // so the segment runs over t from 0 to 1.
        float t1 = (x1 - x0) / dt0 - (x2 - x0) / (dt0 + dt1) + (x2 - x1) / dt1;
        float t2 = (x2 - x1) / dt1 - (x3 - x1) / (dt1 + dt2) + (x3 - x2) / dt2;
        t1 *= dt1;
        t2 *= dt1;
        InitCubicPoly(x1, x2, t1, t2, ref p);
    }

    static void InitCentripetalCR(ref Vec3D p0, ref Vec3D p1, ref Vec3D p2, ref Vec3D p3,
                                    ref CubicPoly px, ref CubicPoly py, ref CubicPoly pz)
    {
        // Spacing is the square root of the distance; points 4 apart give dt 2.
        float dt0 = (float)Math.Pow(VecDistSquared(ref p0, ref p1), 0.25f);
        float dt1 = (float)Math.Pow(VecDistSquared(ref p1, ref p2), 0.25f);
        float dt2 = (float)Math.Pow(VecDistSquared(ref p2, ref p3), 0.25f);
        // safety check for repeated points
        if (dt1 < 1e-4f)    dt1 = 1.0f;
        if (dt0 < 1e-4f)    dt0 = dt1;
        if (dt2 < 1e-4f)    dt2 = dt1;

        InitNonuniformCatmullRom(p0.x, p1.x, p2.x, p3.x, dt0, dt1, dt2, ref px);
        InitNonuniformCatmullRom(p0.y, p1.y, p2.y, p3.y, dt0, dt1, dt2, ref py);
        InitNonuniformCatmullRom(p0.z, p1.z, p2.z, p3.z, dt0, dt1, dt2, ref pz);
    }

    public static void CalcSpline(ref List<float> inputPoints, int ratio, ref List<float> outputPoints)
    {

        // For n points and ratio r, the output holds n + (n - 1)·r points over n - 1 segments; n =
        // 3, r = 2 gives 7 points.
        int paddedPointCount = inputPoints.Count / 3 + 2;
		int outputPointCount = inputPoints.Count / 3 + (inputPoints.Count / 3 - 1) * ratio;
        int segmentCount = paddedPointCount - 1 - 2;
        // Three inserts build one point reflected past the first: after each insert the indices
        // shift, so z, then y, then x are computed. (0,0,0), (1,0,0) gives (-1,0,0). Fewer than
        // two input points makes these reads go out of range.
        inputPoints.Insert(0, inputPoints[2] + (inputPoints[2] - inputPoints[5]));
        inputPoints.Insert(0, inputPoints[2] + (inputPoints[2] - inputPoints[5]));
        inputPoints.Insert(0, inputPoints[2] + (inputPoints[2] - inputPoints[5]));
        // Same reflection past the last point, appended as x, y, then z.
        inputPoints.Insert(inputPoints.Count, inputPoints[inputPoints.Count - 3] + (inputPoints[inputPoints.Count - 3] - inputPoints[inputPoints.Count - 6]));
        inputPoints.Insert(inputPoints.Count, inputPoints[inputPoints.Count - 3] + (inputPoints[inputPoints.Count - 3] - inputPoints[inputPoints.Count - 6]));
        inputPoints.Insert(inputPoints.Count, inputPoints[inputPoints.Count - 3] + (inputPoints[inputPoints.Count - 3] - inputPoints[inputPoints.Count - 6]));



        Vec3D p0 = new Vec3D(0,0,0), p1 = new Vec3D(0, 0, 0), p2 = new Vec3D(0, 0, 0), p3 = new Vec3D(0, 0, 0);
        CubicPoly cx = new CubicPoly(), cy = new CubicPoly(), cz = new CubicPoly();

        outputPoints.Resize(3 * outputPointCount);

        for (int i = 0; i < paddedPointCount - 2; ++i)
        {
		    // Originals land at point indices 0, r + 1, 2(r + 1) and so on; the +3 skips the front
		    // padding.
		    outputPoints[i * 3 * (ratio + 1)] = inputPoints[3 * i + 3];
            outputPoints[i * 3 * (ratio + 1) + 1] = inputPoints[3 * i + 1 + 3];
            outputPoints[i * 3 * (ratio + 1) + 2] = inputPoints[3 * i + 2 + 3];
        }
        for (int i = 0; i < 3 * (segmentCount); i += 3)
        {
            p0.x = inputPoints[i];
            p0.y = inputPoints[i + 1];
            p0.z = inputPoints[i + 2];

            p1.x = inputPoints[i + 3];
            p1.y = inputPoints[i + 4];
            p1.z = inputPoints[i + 5];

            p2.x = inputPoints[i + 6];
            p2.y = inputPoints[i + 7];
            p2.z = inputPoints[i + 8];

            p3.x = inputPoints[i + 9];
            p3.y = inputPoints[i + 10];
            p3.z = inputPoints[i + 11];

            InitCentripetalCR(ref p0, ref p1, ref p2, ref p3, ref cx, ref cy, ref cz);
            // Fills the r points between originals at t = 1/(r + 1) up to r/(r + 1); r = 2 uses
            // 1/3 and 2/3. With r = 0 only the originals are output.
            for (int t = 1; t <= ratio; ++t)
            {
                outputPoints[i * (ratio + 1) + 3 * t] = cx.eval(1.0f / (ratio + 1) * t);
                outputPoints[i * (ratio + 1) + 3 * t + 1] = cy.eval(1.0f / (ratio + 1) * t);
                outputPoints[i * (ratio + 1) + 3 * t + 2] = cz.eval(1.0f / (ratio + 1) * t);

            }
        }

        // Removes the padding so the caller's list is unchanged.
        inputPoints.RemoveRange(0, 3);
        inputPoints.RemoveRange(inputPoints.Count-3, 3);
        
    }
}
