/*
 * Runs A* over a SimpleGrid of LandTile to find a route between two land tiles, and FindNation
 * uses that route to find the nation nearest the start. The search state (gCost, hCost, fCost,
 * cameFromNode) is stored on the shared LandTile objects. FindPath therefore resets every tile
 * before it searches, and two searches on the same grid cannot overlap. grid must be set before
 * any call. Straight steps cost 10 and diagonal steps cost 14.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridPathfinding
{
    /// <summary>
    /// Costs are scaled by ten so that a diagonal step, about 1.414 times a straight one, stays an
    /// integer.
    /// </summary>
    public const int MOVE_STRAIGHT_COST = 10;
    public const int MOVE_DIAGONAL_COST = 14;

    public SimpleGrid<LandTile> grid;
    /// <summary>
    /// Both lists are rebuilt by each FindPath call. They hold the tiles still to expand, and the
    /// tiles already expanded or turned away as non-land.
    /// </summary>
    public List<LandTile> openList;
    public List<LandTile> closedList;

    /// <summary>
    /// Returns the owner of the start tile if it has one. Otherwise it returns the first owned
    /// tile's nation along the path to the end tile, or null when there is no path or no tile on it
    /// is owned. The allowAnyTarget parameter is not read.
    /// </summary>
    public Nation FindNation(int startX, int startY, int endX, int endY, bool allowAnyTarget = false)
    {
        //Move the start onto land
        int i = 1;
        // A non-land start is moved with a step i that grows each pass, trying right first, then
        // left, then up, then down, and finally diagonally. The moves add up: x goes 10, 11, 13,
        // 16 while the tiles stay water and there is room on the right.
        while (!grid.GetValue(startX, startY).IsLand())
        {
            if (startX + i < grid.width - 1)
            {
                startX = startX + i;
            }
            else if (startX - i > 0)
            {
                startX = startX - i;
            }
            else if (startY + i < grid.height - 1)
            {
                startY = startY + i;
            }
            else if (startY - i > 0)
            {
                startY = startY - i;
            }
            else
            {
                startX += 1;
                startY += 1;
            }

            i += 1;
        }

        LandTile landTile = grid.GetValue(startX, startY);
        Nation nation = landTile.nation;
        if (landTile.city != null)
        {
            // On both the start tile and path tiles, a city's nation takes priority over the
            // tile's own nation.
            nation = landTile.city.nation;
        }
        if (nation != null)
        {
            return nation;
        }

        // The path search runs only when the start tile itself has no owner.
        List<LandTile> path = FindPath(startX, startY, endX, endY);
        if (path == null)
        {
            return null;
        }

        // The path runs from start to end, so the nation returned is the owned one closest to the
        // start along the route.
        for (int j = 0; j < path.Count; j++)
        {
            LandTile pathTile = path[j];
            nation = pathTile.nation;
            if (pathTile.city != null)
            {
                nation = pathTile.city.nation;
            }           
            if (nation != null)
            {
                return nation;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the tiles from start to end, both included. It returns null when either end is off
    /// the grid or is not land, or when no land route joins them. When start equals end, the result
    /// is a one-tile list.
    /// </summary>
    public List<LandTile> FindPath(int startX, int startY, int endX, int endY)
    {
        LandTile startNode = grid.GetValue(startX, startY);
        LandTile endNode = grid.GetValue(endX, endY);

        if (startNode == null || endNode == null)
        {
            return null;
        }

        if (!startNode.IsLand() || !endNode.IsLand())
        {
            return null;
        }

        openList = new List<LandTile> { startNode };
        closedList = new List<LandTile>();

        // Every tile is reset, so each call costs width×height work whatever the path length. This
        // also makes cameFromNode null on the start node, which later ends CalculatePath.
        for (int x = 0; x < grid.width; ++x)
        {
            for (int y = 0; y < grid.height; ++y)
            {
                LandTile pathNode = grid.GetValue(x, y);
                pathNode.gCost = int.MaxValue;
                pathNode.cameFromNode = null;
                pathNode.CalculateFCost();
            }
        }

        startNode.gCost = 0;
        startNode.hCost = CalculateDistance(startNode, endNode);
        startNode.CalculateFCost();

        while (openList.Count > 0)
        {
            // A linear scan of the open list. When two nodes have equal fCost, the earlier one in
            // the list wins.
            LandTile currentNode = GetLowestFCostNode(openList);
            if (currentNode == endNode)
            {
                return CalculatePath(endNode);
            }

            openList.Remove(currentNode);
            closedList.Add(currentNode);

            foreach (LandTile neighbour in GetNeighbourList(currentNode))
            {
                if (closedList.Contains(neighbour))
                {
                    continue;
                }

                // Non-land neighbours go into the closed list, so the Contains check above skips
                // them next time without another IsLand call.
                if (!neighbour.IsLand())
                {
                    closedList.Add(neighbour);
                    continue;
                }

                int tentativeGCost = currentNode.gCost + CalculateDistance(currentNode, neighbour);
                // cameFromNode is rewired only for a cheaper route, so each tile keeps the best
                // predecessor found so far.
                if (tentativeGCost < neighbour.gCost)
                {
                    neighbour.cameFromNode = currentNode;
                    neighbour.gCost = tentativeGCost;
                    neighbour.hCost = CalculateDistance(neighbour, endNode);
                    neighbour.CalculateFCost();

                    if (!openList.Contains(neighbour))
                    {
                        openList.Add(neighbour);
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Gathers up to eight tiles around the given tile, diagonals included, using bounds checks on
    /// each side before indexing the grid.
    /// </summary>
    public List<LandTile> GetNeighbourList(LandTile tile)
    {
        List<LandTile> neighbourList = new List<LandTile>();
        int x = tile.x;
        int y = tile.y;

        if (x - 1 >= 0)
        {
            neighbourList.Add(grid.GetValue(x - 1, y));
            if (y - 1 >= 0)
            {
                neighbourList.Add(grid.GetValue(x - 1, y - 1));
            }
            if (y + 1 < grid.height)
            {
                neighbourList.Add(grid.GetValue(x - 1, y + 1));
            }
        }

        if (x + 1 < grid.width)
        {
            neighbourList.Add(grid.GetValue(x + 1, y));
            if (y - 1 >= 0)
            {
                neighbourList.Add(grid.GetValue(x + 1, y - 1));
            }
            if (y + 1 < grid.height)
            {
                neighbourList.Add(grid.GetValue(x + 1, y + 1));
            }
        }

        if (y - 1 >= 0)
        {
            neighbourList.Add(grid.GetValue(x, y - 1));
        }
        if (y + 1 < grid.height)
        {
            neighbourList.Add(grid.GetValue(x, y + 1));
        }

        return neighbourList;
    }

    /// <summary>
    /// Follows cameFromNode links back from the end until a node with no predecessor, which is the
    /// start after the reset in FindPath. The list is then reversed into start-to-end order.
    /// </summary>
    public List<LandTile> CalculatePath(LandTile endNode)
    {
        List<LandTile> path = new List<LandTile>();
        path.Add(endNode);
        LandTile currentNode = endNode;
        while (currentNode.cameFromNode != null)
        {
            path.Add(currentNode.cameFromNode);
            currentNode = currentNode.cameFromNode;
        }
        path.Reverse();
        return path;
    }

    public LandTile GetLowestFCostNode(List<LandTile> pathNodeList)
    {
        LandTile lowestFCostNode = pathNodeList[0];
        for (int i = 1; i < pathNodeList.Count; ++i)
        {
            if (pathNodeList[i].fCost < lowestFCostNode.fCost)
            {
                lowestFCostNode = pathNodeList[i];
            }
        }

        return lowestFCostNode;
    }

    /// <summary>
    /// Octile distance: diagonal steps cover the shorter axis and straight steps cover the rest.
    /// From (0,0) to (3,1): dx 3, dy 1, so 14×1 + 10×2 = 34.
    /// </summary>
    public int CalculateDistance(LandTile a, LandTile b)
    {
        int xDistance = Mathf.Abs(a.x - b.x);
        int yDistance = Mathf.Abs(a.y - b.y);
        int remaining = Mathf.Abs(xDistance - yDistance);
        return MOVE_DIAGONAL_COST * Mathf.Min(xDistance, yDistance) + MOVE_STRAIGHT_COST * remaining;
    }
}
