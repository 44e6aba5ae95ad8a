/*
 * Checks the grid pathfinder on small land-and-water grids built from text rows: paths must stay
 * on land, routes blocked by water give null, and FindNation reports the first owned tile met
 * along a path.
 */
using System.Collections.Generic;
using Xunit;

public class PathfindingTests
{
    // Rows from the top; '#' land, '~' water.
    static SimpleGrid<LandTile> Grid(params string[] rows)
    {
        // Rows are listed top first but y = 0 is the bottom, so row index h-1-y is read. In a
        // 4-row grid, y = 0 reads rows[3].
        int h = rows.Length, w = rows[0].Length;
        var grid = new SimpleGrid<LandTile>(w, h, null);
        for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
                grid.SetValue(x, y, new LandTile(rows[h - 1 - y][x] == '#' ? LandTile.Type.Land : LandTile.Type.Water, grid, x, y));
        return grid;
    }

    [Fact]
    public void FindPathGoesAroundWater()
    {
        // The only land route from bottom-left (0,0) to top-right (4,3) runs along the outer ring.
        // The land tile at (2,1) is closed in by water.
        var grid = Grid(
            "#####",
            "#~~~#",
            "#~#~#",
            "#####");
        var path = new GridPathfinding { grid = grid }.FindPath(0, 0, 4, 3);
        Assert.NotNull(path);
        Assert.Equal(grid.GetValue(0, 0), path[0]);
        Assert.Equal(grid.GetValue(4, 3), path[path.Count - 1]);
        Assert.All(path, t => Assert.True(t.IsLand()));
        // Tiles in column 0 and row 0 are neighbours too.
        Assert.Equal(path.Count, new GridPathfinding { grid = grid }.FindPath(4, 3, 0, 0)?.Count);
    }

    [Fact]
    public void FindPathAcrossWaterIsNull()
    {
        // Column 2 is water in both rows, so no land route connects x = 0 and x = 4. The second
        // call targets a water tile itself.
        var grid = Grid("##~##", "##~##");
        Assert.Null(new GridPathfinding { grid = grid }.FindPath(0, 0, 4, 1));
        Assert.Null(new GridPathfinding { grid = grid }.FindPath(0, 0, 2, 0));
    }

    [Fact]
    public void FindNationReturnsFirstOwnedTileOnThePath()
    {
        var grid = Grid("#####");
        var near = new Nation { id = 1, name = "Near", tiles = new List<LandTile>() };
        var far = new Nation { id = 2, name = "Far", tiles = new List<LandTile>() };
        // From (0,0), the tile at x = 2 owned by near is met before x = 4. Starting from (4,0)
        // gives far, so the start tile itself counts as a tile on the path.
        grid.GetValue(2, 0).owner = near;
        grid.GetValue(4, 0).owner = far;
        var finder = new GridPathfinding { grid = grid };
        Assert.Equal(near, finder.FindNation(0, 0, 4, 0));
        Assert.Equal(far, finder.FindNation(4, 0, 0, 0));
    }
}
