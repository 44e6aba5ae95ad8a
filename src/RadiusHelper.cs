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

        // The ring's cells by x, then y: the outer columns hold `edge` cells each, the columns
        // between them two (bottom, top).
        int edge = includeDiagonals ? 2 * ring + 1 : 1;
        int middle = 2 * (2 * ring - 1);
        if (index < edge || index >= edge + middle)
        {
            int x = index < edge ? -ring : ring;
            int i = index < edge ? index : index - edge - middle;
            return new Vector3(x, includeDiagonals ? i - ring : 0, 0);
        }
        int k = index - edge;
        int column = -ring + 1 + k / 2;
        int h = includeDiagonals ? ring : ring - System.Math.Abs(column);
        return new Vector3(column, k % 2 == 0 ? -h : h, 0);
    }

    static int RingSize(int ring, bool includeDiagonals)
    {
        return includeDiagonals ? 8 * ring : 4 * ring;
    }
}
