using System.Collections.Generic;

/// <summary>
/// Keeps the units standing on the map.
/// </summary>
public class UnitsManager : MySingleton<UnitsManager>
{
    public List<Battalion> units = new List<Battalion>();

    /// <summary>
    /// Takes every unit off its tile and forgets it.
    /// </summary>
    public void RemoveAllUnits()
    {
        foreach (Battalion unit in units)
        {
            if (unit.tile != null && unit.tile.battalion == unit)
                unit.tile.battalion = null;
        }
        units.Clear();
    }
}
