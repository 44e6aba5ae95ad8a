using System;
using System.Collections.Generic;
using UnityEngine;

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


    /// <summary>
    /// Lists are rebuilt element by element so editing the copy leaves this instance unchanged; all
    /// lists must be non-null.
    /// </summary>
    public GameData DeepCopy()
    {
        GameData gameData = new GameData()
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

        return gameData;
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
        int num = 0;
        for (int i = 0; i < versionSplit.Length; i++)
        {
            // Comparing versions with different part counts gives wrong order, since "1.0" is 100
            // but "0.31.0" is 3100.
            int num2 = (versionSplit.Length <= 1) ? 1 : Mathf.FloorToInt(Mathf.Pow(100f, (float)(versionSplit.Length - 1 - i)));
            int.TryParse(versionSplit[i], out int parsedNumber);
            num += parsedNumber * num2;
        }

        return num;
    }

    public enum DataSource
    {
        Premade,
        Custom,
        Workshop
    }
}
