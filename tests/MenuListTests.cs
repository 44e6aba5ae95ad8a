/*
 * Checks the menu's three lists (saved games, maps and scenarios) against files written straight
 * into World.DataDir. Write makes a minimal version 1.3.1 game JSON with alternating terrain
 * values and moves its write time into the past. Each case then drives the menu through World.Run
 * and searches the text of its show output for names, labels and (inactive) marks. Playing an
 * entry must load the MainScenario scene with that game's data.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class MenuListTests
{
    /// <summary>Writes folder/file as a w x h game (every other tile land), last edited daysAgo.</summary>
    static string Write(string folder, string file, int w, int h, int daysAgo = 0)
    {
        string dir = Path.Combine(World.DataDir, folder);
        Directory.CreateDirectory(dir);
        string path = Path.Combine(dir, file);
        // The w * h values alternate 0, 1, 0, 1. A 60 x 40 map holds 2400 tiles, 1200 of them 1,
        // which the editor later counts as land.
        string terrain = string.Join(",", Enumerable.Range(0, w * h).Select(i => i % 2));
        File.WriteAllText(path, "{\"version\":\"1.3.1\",\"width\":" + w + ",\"height\":" + h + ",\"nations\":[],\"cities\":[],\"alliances\":[],\"wars\":[],\"terrain\":[" + terrain + "],\"owner\":[]}");
        // Backdates the file by daysAgo whole days from now; 0 leaves it at now.
        File.SetLastWriteTime(path, DateTime.Now.AddDays(-daysAgo));
        // Returns the folder rather than the file, so a case can place files beside it or check
        // that it was deleted.
        return dir;
    }

    [Fact]
    public void LoadGameListsFiltersRenamesDeletesAfterConfirmingAndPlays()
    {
        World.Start();
        Write("Saves/Europe", "scenario.json", 30, 20);
        string asia = Write("Saves/Asia Minor", "scenario.json", 40, 40, 1);
        Write("Saves/Islands", "scenario.json", 20, 26, 2);
        // An empty .xml named after the Asia Minor folder sits beside it, and deleting that save
        // must remove the .xml as well.
        File.WriteAllText(asia + ".xml", "");

        string list = World.Run("click loadGameTgl", "type loadGameView/searchField asia", "show loadGameView/listContent");
        // Splitting on (inactive) gives one part more than there are marks, and two marks are
        // expected in the filtered list.
        Assert.Equal(2, list.Split("(inactive)").Length - 1);
        Assert.Contains("Asia Minor", list);
        string showcase = World.Run("click loadGameView/listContent/MenuListRow(Clone)", "show loadGameView/showcase");
        Assert.Contains("showcaseName  text=\"Asia Minor\"", showcase);
        // The area is width times height, 40 x 40 = 1600, written with a thousands separator.
        Assert.Contains("1,600 sq. miles", showcase);

        // Rename: an empty or too short name can't be confirmed.
        World.Run("click loadGameView/showcase/editButton", "type confirmationPanel/inputField \"\"");
        // The confirm click's output must report the button as not interactable.
        Assert.Contains("not interactable", World.Run("click confirmationPanel/confirmButton"));
        World.Run("type confirmationPanel/inputField A!");
        Assert.Contains("at least 3 characters", World.Run("show confirmationPanel/requirementsText"));
        World.Run("type confirmationPanel/inputField Anatolia", "click confirmationPanel/confirmButton");
        Assert.Contains("title  text=\"Anatolia\"", World.Run("show loadGameView/listContent"));
        // The save itself is renamed: the list read again shows the new name.
        string again = World.Run("click newGameTgl", "click loadGameTgl", "type loadGameView/searchField \"\"", "show loadGameView/listContent");
        Assert.Contains("Anatolia", again);
        Assert.DoesNotContain("Asia", again);

        // Delete: cancelled once, then confirmed; the renamed save's folder, its old .xml and the row go.
        World.Run("type loadGameView/searchField anat", "click loadGameView/listContent/MenuListRow(Clone)",
            "click loadGameView/showcase/deleteButton", "click confirmationPanel/cancelButton");
        string anatolia = Path.Combine(World.DataDir, "Saves/Anatolia");
        Assert.True(Directory.Exists(anatolia));
        World.Run("click loadGameView/showcase/deleteButton", "click confirmationPanel/confirmButton");
        // Both the old and the new folder names, and their .xml files, must be gone.
        Assert.False(Directory.Exists(anatolia) || Directory.Exists(asia) || File.Exists(anatolia + ".xml") || File.Exists(asia + ".xml"));
        Assert.DoesNotContain("Anatolia", World.Run("type loadGameView/searchField \"\"", "show loadGameView/listContent"));

        string play = World.Run("type loadGameView/searchField isl", "click loadGameView/listContent/MenuListRow(Clone)",
            "click loadGameView/showcase/playButton", "frames 2");
        // The output must hold no error text; rror matches both Error and error.
        Assert.DoesNotContain("rror", play);
        Assert.Equal("MainScenario", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(Settings.InitState.PlaySave, Settings.initState);
        Assert.Equal("Islands", Game.currentGameParameters.name);
        // The grid must hold the 520 tiles of the 20 x 26 save.
        Assert.Equal(20 * 26, Map.grid.values.Length);
    }

    [Fact]
    public void NewGameListsMapsEditsOneCreatesNewAndPlaysOne()
    {
        World.Start();
        // With no map to choose, Play is off.
        Assert.Contains("playButton  Button (not interactable)", World.Run("click newGameTgl", "show newGameView/showcase/playButton"));
        Write("Workshop/Maps/Pangaea", "map.json", 50, 30);
        Write("Workshop/Maps/Archipelago", "map.json", 60, 40);

        // Rows of the same day show the date once.
        string list = World.Run("click newGameTgl", "click newGameTgl", "show newGameView/listContent");
        Assert.Contains("Archipelago", list);
        Assert.Single(list.Split('\n'), l => l.Contains("timeText  (inactive)"));
        World.Run("type newGameView/searchField arch", "click newGameView/listContent/MenuListRow(Clone)", "click newGameView/showcase/editButton", "frames 2");
        Assert.Equal("MapEditor", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(60, TerrainEditor.grid.width);
        // Half of the 60 x 40 tiles are land, so the count reads 1200 before the slash.
        Assert.Contains("1200/", World.Run("show landCountText"));

        World.Run("scene Menu", "click newGameTgl", "click newGameView/createNewMapButton", "frames 1");
        // A new map must start at the default width rather than at the width of a listed map.
        Assert.Equal(GameData.DEFAULT_MAP_WIDTH, TerrainEditor.grid.width);

        World.Run("scene Menu", "click newGameTgl", "type newGameView/searchField pan", "click newGameView/listContent/MenuListRow(Clone)",
            "click newGameView/showcase/playButton", "frames 1");
        Assert.Equal("MainScenario", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal("Pangaea", Settings.dataToLoadInGame.name);
        // The grid must hold 1500 tiles, 50 x 30.
        Assert.Equal(50 * 30, Map.grid.values.Length);
    }

    [Fact]
    public void ScenariosAreListedAndTheTabSwitchesOffWithoutTheFullVersion()
    {
        World.Start();
        Write("StreamingAssets/Maps/World 0", "scenario.json", 10, 10);
        // The store page button appears after one frame.
        Assert.Contains("View Full Version Store Page", World.Run("frames 1", "show FullVersionStorePage/fullVersionButton"));

        Assert.Contains("World 0", World.Run("click scenariosTgl", "show scenariosView/listContent"));
        // The store answers on the next frame: not owned, so the scenarios screen closes.
        Assert.Contains("(inactive)", World.Run("frames 1", "show scenariosView").Split('\n')[0]);
        // The store listener's static flag must record that the full version is not owned.
        Assert.False(SteamStorefrontListener.hasFullVersion);
    }
}
