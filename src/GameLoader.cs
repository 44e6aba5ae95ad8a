using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UGS;
using UnityEngine;

/// <summary>
/// Puts a game's data (a save or a scenario) into play and writes the running game as a save.
/// hasLoadedGame is set when the running game was loaded from a save; Client.provinceData then
/// holds the loaded borders.
/// </summary>
public static class GameLoader
{
    public static bool hasLoadedGame;

    /// <summary>
    /// The data's nations, alliances, owners, cities and wars come into play on the map just built
    /// from it (Map.CreateMapFromGameData). Play changes a copy, so the chosen data stays as read.
    /// </summary>
    public static void LoadGame(GameData chosen)
    {
        GameData data = chosen.DeepCopy();
        data.ApplyDifferencesFromOlderVersions();
        MapManager.Instance.currentSaveData = data;
        hasLoadedGame = Settings.initState == Settings.InitState.PlaySave;
        Client.provinceData = data.owner.ToArray();

        Nation.all.Clear();
        AllianceManager.Instance.alliances = data.alliances;
        foreach (NationBase saved in data.nations)
        {
            Nation nation = new Nation(saved);
            nation.alliance = AllianceManager.Instance.alliances.Find(a => a.ids.Contains(nation.id));
            // A loaded alliance is owned by its first member.
            nation.allianceIsPrimary = nation.alliance != null && nation.alliance.ids[0] == nation.id;
            Nation.all.Add(nation);
            SpawnManager.Instance.Prepare(nation);
        }
        // Only nations holding their capital tile take their land back: RandomizeCE needs a capital,
        // and the others (destroyed or landless, like the neutral nation) have none.
        foreach (Nation nation in Nation.all.FindAll(n => data.owner[n.pos.x + n.pos.y * data.width] == n.id))
            nation.ApplySaveData();

        foreach (SaveCity saved in data.cities)
        {
            LandTile tile = MapManager.Instance.GetTileAt(saved.x, saved.y);
            if (tile.owner == null)
                continue;
            tile.city = new City() { owner = tile.owner, tile = tile, name = saved.n, founderName = saved.n };
            tile.city.SetRightfulOwner(GameView.GetClock().getNationByID(saved.r));
            tile.owner.cities.Add(tile.city);
        }

        foreach (War war in data.wars)
            foreach (int id in war.attackers.Concat(war.defenders))
                GameView.GetClock().getNationByID(id)?.wars.Add(war);
    }

    /// <summary>
    /// The running game as save data: the scene's IDataPersistence parts (the map: size, terrain,
    /// owners) and the nations, cities, alliances and wars in play.
    /// </summary>
    public static GameData SaveData()
    {
        GameData data = new GameData()
        {
            version = Application.version,
            startingYear = MapManager.Instance.currentSaveData != null ? MapManager.Instance.currentSaveData.startingYear : 0,
            currentGameTime = TimeMachine.time,
            nations = Nation.all.ConvertAll(n => n.DeepCopy()),
            cities = City.all.ConvertAll(c => new SaveCity() { x = c.tile.x, y = c.tile.y, n = c.name, r = c.rightfulOwner != null ? c.rightfulOwner.id : -1 }),
            alliances = AllianceManager.Instance.alliances.ConvertAll(a => a.DeepCopy()),
            wars = Nation.all.SelectMany(n => n.wars).Distinct().ToList()
        };
        foreach (IDataPersistence part in Object.FindObjectsOfType<MonoBehaviour>().OfType<IDataPersistence>())
            part.SaveData(data, false);
        return data;
    }

    /// <summary>
    /// Writes the running game where the load-game list reads saves (Saves/name/scenario.json, with
    /// its map drawn as preview.png); returns the file written.
    /// </summary>
    public static string SaveGame(string name)
    {
        GameData data = SaveData();
        string folder = Path.Combine(UGS_CloudFile.Instance.GetAndCreateCloudSubDir(), name);
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, UGS_CloudFile.scenarioFilename);
        File.WriteAllText(path, JsonConvert.SerializeObject(data));
        File.WriteAllBytes(Path.Combine(folder, UGS_CloudFile.previewFilename), MapUtils.DrawGameData(data, out int landCount).EncodeToPNG());
        return path;
    }
}
