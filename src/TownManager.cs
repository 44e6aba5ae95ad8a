using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// Keeps the towns (cities of no nation) placed in setup with the scenario saved last.
/// </summary>
public class TownManager
{
    public static TownManager Instance = new TownManager();

    /// <summary>
    /// The folder of the scenario saved last (State_Setup.SaveScenario).
    /// </summary>
    public string folder;

    /// <summary>
    /// Writes the map's towns into the folder of the scenario saved last, as towns.json.
    /// </summary>
    public void SaveTowns()
    {
        List<SaveCity> towns = new List<SaveCity>();
        foreach (LandTile tile in Map.grid.values)
        {
            if (tile.city != null && tile.city.owner == null)
                towns.Add(new SaveCity() { x = tile.x, y = tile.y, n = tile.city.name, r = -1 });
        }

        File.WriteAllText(Path.Combine(folder, "towns.json"), JsonConvert.SerializeObject(towns));
    }
}
