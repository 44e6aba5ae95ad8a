/*
 * A fixed-size 2D grid that maps between cell indices and world positions. Cell (x, y) covers
 * cellSize units starting from originPosition. Writes outside the bounds are ignored and reads
 * outside them return default. Because of this, callers such as GridPathfinding and MapUtils get
 * null for off-grid tiles and must check for it.
 */
using System.Collections;
using System.Collections.Generic;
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

    /// <summary>
    /// Per-cell marks set by the bool form of SetValue (the editor's mask tool).
    /// </summary>
    public bool[,] maskArray;

    /// <summary>
    /// Cells of one unit from the world origin. A non-null createGridObject fills every cell.
    /// </summary>
    public SimpleGrid(int width, int height, System.Func<SimpleGrid<TGridObject>, int, int, TGridObject> createGridObject)
    {
        this.width = width;
        this.height = height;
        cellSize = 1f;
        originPosition = Vector3.zero;
        gridArray = new TGridObject[width, height];
        maskArray = new bool[width, height];
        values = new FlatView(this);

        if (createGridObject != null)
        {
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    gridArray[x, y] = createGridObject(this, x, y);
                }
            }
        }
    }

    /// <summary>
    /// The cells as one flat array, index x + y * width (the order of GetX / GetY and of
    /// Texture2D.GetPixels); reads and writes go to gridArray.
    /// </summary>
    public readonly FlatView values;

    public int GetX(int index)
    {
        return index % width;
    }

    public int GetY(int index)
    {
        return index / width;
    }

    public class FlatView : IEnumerable<TGridObject>
    {
        readonly SimpleGrid<TGridObject> grid;

        public FlatView(SimpleGrid<TGridObject> grid)
        {
            this.grid = grid;
        }

        public int Length => grid.width * grid.height;

        public TGridObject this[int index]
        {
            get => grid.gridArray[grid.GetX(index), grid.GetY(index)];
            set => grid.gridArray[grid.GetX(index), grid.GetY(index)] = value;
        }

        public IEnumerator<TGridObject> GetEnumerator()
        {
            for (int i = 0; i < Length; i++)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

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
        if (loop && y < 0)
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

    /// <summary>
    /// Marks the cell under worldPosition; true when the cell is on the grid and its mark changed.
    /// </summary>
    public bool SetValue(Vector3 worldPosition, bool value)
    {
        int x, y;
        GetXY(worldPosition, out x, out y);
        if (x < 0 || y < 0 || x >= width || y >= height || maskArray[x, y] == value)
        {
            return false;
        }
        maskArray[x, y] = value;
        return true;
    }

    public TGridObject GetValue(Vector2Int cell)
    {
        return GetValue(cell.x, cell.y);
    }

    /// <summary>
    /// The cells 4-connected to start that hold value, start included; empty when start is off
    /// the grid or holds another value.
    /// </summary>
    public List<Vector2Int> FindConnectedMatches(Vector2Int start, TGridObject value)
    {
        List<Vector2Int> cells = new List<Vector2Int>();
        EqualityComparer<TGridObject> comparer = EqualityComparer<TGridObject>.Default;
        if (start.x < 0 || start.y < 0 || start.x >= width || start.y >= height || !comparer.Equals(gridArray[start.x, start.y], value))
        {
            return cells;
        }

        bool[,] visited = new bool[width, height];
        Queue<Vector2Int> queue = new Queue<Vector2Int>();
        visited[start.x, start.y] = true;
        queue.Enqueue(start);
        Vector2Int[] steps = { new Vector2Int(1, 0), new Vector2Int(-1, 0), new Vector2Int(0, 1), new Vector2Int(0, -1) };

        while (queue.Count > 0)
        {
            Vector2Int cell = queue.Dequeue();
            cells.Add(cell);
            foreach (Vector2Int step in steps)
            {
                int nx = cell.x + step.x;
                int ny = cell.y + step.y;
                if (nx < 0 || ny < 0 || nx >= width || ny >= height || visited[nx, ny])
                {
                    continue;
                }
                if (!comparer.Equals(gridArray[nx, ny], value))
                {
                    continue;
                }
                visited[nx, ny] = true;
                queue.Enqueue(new Vector2Int(nx, ny));
            }
        }
        return cells;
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

    public Vector2Int GetXY(float worldX, float worldY)
    {
        int x, y;
        GetXY(new Vector3(worldX, worldY), out x, out y);
        return new Vector2Int(x, y);
    }
}
