using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's access to the tile map (Map.grid) and to the territory map: each tile's owner colour
/// in the textures that depend on it (the border's data texture), redrawn on the map as well.
/// </summary>
public class MapManager : MySingleton<MapManager>
{
    /// <summary>
    /// The save being loaded; nations read their fields and tiles from it.
    /// </summary>
    public GameData currentSaveData;

    readonly HashSet<Texture2D> changedTextures = new HashSet<Texture2D>();

    public int width => Map.grid.width;
    public int height => Map.grid.height;

    /// <summary>
    /// The nation in control, or the first nation in play while none is selected.
    /// </summary>
    public Nation playerInstance => InputManager.Instance.PlayerInControl() ?? (Nation.all.Count > 0 ? Nation.all[0] : null);

    /// <summary>
    /// Null off the map.
    /// </summary>
    public LandTile GetTileAt(int x, int y)
    {
        return Map.grid.GetValue(x, y);
    }

    public bool GetTileAt(int x, int y, out LandTile tile)
    {
        tile = Map.grid.GetValue(x, y);
        return tile != null;
    }

    /// <summary>
    /// The tile in its owner's colour, or clear when unowned.
    /// </summary>
    public void UpdateTerrorMapGridCell(LandTile tile)
    {
        UpdateTerrorMapGridCell(tile, tile.owner != null ? tile.owner.color : new Color(0, 0, 0, 0));
    }

    public void UpdateTerrorMapGridCell(LandTile tile, Color color)
    {
        foreach (Texture2D texture in tile.dependentTexture)
        {
            if (texture == null) continue;
            texture.SetPixel(tile.x, tile.y, color);
            changedTextures.Add(texture);
        }
        Map.Instance.AddToUpdateTiles(tile);
    }

    /// <summary>
    /// A border runs between a tile and its neighbours, so all of them are redrawn.
    /// </summary>
    public void UpdateBorders(LandTile tile)
    {
        foreach (LandTile t in new[] { tile, tile.pright, tile.pleft, tile.pup, tile.pdown })
        {
            if (t == null) continue;
            UpdateTerrorMapGridCell(t);
        }
    }

    public void ScheduleBorderUpdate(int x, int y)
    {
        LandTile tile = GetTileAt(x, y);
        if (tile != null)
        {
            UpdateBorders(tile);
        }
    }

    /// <summary>
    /// Whether mover can move onto the tile at (x, y) held by owner: it needs a neighbouring tile
    /// of its own and must not be allied to the owner.
    /// </summary>
    public bool attemptMove(int x, int y, Nation mover, Nation owner)
    {
        if (mover == null || (owner != null && mover.IsAlliedTo(owner)))
        {
            return false;
        }
        foreach (LandTile t in new[] { GetTileAt(x + 1, y), GetTileAt(x - 1, y), GetTileAt(x, y + 1), GetTileAt(x, y - 1) })
        {
            if (t != null && t.owner == mover)
            {
                return true;
            }
        }
        return false;
    }

    public void LateUpdate()
    {
        foreach (Texture2D texture in changedTextures)
        {
            texture.Apply();
        }
        changedTextures.Clear();
    }
}
