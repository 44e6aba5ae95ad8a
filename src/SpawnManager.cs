using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Brings the nations to life when play starts and then runs them: once per game day each nation
/// moves (Nation.NationMove), wars whose time is up end (War.WarEnded) and nations at war attack
/// (Nation.NationAttack).
/// </summary>
public class SpawnManager : MySingleton<SpawnManager>
{
    /// <summary>
    /// The one list of nations in play.
    /// </summary>
    public List<Nation> _nations => Nation.all;

    /// <summary>
    /// Nations in play that are not destroyed.
    /// </summary>
    public int _active => Nation.all.Count(n => !n.destroyed);

    bool running;
    int lastDay;

    /// <summary>
    /// The clock starts at the game time of the data being played (0 without data). Random play
    /// (Settings.InitState.PlayEmptyMap) then spawns Settings.randomNationsToSpawn nations and
    /// Settings.randomCitiesToSpawn free cities on free land. Every nation gets its missing lists,
    /// its start time (kept from a save) and, without one, an alliance of its own.
    /// </summary>
    public void SpawnNations()
    {
        GameData data = Settings.dataToLoadInGame != null ? Settings.dataToLoadInGame.gameData : null;
        TimeMachine.time = data != null ? data.currentGameTime : 0f;
        GameView.GetClock().wasLastRevolted.Clear();

        if (Settings.initState == Settings.InitState.PlayEmptyMap)
            SpawnRandom(Settings.randomNationsToSpawn, Settings.randomCitiesToSpawn);

        foreach (Nation nation in Nation.all)
            Prepare(nation);
        // Every owned tile now listens to its owner's attacks (NationAttack).
        foreach (LandTile tile in Nation.all.SelectMany(n => n.tiles))
            tile.SetupInitialDelegates();

        lastDay = Mathf.FloorToInt(TimeMachine.time);
        running = true;
    }

    void SpawnRandom(int nationCount, int cityCount)
    {
        List<LandTile> free = Map.GetOwnableLandTiles().FindAll(t => t.owner == null && t.city == null);
        for (int i = 0; i < nationCount + cityCount && free.Count > 0; i++)
        {
            int index = GameView.getRandom().Next(0, free.Count);
            LandTile tile = free[index];
            free.RemoveAt(index);

            if (i < nationCount)
                Server.ClientManualSpawn(tile);
            else
                tile.AddCity();
        }
    }

    public void Prepare(Nation nation)
    {
        AddMissingLists(nation);
        if (Settings.initState != Settings.InitState.PlaySave)
            nation.startYear = TimeMachine.time;

        if (nation.alliance == null)
        {
            nation.alliance = new Alliance { name = nation.name, ids = new List<int> { nation.id } };
            nation.allianceIsPrimary = true;
            AllianceManager.Instance.alliances.Add(nation.alliance);
        }
    }

    public static void AddMissingLists(Nation nation)
    {
        nation.tiles ??= new List<LandTile>();
        nation.cities ??= new List<City>();
        nation.wars ??= new List<War>();
        nation.truces ??= new List<Truce>();
        nation.neighbours ??= new List<Nation>();
        nation.revoltIds ??= new List<int>();
        nation.killedIds ??= new List<int>();
        nation.lives ??= new List<Life>();
        nation.puppetIds ??= new List<int>();
    }

    /// <summary>
    /// The city label; each city in play gets one on the /CityLabels canvas.
    /// </summary>
    public CityLogic cityLabelPrefab;
    readonly HashSet<City> labelledCities = new HashSet<City>();

    public void Update()
    {
        foreach (City city in City.all)
            if (labelledCities.Add(city))
                Instantiate(cityLabelPrefab, GameObject.Find("/CityLabels").transform).Setup(city);

        if (!running)
            return;

        int day = Mathf.FloorToInt(TimeMachine.time);
        if (day == lastDay)
            return;
        lastDay = day;

        float now = TimeMachine.time;
        foreach (Nation nation in Nation.all.ToList())
        {
            nation.NationMove();
            foreach (War war in nation.wars.ToList())
            {
                if (now >= war.startTime + war.targetLength)
                    war.WarEnded();
            }

            if (nation.isAtWar())
                nation.NationAttack();
        }
    }
}
