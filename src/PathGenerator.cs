/*
 * Generates point paths in two ways: spherical interpolation between two points around an origin,
 * and Catmull-Rom smoothing. GetSmoothPoints pads the input with end control points through
 * PathControlPointGenerator, then samples the spline evenly through Interp.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public static class PathGenerator {
	/// <summary>
	/// Returns sens + 2 points with the exact start and end. Interior points slerp the vectors
	/// relative to origin, so sens 3 gives fractions 0.25, 0.5 and 0.75, and sens 0 gives only the
	/// two ends.
	/// </summary>
	public static Vector3[] GenSlerpPath(Vector3 start, Vector3 end, int sens, Vector3 origin = default(Vector3)) {
		float time = 1f/(sens+1);
		Vector3[] returnArr = new Vector3[sens + 2];
		returnArr [0] = start;
		returnArr [sens + 1] = end;
		start -= origin;
		end -= origin;
		for (int i=1; i<=sens; ++i) {
			Vector3 v1 = Vector3.Slerp (start, end, (i*time));
			returnArr [i] = v1 + origin;
		}
		return returnArr;
	}

    public static Vector2[] GenSlerpPath(Vector2 start, Vector2 end, int sens, Vector2 origin = default(Vector2))
    {
        float time = 1f / (sens + 1);
        Vector2[] returnArr = new Vector2[sens + 2];
        returnArr[0] = start;
        returnArr[sens + 1] = end;
        start -= origin;
        end -= origin;
        for (int i = 1; i <= sens; ++i)
        {
            // Vector2 arguments widen to Vector3 with z 0, and the result is narrowed back.
            Vector2 v1 = Vector3.Slerp(start, end, (i * time));
            returnArr[i] = v1 + origin;
        }
        return returnArr;
    }

    private static Vector3[] PathControlPointGenerator(Vector3[] path)
    {
        Vector3[] suppliedPath;
        Vector3[] vector3s;

        //create and store path points:
        suppliedPath = path;

        //populate calculate path;
        int offset = 2;
        vector3s = new Vector3[suppliedPath.Length + offset];
        System.Array.Copy(suppliedPath, 0, vector3s, 1, suppliedPath.Length);

        //populate start and end control points:
        vector3s[0] = vector3s[1] + (vector3s[1] - vector3s[2]);
        vector3s[vector3s.Length - 1] = vector3s[vector3s.Length - 2] + (vector3s[vector3s.Length - 2] - vector3s[vector3s.Length - 3]);

        //is this a closed, continuous loop? yes? well then so let's make a continuous Catmull-Rom spline!
        if (vector3s[1] == vector3s[vector3s.Length - 2])
        {
            Vector3[] tmpLoopSpline = new Vector3[vector3s.Length];
            System.Array.Copy(vector3s, tmpLoopSpline, vector3s.Length);
            tmpLoopSpline[0] = tmpLoopSpline[tmpLoopSpline.Length - 3];
            tmpLoopSpline[tmpLoopSpline.Length - 1] = tmpLoopSpline[2];
            vector3s = new Vector3[tmpLoopSpline.Length];
            System.Array.Copy(tmpLoopSpline, vector3s, tmpLoopSpline.Length);
        }

        return (vector3s);
    }

    public static List<Vector3> GetSmoothPoints(Vector3[] points,int smooth=8) {
        if (points.Length == 1) {
            return points.ToList();
        }
        points = PathControlPointGenerator(points);
        List<Vector3> controlPoints = new List<Vector3>();

        // The sample count uses the padded length. Sampling starts at i = 1, so the first sample
        // lies just past the first point and the last lands on the final point.
        int SmoothAmount = points.Length * smooth;

        for (int i = 1; i <= SmoothAmount; i++)
        {
            float pm = (float)i / SmoothAmount;
            Vector3 currPt = Interp(points, pm);
            controlPoints.Add(currPt);
        }
        return controlPoints;
    }

    /// <summary>
    /// not exposed
    /// </summary>
    static Vector3 Interp(Vector3[] pts, float t)
    {
        // Maps t in 0..1 to one of Length - 3 sections. With six padded points there are three
        // sections: t 0.5 picks section 1 with u 0.5, and t 1 is clamped to section 2 with u 1.
        int numSections = pts.Length - 3;
        int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
        float u = t * numSections - currPt;

        Vector3 a = pts[currPt];
        Vector3 b = pts[currPt + 1];
        Vector3 c = pts[currPt + 2];
        Vector3 d = pts[currPt + 3];

        return .5f * (
            (-a + 3f * b - 3f * c + d) * (u * u * u)
            + (2f * a - 5f * b + 4f * c - d) * (u * u)
            + (-a + c) * u
            + 2f * b
        );
    }
}
