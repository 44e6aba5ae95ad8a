/*
 * Exercises the in-game UI on a plain 20 x 10 map of land: the bottom bar, the rankings, the
 * nation view, city labels and popup, the pause menu and the speed control. Play loads that map,
 * clicks each given tile to place a nation there and starts the scenario, returning the nations in
 * the order of the tiles. Rows reads the rankings panel back as plain text, and Clicks repeats a
 * button press. Most checks read the singletons and static state that these screens write to.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameUiTests
{
    /// <summary>Plays a 20x10 land map with a nation spawned on each given tile.</summary>
    static List<Nation> Play(params (int x, int y)[] at)
    {
        World.Start();
        var data = new GameData { version = Application.version, width = 20, height = 10, nations = new List<NationBase>(), cities = new List<SaveCity>(), alliances = new List<Alliance>(),
            wars = new List<War>(), terrain = Enumerable.Repeat(LandTile.Type.Land, 200).ToList(), owner = Enumerable.Repeat(-1, 200).ToList() };
        Settings.dataToLoadInGame = new DataCollection { dataType = DataCollection.DataType.Map, mapName = "land", gameData = data };
        Game.LoadGame();
        World.Run("scene Game", "frames 2");
        foreach (var (x, y) in at) World.Run($"mouse {x + 0.5f} {y + 0.5f}", "press");
        World.Run("click _playScenarioButton", "frames 2");
        // Each nation is read back from the owner of the tile it was placed on, which keeps the
        // list in the order of the arguments.
        return at.Select(p => Map.grid.GetValue(p.x, p.y).owner).ToList();
    }

    static string[] Rows() => StatsManager.Instance.rowContainer.Cast<Transform>()
        .Select(r => Regex.Replace(r.GetComponent<MessageItem>().titleText.text + " " + r.GetComponent<MessageItem>().descText.text, "<.*?>", "")).ToArray();

    static void Clicks(string button, int times) { for (int i = 0; i < times; i++) World.Run("click " + button); }

    [Fact]
    public void BottomBarKeepsOptionsAcrossARestartAndRunsItsButtons()
    {
        Nation n = Play((3, 3))[0];
        World.Run("toggle statistics on", "click BottomCanvas/pause", "click speedFast", "frames 60 1");
        // After 60 frames with statistics on, the history chart must hold exactly one mark.
        Assert.Equal(1, n.historyChart.nmarks);
        // The stored speed must read 9 while Time.timeScale reads 1, and the bar must show year 1
        // and SCENARIO in place of a nation count.
        Assert.Equal((9, 1f), (PlayerSettings.timeScale, Time.timeScale));
        Assert.Equal("1", BottomCanvas.Instance.yearCount.text);
        Assert.Equal("SCENARIO", BottomCanvas.Instance.nationCount.text);
        bool god = PlayerSettings.GetPlayer().godMode;
        World.Run("toggle godMode on");
        // The god mode toggle must flip the stored player value, as read back through Player.Load.
        Assert.Equal(!god, Player.Load().godMode);

        // Reloading the Game scene must keep these display and popup options as they were set.
        World.Run("toggle do_terrain on", "toggle pu_wars off", "toggle pu_cities off", "scene Game");
        BottomCanvas bar = BottomCanvas.Instance;
        Assert.True(bar.do_terrain.isOn && !bar.pu_wars.isOn && !bar.pu_cities.isOn && bar.pu_alliances.isOn);
        World.Run("click pu_toggleAll");
        // Toggle all must switch every popup option back on and store each one in PlayerPrefs as
        // 1.
        Assert.True(bar.pu_wars.isOn && bar.pu_cities.isOn && PlayerPrefs.GetInt("pu_wars") == 1);
        // Stores the time scale back to 1, since PlayerSettings keeps the value beyond this case.
        PlayerSettings.SetTimeScale(1);
    }

    [Fact]
    public void RankingsOrderNationsByGoldAndListAlliancesOfSeveral()
    {
        List<Nation> n = Play((3, 3), (10, 3), (16, 7));
        (n[0].goldf, n[1].goldf, n[2].goldf) = (5, -2.5f, 12);
        n[1].alliance = n[0].alliance;
        // The second nation joins on both sides: its alliance field and the alliance's id list.
        n[0].alliance.ids.Add(n[1].id);
        World.Run("frames 61", "toggle goldTgl on");
        Assert.Equal(new[] { n[2].name + " Gold: 12", n[0].name + " Gold: 5", "Neutral Gold: 0", n[1].name + " Debt: -2" }, Rows());
        World.Run("toggle allianceTgl on");
        // Only this alliance of two is listed. Its area is the two nations' tile counts added
        // together.
        Assert.Equal(new[] { n[0].alliance.name + " Area: " + (n[0].tiles.Count + n[1].tiles.Count) }, Rows());
    }

    [Fact]
    public void NationViewStepsGoldLuckAndRiskPaidToTheNeutralNationAndRenamesTheLoadedAlliance()
    {
        List<Nation> ns = Play((3, 3), (10, 3));
        // The two nations share the first one's alliance in a saved game, which is loaded back.
        ns[1].alliance = ns[0].alliance;
        ns[0].alliance.ids.Add(ns[1].id);
        World.Run("call GameLoader SaveGame pact");
        Settings.dataToLoadInGame = new DataCollection { dataType = DataCollection.DataType.Save, mapName = "pact",
            gameData = UGS.UGS_CloudFile.LoadFile<GameData>(Path.Combine(World.DataDir, "Saves", "pact", "scenario.json")) };
        Game.LoadGame();
        // A city clicked before any nation is selected opens its popup; the map is no UI.
        World.Run("scene Game", "frames 2", "mouse 3 3", "press");
        Assert.True(CityPopup.Instance.gameObject.activeSelf);
        // Run returns the output of its commands, so False in it shows that the mouse over the map
        // is not over UI.
        Assert.Contains("False", World.Run("mouse 3.5 3.5", "call MapUtils isMouseOverUI", "press"));
        Nation n = Map.grid.GetValue(3, 3).owner, native = Nation.all.Find(x => x.id == 0);
        NationView view = NationView.Instance;
        Assert.Equal(n.name, view.nationName.text);
        Clicks("goldPlus", 11);
        // Eleven steps up bring gold to its maximum of 20, after which the button is switched off.
        // Forcing it back on shows the popup instead of raising gold.
        Assert.Equal(20, n.gold);
        Assert.False(view.goldPlus.interactable);
        World.Run("set goldPlus interactable true", "click goldPlus");
        Assert.Equal("Your gold is already at its maximum value (20)", Popup.Instance.message.text);
        // Each step up costs the nation 1 gold, paid to the neutral nation.
        Clicks("luckPlus", 5);
        Clicks("revoltChancePlus", 3);
        // Eight clicks must leave luck at 4 and the revolt modifier at 30. Gold falls from 20 to
        // 13, and the neutral nation rises to 7.
        Assert.Equal((4, 30, "4", 13, 7), (n.luck, n.revoltChanceModifier, view.luck.text, n.gold, native.gold));
        // A step the nation can't pay without dropping below 1 gold is refused; a step down is paid back.
        Clicks("goldMinus", 12);
        Clicks("revoltChancePlus", 1);
        Clicks("luckMinus", 1);
        // Twelve steps down take gold from 13 to 1 without paying the neutral nation. The revolt
        // step is then refused, and luck going from 4 to 3 pays 1 back, leaving gold 2 and neutral
        // 6.
        Assert.Equal((2, 3, 30, 6), (n.gold, n.luck, n.revoltChanceModifier, native.gold));

        World.Run("click renameAllianceBtn", "type renameAlliancePanel/t League", "click renameAlliancePanel/confirm");
        // The new name is typed into the rename panel's field and must land on the alliance loaded
        // from the save.
        Assert.Equal("League", n.alliance.name);

        // A destroyed nation shows its killer.
        Nation dead = Map.grid.GetValue(10, 3).owner;
        (dead.destroyed, dead.killerId) = (true, n.id);
        Session.Instance.SetSelectedNation(dead);
        // Selecting the destroyed nation fills the killer slot from its killerId.
        Assert.Equal(n, view.killer.nation);
    }

    [Fact]
    public void CityLabelsFollowTheDisplayOptionsAndThePopupEditsTheCity()
    {
        Nation n = Play((3, 3))[0];
        LandTile tile = Map.grid.GetValue(6, 3);
        // The tile is given to the nation before the city is added through Server.ClientAddCity.
        tile.NewNationOnTile(n);
        Server.ClientAddCity(n, tile);
        City city = tile.city;
        World.Run("frames 1", "toggle do_names off");
        CityLogic label = Object.FindObjectsOfType<CityLogic>().Single(l => l.city == city);
        // With nation names off, the label must show the city's name and "0" in the nation slot.
        Assert.Equal((city.name, "0"), (label.cityName.text, label.nationName.text));
        World.Run("toggle do_cityNames off");
        // Turning city names off hides the label by scaling it to zero while it stays in the
        // scene.
        Assert.Equal(Vector3.zero, label.transform.localScale);

        // The first press selects the nation at its capital, and the second, at (6, 3), selects
        // the city.
        World.Run("toggle do_cityNames on", "mouse 3.5 3.5", "press", "mouse 6 3", "press");
        Assert.Equal(city, n.selectedCity);
        string founded = city.name;
        World.Run("click makeCapitalButton", "click renameButton", "type CityPopup/renameButton/inputField Rome", "click revoltButton");
        // Make capital moves the capital to this tile, and the typed name replaces the city's
        // name.
        Assert.Equal((tile, "Rome"), (n.capital, city.name));
        Assert.Contains(Object.FindObjectsOfType<TextMeshPro>(), t => t.text == "No revolts exist");
        // Opened again, the popup offers the founder's name back once.
        World.Run("mouse 3.5 3.5", "press", "mouse 6 3", "press", "click giveNameButton");
        // giveNameButton restores the name the city was founded with and then hides itself.
        Assert.Equal((founded, false), (city.name, CityPopup.Instance.giveNameButton.gameObject.activeSelf));
        // Make core turns into Revert, and Revert back into Make core.
        World.Run("click CityPopup/coreButton");
        Assert.True(CityPopup.Instance.revertButton.gameObject.activeSelf && !CityPopup.Instance.coreButton.gameObject.activeSelf);
        World.Run("click CityPopup/revertButton");
        Assert.True(CityPopup.Instance.coreButton.gameObject.activeSelf && !CityPopup.Instance.revertButton.gameObject.activeSelf);
        World.Run("click deleteButton", "frames 2");
        Assert.DoesNotContain(city, n.cities);
        // A destroyed Unity object compares equal to null, so the label must be gone along with
        // the city, and the popup closed.
        Assert.True(label == null && !CityPopup.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void PauseMenuPausesSavesOpensItsPanelsRestartsAndQuits()
    {
        Play((3, 3));
        World.Run("click BottomCanvas/pause");
        // One click pauses: the session flag is set, the time scale is 0 and the pause icon is
        // shown. The next click on the same button resumes before the menu opens.
        Assert.Equal((true, 0f, "icon_pause"), (Session.Instance.paused, Time.timeScale, PauseManager.Instance.pauseIcon.GetComponent<Image>().sprite.name));
        World.Run("click BottomCanvas/pause", "click BottomCanvas/menu", "click save", "click settings", "click controls");
        // Save writes under Saves using the map name the data was loaded with, which is land here.
        Assert.True(File.Exists(Path.Combine(World.DataDir, "Saves", "land", "scenario.json")));
        Assert.True(PauseManager.Instance.settingsMenu.activeSelf && ControlsUI.Instance.panel.activeSelf);
        World.Run("click resume");
        Assert.Equal((false, 1f, false), (Session.Instance.paused, Time.timeScale, PauseManager.Instance.menu.activeSelf));

        World.Run("click BottomCanvas/menu", "click restart");
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // Restart goes back to the Menu scene and leaves Nation.all empty.
        Assert.Empty(Nation.all);
        World.Run("scene Game", "click BottomCanvas/menu", "click quit");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void SpeedStepsThroughItsOptionsAndFramesAreCappedAt60()
    {
        World.Start("Game");
        SpeedAdjust speed = Object.FindObjectOfType<SpeedAdjust>();
        Clicks("faster", 4);
        // Four steps up reach x 8, where faster is switched off. Six steps down then reach x 0.25,
        // where slower is switched off and faster is on again.
        Assert.Equal((8f, "x 8", false), (Time.timeScale, speed.speedText.text, speed.faster.interactable));
        Clicks("slower", 6);
        Assert.Equal((0.25f, "x 0.25", false, true), (Time.timeScale, speed.speedText.text, speed.slower.interactable, speed.faster.interactable));
        World.Run("frames 60 0.001");
        // The FPS counter must read 60 after 60 very short frames.
        Assert.Equal("60 FPS", Object.FindObjectOfType<FPSCounter>().fpsText.text);
    }
}
