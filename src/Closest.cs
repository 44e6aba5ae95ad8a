/*
 * Finds the nearest point of the map mesh to a given point, working in the xy plane only.
 * Point2DOnMesh moves each mesh triangle into world space and asks ClosestOnTriangle for its
 * nearest point. That point is the input itself when Inside places it within the triangle,
 * otherwise the nearest of the three edge points from ClosestOnSegment. The triangle with the
 * smallest squared distance wins.
 */
using UnityEngine;

/// <summary>
/// Nearest-point queries against the map mesh in the xy plane.
/// </summary>
public static class Closest
{
    /// <summary>
    /// The point of the map mesh (in world space, z dropped) nearest to the given point, and the
    /// index of the triangle it lies on. A point over the mesh is returned unchanged.
    /// </summary>
    public static Vector3 Point2DOnMesh(Vector3 point, out int triangleIndex)
    {
        Transform mapTransform = Map.Instance.transform;
        Vector3[] vertices = Map.Instance.mesh.vertices;
        int[] triangles = Map.Instance.mesh.triangles;
        Vector2 p = new Vector2(point.x, point.y);

        // With no triangles, the index stays -1 and the input point comes back with z set to 0.
        triangleIndex = -1;
        Vector2 best = p;
        float bestDistance = float.MaxValue;

        for (int t = 0; t < triangles.Length / 3; t++)
        {
            Vector3 a3 = mapTransform.TransformPoint(vertices[triangles[t * 3]]);
            Vector3 b3 = mapTransform.TransformPoint(vertices[triangles[t * 3 + 1]]);
            Vector3 c3 = mapTransform.TransformPoint(vertices[triangles[t * 3 + 2]]);
            Vector2 closest = ClosestOnTriangle(p, new Vector2(a3.x, a3.y), new Vector2(b3.x, b3.y), new Vector2(c3.x, c3.y));
            float distance = SqrDistance(closest, p);
            // The strict comparison keeps the first triangle on a tie.
            if (distance < bestDistance)
            {
                bestDistance = distance;
                best = closest;
                triangleIndex = t;
                // A distance of zero means the point lies on this triangle, so no later triangle
                // can be nearer.
                if (distance == 0f)
                    break;
            }
        }

        return new Vector3(best.x, best.y, 0f);
    }

    static Vector2 ClosestOnTriangle(Vector2 p, Vector2 a, Vector2 b, Vector2 c)
    {
        if (Inside(p, a, b, c))
            return p;

        Vector2 ab = ClosestOnSegment(p, a, b);
        Vector2 bc = ClosestOnSegment(p, b, c);
        Vector2 ca = ClosestOnSegment(p, c, a);

        Vector2 best = ab;
        if (SqrDistance(bc, p) < SqrDistance(best, p)) best = bc;
        if (SqrDistance(ca, p) < SqrDistance(best, p)) best = ca;
        return best;
    }

    static bool Inside(Vector2 p, Vector2 a, Vector2 b, Vector2 c)
    {
        float d1 = Cross(p, a, b);
        float d2 = Cross(p, b, c);
        float d3 = Cross(p, c, a);
        bool hasNegative = d1 < 0 || d2 < 0 || d3 < 0;
        bool hasPositive = d1 > 0 || d2 > 0 || d3 > 0;
        // Zero cross products count as inside, so points on an edge pass, and mixed signs fail for
        // either winding order.
        return !(hasNegative && hasPositive);
    }

    static float Cross(Vector2 p, Vector2 a, Vector2 b)
    {
        return (p.x - b.x) * (a.y - b.y) - (a.x - b.x) * (p.y - b.y);
    }

    static Vector2 ClosestOnSegment(Vector2 p, Vector2 a, Vector2 b)
    {
        float abX = b.x - a.x;
        float abY = b.y - a.y;
        float lengthSquared = abX * abX + abY * abY;
        // A zero-length edge has no direction, so its single point is the answer.
        if (lengthSquared == 0f)
            return a;
        // Clamping keeps the projection on the segment: a=(0,0), b=(2,0), p=(3,1) gives 6/4=1.5,
        // clamped to 1, so (2,0).
        float t = Mathf.Clamp01(((p.x - a.x) * abX + (p.y - a.y) * abY) / lengthSquared);
        return new Vector2(a.x + abX * t, a.y + abY * t);
    }

    static float SqrDistance(Vector2 a, Vector2 b)
    {
        return (a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y);
    }
}
