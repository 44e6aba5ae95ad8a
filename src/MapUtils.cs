/*
 * Map helpers for the client. They work out what the pointer is over, draw saved game data as a
 * one-pixel-per-tile texture, and convert between terrain types, their colours and their land
 * values. Hit-testing reads Map.Instance.grid and Camera.main. GetLandType reverses
 * GetTerrainColor by exact colour match, so the two must change together.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class MapUtils
{
    public enum ClickTarget
    {
        Nothing,
        Map,
        UI,
    }

    public enum ColorScheme { Classic, Wide };

    /// <summary>
    /// Returns UI when the EventSystem reports a UI object under the pointer. It returns Nothing
    /// when no map exists, or when the tile under the pointer is off the grid or not land. It
    /// returns Map otherwise. mouseWorldPos stays zero in the first two cases.
    /// </summary>
    public static ClickTarget GetClickTarget(out Vector3 mouseWorldPos)
    {
        mouseWorldPos = Vector3.zero;
        if (EventSystem.current.IsPointerOverGameObject())
        {
            return ClickTarget.UI;
        }

        if (Map.Instance == null)
        {
            return ClickTarget.Nothing;
        }
        mouseWorldPos = Utils.GetMouseWorldPositionWithZ(Camera.main);
        int x, y;
        Map.grid.GetXY(mouseWorldPos, out x, out y);
        LandTile landTile = Map.grid.GetValue(x, y);
        if (landTile == null || !landTile.IsLand())
        {
            return ClickTarget.Nothing;
        }

        return ClickTarget.Map;
    }

    public static bool isMouseOverUISimple()
    {
        if (EventSystem.current.IsPointerOverGameObject())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true at once when the EventSystem reports UI under the pointer. Otherwise it returns
    /// false for tiles that are off the grid or not land, and then true only when a
    /// MapInteractionBlocker covers the screen position.
    /// </summary>
    public static bool isMouseOverUI()
    {
        if (EventSystem.current.IsPointerOverGameObject())
        {
            return true;
        }

        Vector3 screenPosition = Input.mousePosition;
        Vector3 worldPosition = Utils.GetMouseWorldPositionWithZ();

        int x, y;
        Map.grid.GetXY(worldPosition, out x, out y);
        LandTile landTile = Map.grid.GetValue(x, y);
        if (landTile == null || !landTile.IsLand())
        {
            return false;
        }

        // A blocker under the pointer counts as UI; the map takes the click otherwise.
        return MapInteractionBlocker.IsMouseOverBlocker(screenPosition);
    }
    
    /// <summary>
    /// Builds a point-filtered texture with one pixel per tile of data.tileMap. Unowned water stays
    /// transparent. Unowned land and each nation's starting tile are opaque black, and other owned
    /// tiles take their nation's colour. landCount counts the pixels that are not transparent, so a
    /// 2×1 map with one unowned land tile and one water tile gives a count of 1.
    /// </summary>
    public static Texture2D DrawGameData(GameData data, out int landCount)
    {
        LandTile[,] landTiles = data.tileMap;
        int width = landTiles.GetLength(0);
        int height = landTiles.GetLength(1);

        Texture2D texture = new Texture2D(width, height);
        texture.filterMode = FilterMode.Point;
        texture.wrapMode = TextureWrapMode.Clamp;

        landCount = 0;

        Color transparent = new Color(0, 0, 0, 0);
        Color unownedLand = new Color(0, 0, 0, 1);

        for (int x = 0; x < width; ++x)
        {
            for (int y = 0; y < height; ++y)
            {
                LandTile landTile = landTiles[x, y];
                Color color = transparent;

                if (landTile.HasNation())
                {
                    // nationId is used directly as an index into data.nations, so every owned tile
                    // must carry a valid index.
                    NationBase n = data.nations[landTile.nationId];
                    if (n.pos.x == landTile.x && n.pos.y == landTile.y)
                    {
                        color = unownedLand;
                    }
                    else
                    {
                        color = n.color;
                    }
                }
                else
                {
                    if (landTile.IsLand())
                    {
                        color = unownedLand;
                    }
                }

                if (color != transparent)
                {
                    ++landCount;
                }
                
                texture.SetPixel(x, y, color);
            }
        }
        // Apply sends the SetPixel changes to the GPU copy; the texture would not show them
        // without this call.
        texture.Apply();

        return texture;
    }

    /// <summary>
    /// Type values not listed fall through to the Land grey.
    /// </summary>
    public static Color GetTerrainColor(LandTile.Type type)
    {
        switch (type)
        {
            default:
            case LandTile.Type.Land:
                return new Color(112f / 255f, 112f / 255f, 112f / 255f);
            case LandTile.Type.HillLand:
                return new Color(78f / 255f, 78f / 255f, 78f / 255f);
            case LandTile.Type.Water:
                return new Color(0, 0, 128f / 255f);
            case LandTile.Type.Mountain:
                return new Color(48f / 255f, 48f / 255f, 48f / 255f); 
        }
    }

    /// <summary>
    /// Colours are compared exactly. Only the four colours from GetTerrainColor are recognised, and
    /// any other colour is read as Land.
    /// </summary>
    public static LandTile.Type GetLandType(Color color)
    {
        if (color == GetTerrainColor(LandTile.Type.Land))
        {
            return LandTile.Type.Land;
        }
        else if (color == GetTerrainColor(LandTile.Type.HillLand))
        {
            return LandTile.Type.HillLand;
        }
        else if (color == GetTerrainColor(LandTile.Type.Mountain))
        {
            return LandTile.Type.Mountain;
        }
        else if (color == GetTerrainColor(LandTile.Type.Water))
        {
            return LandTile.Type.Water;
        }
        else
        {
            return LandTile.Type.Land;
        }
    }

    /// <summary>
    /// Types not listed get the Land value of 3.
    /// </summary>
    public static int GetLandValue(LandTile.Type type)
    {
        switch (type)
        {
            default:
            case LandTile.Type.Land:
                return 3;
            case LandTile.Type.HillLand:
                return 2;
            case LandTile.Type.Water:
                return 0;
            case LandTile.Type.Mountain:
                return 1;
        }
    }

    /// <summary>
    /// Integer Random.Range excludes its upper bound, so each channel is lower to 254, over 255.
    /// Wide allows channels down to 64, and Classic keeps them at 100 or above.
    /// </summary>
    public static Color GetRandomColor(ColorScheme colorScheme)
    {
        int lower = colorScheme == ColorScheme.Wide ? 64 : 100;
        return new Color(Random.Range(lower, 255) / 255f, Random.Range(lower, 255) / 255f, Random.Range(lower, 255) / 255f);
    }
}
