/*
 * A fixed-size 2D grid that maps between cell indices and world positions. Cell (x, y) covers
 * cellSize units starting from originPosition. Writes outside the bounds are ignored and reads
 * outside them return default. Because of this, callers such as GridPathfinding and MapUtils get
 * null for off-grid tiles and must check for it.
 */
using UnityEngine;

public class SimpleGrid<TGridObject>
{
    public readonly int width;
    public readonly int height;
    public readonly float cellSize;
    public Vector3 originPosition;

    public TGridObject[,] gridArray;
    /// <summary>
    /// Must be filled whenever debugValues is on, because SetValue writes the new value's text into
    /// it.
    /// </summary>
    public TextMesh[,] debugTextMeshes;

    public bool debugLines = false;
    public bool debugValues = false;

    public void SetValue(int x, int y, TGridObject value)
    {
        if (x >= 0 && y >= 0 && x < width && y < height)
        {
            gridArray[x, y] = value;
            if (debugValues)
            {
                debugTextMeshes[x, y].text = gridArray[x, y]?.ToString();
            }
        }
    }

    public void SetValue(Vector3 worldPosition, TGridObject value)
    {
        int x, y;
        GetXY(worldPosition, out x, out y);
        SetValue(x, y, value);
    }

    /// <summary>
    /// With loop on, an index one past an edge is moved to the opposite edge. Any index still out
    /// of range returns default, which is null for LandTile.
    /// </summary>
    public TGridObject GetValue(int x, int y, bool loop = false)
    {
        if (loop && x < 0)
        {
            x = width - 1;
        }
        else if (loop && x >= width)
        {
            x = 0;
        }
        else if (loop && y < 0)
        {
            y = height - 1;
        }
        else if (loop && y >= height)
        {
            y = 0;
        }

        if (x >= 0 && y >= 0 && x < width && y < height)
        {
            return gridArray[x, y];
        }
        else
        {
            return default;
        }
    }

    public TGridObject[,] GetMatrix()
    {
        return gridArray;
    }

    public TGridObject GetValue(Vector3 worldPosition)
    {
        int x, y;
        GetXY(worldPosition, out x, out y);
        return GetValue(x, y);
    }

    public Vector3 GetWorldPosition(LandTile tile, bool cellMiddle = false)
    {
        return GetWorldPosition(tile.x, tile.y, cellMiddle);
    }

    /// <summary>
    /// Without cellMiddle this is the cell's lower-left corner; with it, the cell's centre. With
    /// cellSize 2 and origin zero, cell (3,1) gives (6,2), or (7,3) with cellMiddle.
    /// </summary>
    public Vector3 GetWorldPosition(int x, int y, bool cellMiddle = false)
    {
        Vector3 position = new Vector3(x * cellSize, y * cellSize) + originPosition;
        if (cellMiddle)
        {
            position.x += cellSize / 2f;
            position.y += cellSize / 2f;
        }
        return position;
    }

    /// <summary>
    /// FloorToInt rounds down, so a position just below or left of the origin maps to -1, not 0,
    /// and falls outside the grid.
    /// </summary>
    public void GetXY(Vector3 worldPosition, out int x, out int y)
    {
        x = Mathf.FloorToInt((worldPosition - originPosition).x / cellSize);
        y = Mathf.FloorToInt((worldPosition - originPosition).y / cellSize);
    }
}
