/*
 * Drives the whole game through World.Run scripts of scene loads, frames, clicks, sliders, keys
 * and mouse presses, then checks the static state they leave. Each case resets with World.Start.
 * Play then puts a GameData into Settings.dataToLoadInGame and calls Game.LoadGame before entering
 * the Game scene, so the scene finds the data waiting. PlayRandom adds a random start with three
 * nations and two free cities on the Isles map, and Spawned picks out the nations that got a
 * capital.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>Two islands of land (x 1-4 and 7-10) in a 12x6 sea.</summary>
    static GameData Isles()
    {
        var data = new GameData { version = Application.version, width = 12, height = 6, nations = new List<NationBase>(), cities = new List<SaveCity>(),
            alliances = new List<Alliance>(), wars = new List<War>(), terrain = new List<LandTile.Type>(), owner = new List<int>() };
        // The 72 tiles are laid out row by row, so index i is tile (i % 12, i / 12). For example,
        // i = 25 is (1, 2), inside the left island, and any i below 12 lies in row 0 and is water.
        // Every owner starts at -1, which the other cases treat as no owner.
        for (int i = 0; i < 72; i++)
        {
            int x = i % 12, y = i / 12;
            data.terrain.Add(y > 0 && y < 5 && (x is > 0 and < 5 || x is > 6 and < 11) ? LandTile.Type.Land : LandTile.Type.Water);
            data.owner.Add(-1);
        }
        return data;
    }

    static void Play(GameData data, DataCollection.DataType type = DataCollection.DataType.Map)
    {
        Settings.dataToLoadInGame = new DataCollection { dataType = type, mapName = "isles", gameData = data };
        Game.LoadGame();
        World.Run("scene Game", "frames 2");
    }

    /// <summary>Starts random play with three nations and two free cities on the isles.</summary>
    static void PlayRandom()
    {
        World.Start();
        Play(Isles());
        World.Run("slider _nationCountSlider 3", "slider _cityCountSlider 2", "click _playRandomButton", "frames 2");
    }

    /// <summary>
    /// Nations without a capital, such as one loaded as destroyed, are left out.
    /// </summary>
    static List<Nation> Spawned => Nation.all.FindAll(n => n.capital != null);

    [Fact]
    public void ActiveGameSpawnsNationsAndEscapeStopsTheClock()
    {
        PlayRandom();
        Assert.Equal(Session.Instance.activeGameState, Session.Instance.currentState);
        Assert.Equal(3, Spawned.Count);
        // Each nation must own its own capital tile, and the two free cities must be the only
        // cities without an owner.
        Assert.All(Spawned, n => Assert.Equal(n, n.capital.owner));
        Assert.Equal(2, Map.grid.values.Count(t => t.city != null && t.owner == null));
        OpinionManager.UpdateOpinion(Spawned[0], Spawned[1], 5);
        Assert.Equal(5, OpinionManager.GetOpinion(Spawned[0], Spawned[1]));

        World.Run("key Escape");
        Assert.Equal(0f, Time.timeScale);
        float day = TimeMachine.time;
        World.Run("frames 30 0.1");
        // While paused, the game clock must not move at all over these frames; after a second
        // Escape it must gain more than 2.
        Assert.Equal(day, TimeMachine.time);
        World.Run("key Escape", "frames 30 0.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(TimeMachine.time > day + 2);
    }

    [Fact]
    public void MapTakesTheDataSizeDrawsDiplomaticColoursAndSavesAScreenshot()
    {
        PlayRandom();
        Assert.Equal((12, 6), (Map.grid.width, Map.grid.height));
        Nation nation = Spawned[0];
        LandTile capital = nation.capital;
        Texture2D Drawn() => (Texture2D)Map.Instance.GetComponent<MeshRenderer>().material.GetTexture("_DataTex");

        // Adding 0.5 aims the mouse at the centre of the capital tile, so the press selects the
        // nation that owns it.
        World.Run($"mouse {capital.x + 0.5f} {capital.y + 0.5f}", "press 0 1");
        Assert.Equal(nation, Session.Instance.selectedNation);
        World.Run("toggle allianceView on", "frames 1");
        // The data texture is read at the capital's tile coordinates. With the alliance view on,
        // the red channel must match the nation's colour; with it off, the green channel must
        // match the land colour, both to two decimal places.
        Assert.Equal(nation.color.r, Drawn().GetPixel(capital.x, capital.y).r, 2);
        World.Run("toggle allianceView off", "frames 1");
        Assert.Equal(Constants.LAND_COLOR.g, Drawn().GetPixel(capital.x, capital.y).g, 2);

        World.Run("call Map SaveScreenshot");
        // Single also requires that exactly one screenshot named after the map was written.
        string shot = Directory.GetFiles(Path.Combine(World.DataDir, "MapScreenShots"), "isles_*.png").Single();
        var png = new Texture2D(2, 2);
        png.LoadImage(File.ReadAllBytes(shot));
        Assert.Equal((Camera.main.pixelWidth, Camera.main.pixelHeight), (png.width, png.height));
    }

    [Fact]
    public void SavedGameIsListedAndLoadsBackIntoPlay()
    {
        PlayRandom();
        World.Run("frames 30 0.1", "call GameLoader SaveGame first");
        string path = Path.Combine(World.DataDir, "Saves", "first", "scenario.json");
        GameData saved = UGS.UGS_CloudFile.LoadFile<GameData>(path);
        // Owner ids of 0 or more are kept by tile index, and they must be exactly the capitals'
        // province ids. So each nation owns only its capital, and a province id equals a tile
        // index.
        Assert.Equal(Spawned.Select(n => n.capital.provinceId).Order(), saved.owner.Select((id, i) => (id, i)).Where(p => p.id >= 0).Select(p => p.i));

        // A save of a version this one does not load is left out of the list.
        Directory.CreateDirectory(Path.Combine(World.DataDir, "Saves", "old"));
        // This copy differs from the first save only in its version, so the version alone decides
        // that it is left out.
        saved.version = "0.9.0";
        File.WriteAllText(Path.Combine(World.DataDir, "Saves", "old", "scenario.json"), Newtonsoft.Json.JsonConvert.SerializeObject(saved));
        List<DataCollection> listed = null;
        UGS.UGS_Manager.OnSavesLoaded = saves => listed = saves;
        UGS.UGS_CloudFile.Instance.GetSavedData();
        Assert.Equal("first", listed.Single().name);

        Play(listed[0].gameData, DataCollection.DataType.Save);
        Assert.Equal(Session.Instance.activeGameState, Session.Instance.currentState);
        Assert.True(GameLoader.hasLoadedGame);
        // Play resumes from the saved clock, within 0.1 of it.
        Assert.InRange(TimeMachine.time, saved.currentGameTime, saved.currentGameTime + 0.1f);
        Assert.Equal(saved.owner, GameLoader.SaveData().owner);
        Assert.All(Spawned, n => Assert.Contains(n.capital.city, n.cities));
    }

    [Fact]
    public void WarFromASaveEndsWithTrucesWhenItsTimeIsUp()
    {
        World.Start();
        GameData data = Isles();
        foreach (int id in new[] { 0, 1, 2 })
        {
            // Nations sit at x = 2, 5 and 8 in row 2. The owner index 2 + id * 3 + 24 is that same
            // tile, since 24 is two rows of 12. Nation 0 is destroyed and owns nothing, so it must
            // come back without a capital.
            data.nations.Add(new NationBase { id = id, name = "N" + id, pos = new Vector2Int(2 + id * 3, 2), destroyed = id == 0,
                revoltIds = new List<int>(), killedIds = new List<int>(), lives = new List<Life>(), puppetIds = new List<int>() });
            data.owner[2 + id * 3 + 24] = id == 0 ? -1 : id;
        }
        // Nation 1 attacks nation 2 with a target length of 3. After the 40 frames below, the war
        // must have ended on its own, with a truce held by both sides that lasts past the current
        // time.
        data.wars.Add(new War { attackers = new List<int> { 1 }, defenders = new List<int> { 2 }, attackersLeft = new List<int> { 1 }, defendersLeft = new List<int> { 2 }, targetLength = 3 });
        Play(data, DataCollection.DataType.Scenario);
        Nation a = Nation.all[1], b = Nation.all[2];
        Assert.True(a.IsEnemyOf(b));
        Assert.Null(Nation.all[0].capital);

        World.Run("frames 40 0.1");
        Assert.False(a.isAtWar() || b.isAtWar());
        Assert.True(a.HasTruceWith(b, out Truce truce) && b.HasTruceWith(a, out _));
        Assert.True(truce.endYear > TimeMachine.time);
    }
}
