using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Serializable snapshot of a whole map; per-tile lists are indexed x + y * width.
/// </summary>
[Serializable]
public class GameData
{
    [NonSerialized] public DataSource dataSource;
    [NonSerialized] public string filename;

    public string version; // This is basically version, which refers to the gamedata format

    public int width;
    public int height;
    public int startingYear;
    public float currentGameTime;

    public List<NationBase> nations;
    public List<SaveCity> cities;
    public List<Alliance> alliances;
    public List<War> wars;
    public List<LandTile.Type> terrain;
    public List<int> owner;

    public const int DEFAULT_MAP_WIDTH = 100;
    public const int DEFAULT_MAP_HEIGHT = 100;
    public static readonly int MINIMUM_PLAYABLE_LANDS = Constants.MIN_LAND_COUNT_IN_MAP;

    public string mapDataPath;
    public bool customLocalizedTextUsesKeys;

    [NonSerialized] SimpleGrid<LandTile> _map;

    /// <summary>
    /// The live grid of a save; setting it writes width, height, terrain and owner (-1 for none)
    /// from the tiles.
    /// </summary>
    [JsonIgnore]
    public SimpleGrid<LandTile> map
    {
        get => _map;
        set
        {
            _map = value;
            width = value.width;
            height = value.height;
            terrain = new List<LandTile.Type>();
            owner = new List<int>();
            for (int i = 0; i < value.values.Length; i++)
            {
                LandTile tile = value.values[i];
                terrain.Add(tile._type);
                owner.Add(tile.owner != null ? tile.owner.id : -1);
            }
        }
    }

    /// <summary>
    /// Tiles rebuilt from terrain and owner, indexed [x, y]; each keeps its saved nationId.
    /// </summary>
    [JsonIgnore]
    public LandTile[,] tileMap
    {
        get
        {
            SimpleGrid<LandTile> grid = new SimpleGrid<LandTile>(width, height, null);
            for (int i = 0; i < grid.values.Length; i++)
            {
                LandTile tile = new LandTile(terrain[i], grid, grid.GetX(i), grid.GetY(i));
                tile.nationId = owner[i];
                grid.values[i] = tile;
            }
            return grid.GetMatrix();
        }
    }

    /// <summary>
    /// Nation names go through the translation tables (LocalizationManager decides whether the
    /// translation file is used).
    /// </summary>
    public void ApplyLocalizationToGameData()
    {
        foreach (NationBase nation in nations)
        {
            nation.name = LocalizationManager.Instance.GetTranslatedString(nation.name, "Nation");
        }
    }


    /// <summary>
    /// Lists are rebuilt element by element so editing the copy leaves this instance unchanged; all
    /// lists must be non-null.
    /// </summary>
    public GameData DeepCopy()
    {
        return new GameData()
        {
            dataSource = this.dataSource,
            filename = this.filename,
            version = this.version,
            width = this.width,
            height = this.height,
            startingYear = this.startingYear,
            currentGameTime = this.currentGameTime,
            nations = this.nations.ConvertAll(nation => nation.DeepCopy()),
            cities = this.cities.ConvertAll(city => city.DeepCopy()),
            alliances = this.alliances.ConvertAll(alliance => alliance.DeepCopy()),
            wars = this.wars.ConvertAll(war => war.DeepCopy()),
            terrain = new List<LandTile.Type>(this.terrain),
            owner = new List<int>(this.owner)
        };
    }

    /// <summary>
    /// This basically converts gameData to the latest version, i.e. a map for v0.28.3.1 would require to be converted to the current version (game data version) and upgraded
    /// </summary>
    public void ApplyDifferencesFromOlderVersions()
    {
        // Formats older than 0.31.0 carried one lifespan in the start and end year fields; it is
        // rebuilt as a single Life with negated years.
        if (IsVersionOrNewerThan("0.31.0") == false)
        {
            nations.ForEach((nation) =>
            {
                nation.lives.Clear();
                nation.lives.Add(new Life()
                {
                    s = -(int)nation.endYear,
                    e = -(int)nation.startYear,
                    o = nation.originId,
                    k = nation.killerId
                });

            });
        }
    }

    // Getters:
    public int GetCityCount()
    {
        return cities.Count;
    }

    public int GetNationCount()
    {
        return nations.Count;
    }

    public bool IsVersionOrNewerThan(string _version)
    {
        int thisVer = VersionToInt(this.version);
        int cmpVer = VersionToInt(_version);

        return (thisVer >= cmpVer);
    }

    /// <summary>
    /// Each part is weighted by a power of 100 from the right, e.g. "0.31.0" gives 0*10000 + 31*100
    /// + 0 = 3100. Parts that do not parse count as 0.
    /// </summary>
    public int VersionToInt(string version)
    {
        string[] versionSplit = version.Split('.', StringSplitOptions.RemoveEmptyEntries);
        int result = 0;
        for (int i = 0; i < versionSplit.Length; i++)
        {
            // Comparing versions with different part counts gives wrong order, since "1.0" is 100
            // but "0.31.0" is 3100.
            int weight = (versionSplit.Length <= 1) ? 1 : Mathf.FloorToInt(Mathf.Pow(100f, versionSplit.Length - 1 - i));
            int.TryParse(versionSplit[i], out int parsedNumber);
            result += parsedNumber * weight;
        }

        return result;
    }

    public enum DataSource
    {
        Premade,
        Custom,
        Workshop
    }
}
