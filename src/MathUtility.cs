/*
 * Small float geometry helpers in the XY plane: tolerant float comparison, the crossing point of
 * two lines, and the tangent points from an outside point to a circle.
 */
using System;
using UnityEngine;

public class MathUtility {
    public static bool NearlyEqual(float a, float b, float epsilon = 0.001f)
    {
        float absA = Math.Abs(a);
        float absB = Math.Abs(b);
        float diff = Math.Abs(a - b);

        // Exact matches pass; at zero or a vanishing difference the absolute difference is tested,
        // otherwise the difference relative to |a|+|b|: 1000 and 1001 give 1/2001, about 0.0005,
        // so they count as equal.
        if (a == b)
        {
            return true;
        } 
        else if (a == 0 || b == 0 || diff < float.Epsilon)
        {
            return diff < epsilon;
        }
        else
        {
            return diff / (absA + absB) < epsilon;
        }
    }

    //两条直线的交点
    public static Vector3 GetIntersectionPoint(Vector3 A1, Vector3 A2, Vector3 B1, Vector3 B2, out bool found)
    {
        // Cross product of the two directions in XY; zero means the lines are parallel.
        float tmp = (B2.x - B1.x) * (A2.y - A1.y) - (B2.y - B1.y) * (A2.x - A1.x);

        if (tmp == 0)
        {
            // No solution!
            found = false;
            return Vector3.zero;
        }
        
        // The lines are unbounded, so mu can fall outside 0 to 1; z is taken from A1.
        float mu = ((A1.x - B1.x) * (A2.y - A1.y) - (A1.y - B1.y) * (A2.x - A1.x)) / tmp;
        found = true;

        return new Vector3(
            B1.x + (B2.x - B1.x) * mu,
            B1.y + (B2.y - B1.y) * mu,
            A1.z);
    }

    //求外一点到圆的切线两个交点	
    public static void GetTangentPoints(Vector3 sphereCenter, float sphereRadius, Vector3 outerPoint, out Vector3 tangentPoint1, out Vector3 tangentPoint2)
    {
        Vector3 offsetPoint = outerPoint - sphereCenter;
        // Angle between the center-to-point direction and each tangent radius: radius 1 at
        // distance 2 gives 60 degrees. A point inside the circle gives a ratio above 1 and no
        // valid angle.
        float angle = Mathf.Rad2Deg * Mathf.Acos(sphereRadius / offsetPoint.magnitude);

        // Rotating about Z keeps both results in the XY plane.
        Vector3 temp1 = Quaternion.AngleAxis(angle, Vector3.forward) * offsetPoint;
        Vector3 temp2 = Quaternion.AngleAxis(-angle, Vector3.forward) * offsetPoint;

        tangentPoint1 = sphereCenter + temp1.normalized * sphereRadius;
        tangentPoint2 = sphereCenter + temp2.normalized * sphereRadius;
    }
}
