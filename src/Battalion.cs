using UnityEngine;

/// <summary>
/// A unit of a nation standing on a tile (the tile's army). Its type tells roads apart from the
/// other units; an undercover unit shows its colour only to non-enemies.
/// </summary>
public class Battalion
{
    public enum Type { City, Road }

    public Type type;
    public LandTile tile;
    public Nation nation;
    public bool undercover;

    public bool IsUndercover()
    {
        return undercover;
    }

    /// <summary>
    /// A unit is drawn in its nation's colour.
    /// </summary>
    public Color GetColor()
    {
        return nation.GetNationColor();
    }
}
