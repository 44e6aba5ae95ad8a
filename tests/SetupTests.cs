/*
 * Starts the game scene on an all-land 40x30 map built in memory and drives setup and god-mode
 * tools through the shell. StartOnMap fills Settings.dataToLoadInGame and calls Game.LoadGame
 * before switching scenes. The tests then press on tiles, read tiles through Map.grid, and check
 * UI text, saved scenario files, border textures and shared tool settings. One test generates a
 * scenario from a terrain image and a nation-colour image.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SetupTests
{
    /// <summary>The game scene on a 40x30 map of land (water in column 0), chosen as the menu's Play would.</summary>
    static void StartOnMap()
    {
        World.Start();
        var terrain = new List<LandTile.Type>();
        var owner = new List<int>();
        // The index i runs row by row, so i % 40 == 0 is x = 0 on each of the 30 rows. An owner of
        // -1 leaves every tile unowned.
        for (int i = 0; i < 40 * 30; i++) { terrain.Add(i % 40 == 0 ? LandTile.Type.Water : LandTile.Type.Land); owner.Add(-1); }
        Settings.dataToLoadInGame = new DataCollection { dataType = DataCollection.DataType.Map, mapName = "land", gameData = new GameData { version = Application.version,
            width = 40, height = 30, terrain = terrain, owner = owner, nations = new List<NationBase>(), cities = new List<SaveCity>(), alliances = new List<Alliance>(), wars = new List<War>() } };
        // The game data is loaded before the scene change, and one frame is then run so the scene
        // has started before the tests act.
        Game.LoadGame();
        World.Run("scene Game", "frames 1");
    }

    /// <summary>
    /// Path prefix shared by the scenario-view controls used below.
    /// </summary>
    const string Tools = "SetupUI/_scenarioView/";
    static LandTile Tile(int x, int y) => Map.grid.GetValue(x, y);

    [Fact]
    public void SetupStateOpensAndClosesTheMenuWithEscape()
    {
        StartOnMap();
        Assert.Same(Session.Instance.setupState, Session.Instance.currentState);
        // With no nation created yet, the territory field shows "Neutral".
        Assert.Contains("\"Neutral\"", World.Run("get " + Tools + "_territoryNation text"));
        // "faster" gives a game speed of 2. Escape opens the menu and sets the time scale to 0.
        Assert.Contains("timeScale = 0", World.Run("click faster", "key Escape", "get Time timeScale"));
        Assert.True(PauseUI.Instance._menuCanvasGroup.gameObject.activeSelf);
        // Closing the menu brings back the speed chosen before.
        Assert.Contains("timeScale = 2", World.Run("key Escape", "get Time timeScale"));
        Assert.False(Session.Instance.showMenu);
    }

    [Fact]
    public void ScenarioSetupCountsSavesRenamesDeletesAndPlays()
    {
        StartOnMap();
        // The requirement checkmark is off with no nations on the map, and saving is refused with
        // a message.
        Assert.False(SetupUI.Instance._requirementCheckmark.activeSelf);
        World.Run("call SetupUI TrySaveMap");
        Assert.StartsWith("Could not save map", SimpleMessage.Instance.messageText.text);

        // A press on free land at (10,10) creates a nation there with one city, which meets the
        // requirement.
        World.Run("mouse 10 10", "press");
        Nation nation = Tile(10, 10).owner;
        Assert.Equal("x 1", SetupUI.Instance._citiesCount.text);
        Assert.True(SetupUI.Instance._requirementCheckmark.activeSelf);
        // With city spawning on, each nation needs its "Capital of" city.
        nation.capital.city.name = "Harbour";
        // The capital was renamed just above, so turning city spawning on makes the requirement
        // fail again.
        World.Run("toggle " + Tools + "_spawnCitiesToggle on");
        Assert.False(SetupUI.Instance._requirementCheckmark.activeSelf);

        (string name, Color color) = (nation.name, nation.color);
        // SetSV 1 1 sets saturation and value to 1, so the nation colour is expected to be
        // HSV(currentHue, 1, 1).
        World.Run("call SetupUI RenameNation", "frames 2", "call SetupUI/_nationView/colorPicker SetSV 1 1");
        Assert.NotEqual(name, nation.name);
        Assert.Equal(SetupUI.Instance._nationName.text, nation.name);
        Assert.NotEqual(color, nation.color);
        Assert.Equal(Color.HSVToRGB(SetupUI.Instance.colorPicker.currentHue, 1, 1), nation.color);

        // Saving twice writes two folders, Custom Map 0 and then Custom Map 1, and the message
        // names the latest one. The year typed in is stored as startingYear.
        World.Run("type " + Tools + "_yearInput 1500", "click " + Tools + "_saveScenarioButton", "click " + Tools + "_saveScenarioButton");
        Assert.Contains("<b>Custom Map 1</b>", SimpleMessage.Instance.messageText.text);
        string saved = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Maps", "Custom Map 0", "scenario.json"));
        Assert.Contains("\"startingYear\":1500", saved);
        Assert.Contains(nation.name, saved);
        Assert.True(File.Exists(Path.Combine(Application.streamingAssetsPath, "Maps", "Custom Map 1", "towns.json")));

        // Deleting the nation also clears the owner and the city of its tile and sets the nation
        // count to zero.
        World.Run("call SetupUI DeleteNation", "frames 2");
        Assert.DoesNotContain(nation, Nation.all);
        Assert.Null(Tile(10, 10).owner);
        Assert.Null(Tile(10, 10).city);
        Assert.Equal("x 0", SetupUI.Instance._nationsCount.text);

        // Playing the scenario switches to the active game state and records PlayScenario as the
        // start mode.
        World.Run("click " + Tools + "_playScenarioButton");
        Assert.Same(Session.Instance.activeGameState, Session.Instance.currentState);
        Assert.Equal(Settings.InitState.PlayScenario, Settings.initState);
        // A clicked view toggle is known to the keypad key, which then turns it off.
        Assert.Contains("Toggle off", World.Run("click elevationViewToggle", "key Keypad2", "show elevationViewToggle"));
    }

    [Fact]
    public void AreaPaintingNeedsAHeldButtonAndTheZoomLimit()
    {
        StartOnMap();
        // The paint help hides on a press only while it is enabled.
        World.Run("set AreaPainterHelp enabled false", "mouse 30 5", "press");
        // The help object is still there after the press because it had been disabled first.
        Assert.NotNull(GameObject.Find("AreaPainterHelp"));
        Nation nation = Tile(30, 5).owner;
        // Only the pressed tile turns to Hill. Its neighbour (21,20) stays Land.
        World.Run("toggle " + Tools + "_terrainToggle on", "set AreaPainter selectedTerrain Hill", "mouse 20 20");
        Assert.Equal(LandTile.Type.Land, Tile(20, 20)._type);
        World.Run("press");
        Assert.Equal(LandTile.Type.Hill, Tile(20, 20)._type);
        Assert.Equal(LandTile.Type.Land, Tile(21, 20)._type);

        // A city stroke on free land founds a town, which the scenario keeps in towns.json.
        World.Run("call AreaPainter SetPaintType City 0", "mouse 5 5", "press");
        Assert.NotNull(Tile(5, 5).city);
        // A town founded on free land has no owner.
        Assert.Null(Tile(5, 5).city.owner);

        // Territory edits wait while the colour picker is open.
        Tile(8, 8).borderGraphic = 3;
        World.Run("toggle " + Tools + "_territoryToggle on", "toggle " + Tools + "_eraseToggle on", "call UIService/colorPicker SetActive true");
        World.Run("mouse 8 8", "press");
        // While the picker is open, the press does not change the tile yet.
        Assert.Equal(3, Tile(8, 8).borderGraphic);
        World.Run("call UIService/colorPicker SetActive false");
        // Closing the picker applies the held erase stroke without another press, so the border
        // becomes -1 (none).
        Assert.Equal(-1, Tile(8, 8).borderGraphic);
        // "Don't override" adds the selected nation's border to free land instead of removing
        // borders; it is drawn on the border layer in the nation's colour.
        World.Run("toggle " + Tools + "_eraseToggle off", "toggle " + Tools + "_dontOverrideToggle on", "mouse 9 9", "press");
        // borderGraphic holds the id of the nation whose border is drawn on the tile.
        Assert.Equal(nation.id, Tile(9, 9).borderGraphic);
        Texture2D borders = (Texture2D)GameObject.Find("MapBorder").GetComponent<MeshRenderer>().material.GetTexture("_DataTex");
        Assert.Equal(nation.color, borders.GetPixel(9, 9));

        // The saved scenario starts with the bordered land in that nation.
        World.Run("click " + Tools + "_saveScenarioButton");
        // The scenario just saved to Custom Map 0 is loaded back as a scenario from its JSON file.
        Settings.dataToLoadInGame = new DataCollection { dataType = DataCollection.DataType.Scenario, mapName = "Custom Map 0",
            gameData = UGS.UGS_CloudFile.LoadFile<GameData>(Path.Combine(Application.streamingAssetsPath, "Maps", "Custom Map 0", "scenario.json")) };
        Game.LoadGame();
        World.Run("scene Game", "frames 1");
        Assert.Equal(nation.name, Tile(9, 9).owner?.name);

        // At zoom 150, changing the territory brush size leaves no paint mode selected.
        World.Run("set \"Main Camera\" zoom 150", "slider " + Tools + "_territoryBrushSize 3");
        Assert.Equal(AreaPainter.PaintType.None, AreaPainter.Instance.paintType);
    }

    [Fact]
    public void GodModeToolsWriteTheSharedSettings()
    {
        StartOnMap();
        World.Run("mouse 10 10", "press", "click BottomCanvas/godMode", "toggle GodModePanel/_viewObject/_t_editTerrain on", "slider GodModePanel/_viewObject/_t_terrainSlider 4");
        Assert.True(GodModePanel.Instance._viewObject.activeSelf);
        // The tools write into shared settings slots: edit-terrain puts 3 in the tool-active slot,
        // and the slider puts 4 in the size slot, which the painter's brushSize follows.
        Assert.Equal(3f, Environment.Array1DGet(ModSettings.SetToolActiveAddress.address));
        Assert.Equal(4f, Environment.Array1DGet(ModSettings.TerrainToolSizeAddress.address));
        Assert.Equal(4, AreaPainter.Instance.brushSize);
        // The label shows the selected nation's id plus one.
        Assert.Equal("Selected Nation ID: " + (Session.Instance.selectedNation.id + 1), GodModePanel.Instance._t_territorySelectedNation.text);
        Assert.Equal(AreaPainter.PaintType.Terrain, AreaPainter.Instance.paintType);

        // The spawn-cities tool makes strokes add cities.
        World.Run("toggle GodModePanel/_viewObject/_t_spawnCities on", "mouse 30 20", "press 0 2");
        Assert.Equal(AreaPainter.PaintType.City, AreaPainter.Instance.paintType);
        Assert.NotNull(Map.grid.GetValue(30, 20).city);
    }

    [Fact]
    public void ScenarioFromImagesMakesOneNationPerColour()
    {
        StartOnMap();
        var terrain = new Texture2D(40, 30);
        var nations = new Texture2D(40, 30);
        for (int x = 0; x < 40; x++)
            for (int y = 0; y < 30; y++)
            {
                // Column 0 is water on the terrain image and every other pixel is green land.
                terrain.SetPixel(x, y, x == 0 ? Colors.water : Color.green);
                // Red covers x 5 to 9 and y 0 to 3, which is 20 pixels. Blue covers x 20 to 21 at
                // y 9, which is 2 pixels. Everything else is black.
                nations.SetPixel(x, y, x >= 5 && x < 10 && y < 4 ? Color.red : x >= 20 && x < 22 && y == 9 ? Color.blue : Color.black);
            }
        // The white pixel sits inside the red block, which leaves 19 red tiles.
        nations.SetPixel(7, 2, Color.white);
        ScenarioGenerator generator = Object.FindObjectOfType<ScenarioGenerator>();
        (generator.terrainMap, generator.nationsMap, generator.mapName) = (terrain, nations, "Isle");
        generator.GenerateGameData();

        // Black is empty land and the blue strip is too small: one red nation of 19 tiles, its capital apart.
        Nation red = Assert.Single(Nation.all);
        Assert.Equal(("Isle Nation 0", Color.red, 19), (red.name, red.color, red.serializable.tiles.Count));
        // Capitals are stored shifted by half the width and height, so pixel (7,2) is expected at
        // (-13,-13).
        Assert.Contains(Grid.Instance.dataToLoad.capitals, c => c.x == 7 - 20 && c.y == 2 - 15);
        // Plain land is given the default biome.
        Assert.Same(Biome.GetDefault(), Tile(5, 5).biome);
    }
}
