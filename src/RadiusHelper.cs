using UnityEngine;

/// <summary>
/// Walks the cells around a centre ring by ring, nearest first.
/// </summary>
public static class RadiusHelper
{
    /// <summary>
    /// The offset of the step-th cell: step 0 is the centre, then ring 1, ring 2 and so on. Rings
    /// are squares with diagonals included (8r cells), else diamonds (4r cells).
    /// </summary>
    public static Vector3 GetCurrentXY(int step, bool includeDiagonals)
    {
        if (step <= 0)
        {
            return Vector3.zero;
        }

        int ring = 1;
        int index = step - 1;
        while (index >= RingSize(ring, includeDiagonals))
        {
            index -= RingSize(ring, includeDiagonals);
            ring++;
        }

        int seen = 0;
        for (int x = -ring; x <= ring; x++)
        {
            for (int y = -ring; y <= ring; y++)
            {
                int distance = includeDiagonals ? System.Math.Max(System.Math.Abs(x), System.Math.Abs(y)) : System.Math.Abs(x) + System.Math.Abs(y);
                if (distance != ring)
                {
                    continue;
                }
                if (seen == index)
                {
                    return new Vector3(x, y, 0);
                }
                seen++;
            }
        }
        return Vector3.zero;
    }

    static int RingSize(int ring, bool includeDiagonals)
    {
        return includeDiagonals ? 8 * ring : 4 * ring;
    }
}
