using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map grid (Map.grid) seen as points, with the scenario data waiting to be loaded onto it.
/// </summary>
public class Grid
{
    public static readonly Grid Instance = new Grid();

    public WavemapData dataToLoad = new WavemapData();

    public int width => Map.grid.width;
    public int height => Map.grid.height;

    /// <summary>
    /// Every cell of the grid, column by column.
    /// </summary>
    public List<Point> GetAllLoadedPointsInGrid()
    {
        List<Point> points = new List<Point>();
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                points.Add(new Point(x, y));
            }
        }
        return points;
    }

    /// <summary>
    /// Null off the grid.
    /// </summary>
    public LandTile GetLandTileAtPoint(Point p)
    {
        return Map.grid.GetValue(p.x, p.y);
    }

    /// <summary>
    /// The world position of the cell's centre.
    /// </summary>
    public Vector3 CubeToWorld(Vector2Int cell)
    {
        return Map.grid.GetWorldPosition(cell.x, cell.y, true);
    }
}
