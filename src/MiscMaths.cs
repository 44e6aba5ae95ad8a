using UnityEngine;

public static class MiscMaths
{
    /// <summary>
    /// How deep the tile lies in its owner's land: the fewest steps along straight lines from it
    /// to the first tile not held by its owner (or off the map). Orthogonal and diagonal lines are
    /// walked as asked; with waterEnds, water also ends a line.
    /// </summary>
    public static float getLinearContourDistance(LandTile tile, bool orthogonal, bool diagonal, bool waterEnds)
    {
        int best = int.MaxValue;
        for (int dx = -1; dx <= 1; dx++)
        {
            for (int dy = -1; dy <= 1; dy++)
            {
                if (dx == 0 && dy == 0) continue;
                bool isDiagonal = dx != 0 && dy != 0;
                if (isDiagonal ? !diagonal : !orthogonal) continue;

                int steps = 1;
                LandTile next = Map.grid.GetValue(tile.x + dx, tile.y + dy);
                while (next != null && next.owner == tile.owner && !(waterEnds && !next.IsLand()))
                {
                    steps++;
                    next = Map.grid.GetValue(tile.x + dx * steps, tile.y + dy * steps);
                }
                best = Mathf.Min(best, steps);
            }
        }
        return best == int.MaxValue ? 0f : best;
    }
}
