/*
 * Tests publishing, updating, subscribing to and loading Workshop items. Each item is kept as
 * DataDir/SteamWorkshopHost/<id>/item.json, which the tests read and edit directly. StartWithMap
 * writes one map into the Workshop maps folder and opens its showcase page. The page is re-entered
 * through the load and new-game toggles so the created-items list is requested again.
 */
using System.IO;
using Xunit;

public class WorkshopTests
{
    /// <summary>
    /// A minimal map. Its currentGameTime of 7.5 is later expected back as the autosave timer
    /// start.
    /// </summary>
    const string MapJson = "{\"version\":\"1.3.1\",\"width\":20,\"height\":10,\"currentGameTime\":7.5,\"nations\":[],\"cities\":[],\"alliances\":[],\"wars\":[],\"terrain\":[],\"owner\":[]}";

    static string Host(string id) => Path.Combine(World.DataDir, "SteamWorkshopHost", id, "item.json");

    /// <summary>The menu with one map, MyMap, whose workshop page is open.</summary>
    static void StartWithMap()
    {
        World.Start();
        Directory.CreateDirectory(Path.Combine(World.DataDir, "Workshop/Maps/MyMap"));
        File.WriteAllText(Path.Combine(World.DataDir, "Workshop/Maps/MyMap/map.json"), MapJson);
        OpenWorkshopPage();
    }

    /// <summary>Enters the maps screen again (the showcase asks for the created items) and opens the first map's workshop page.</summary>
    static string OpenWorkshopPage() => World.Run("click loadGameTgl", "click newGameTgl", "frames 1", "click openWorkshopPageButton");

    [Fact]
    public void PublishUpdateSubscribeAndLoad()
    {
        StartWithMap();
        // Publishing with the fantasy tag creates item 1, and its file lists the "Maps - Fantasy"
        // tag.
        World.Run("type itemTitleInput Isles", "toggle historicalTag on", "toggle fantasyTag on", "click publishButton", "frames 2");
        Assert.Contains("submitted to the Workshop", World.Run("show workshopConfirmationPanel/titleText"));
        Assert.Contains("\"Maps - Fantasy\"", File.ReadAllText(Host("1")));

        // Back on the page the dropdown lists it; choosing it shows its tags and switches to update.
        World.Run("click workshopConfirmationPanel/confirmButton", "click workshopShowcasePage/cancelButton");
        // The dropdown's first entry is empty and index 1 is the published item. Choosing it
        // switches the page to update mode.
        string page = OpenWorkshopPage() + World.Run("choose createdItemsDropdown 1", "show workshopShowcasePage");
        Assert.DoesNotContain("error", page);
        Assert.Contains("Dropdown 1 of [, Isles]", page);
        Assert.Contains("fantasyTag  Toggle on", page);
        Assert.Contains("Update Workshop item", page);
        // The update rewrites item 1 with the new title and drops the unticked fantasy tag.
        World.Run("type itemTitleInput Isles II", "toggle fantasyTag off", "click updateButton", "frames 2");
        string item = File.ReadAllText(Host("1"));
        Assert.Contains("Isles II", item);
        Assert.DoesNotContain("Fantasy", item);

        // A scenario published and then subscribed is found among the downloaded items and loads.
        string scenario = Path.Combine(World.DataDir, "Island.json");
        File.WriteAllText(scenario, MapJson);
        var data = new DataCollection { filePath = scenario, gameData = UGS.UGS_CloudFile.LoadFile<GameData>(scenario) };
        // The scenario becomes item 2. It is not subscribed, so it is not listed until its file's
        // subscribed flag is set to true.
        SteamWorkshop.SubmitToWorkshop(new WorkshopItemContent { data = data, mode = WorkshopItemMode.Scenario, title = "Island" }, false, -1);
        World.Run("frames 2");
        Assert.Empty(SteamWorkshop.GetDownloadedItemPaths(true));
        File.WriteAllText(Host("2"), File.ReadAllText(Host("2")).Replace("\"subscribed\": false", "\"subscribed\": true"));
        string path = Assert.Single(SteamWorkshop.GetDownloadedItemPaths(true));
        Assert.Empty(SteamWorkshop.GetDownloadedItemPaths(false));
        GameData loaded = SteamWorkshop.LoadWorkshopScenario(Path.GetDirectoryName(path));
        // Loading the scenario from the item folder records the downloaded file as the map data
        // path.
        Assert.Equal(Path.GetFullPath(path), Path.GetFullPath(loaded.mapDataPath));
        Assert.Equal(7.5f, Settings.autoSaveTimerStart);
    }

    [Fact]
    public void UpdateOfAnItemGoneFromTheWorkshopIsNotConfirmed()
    {
        StartWithMap();
        World.Run("click publishButton", "frames 2", "click workshopConfirmationPanel/confirmButton", "click workshopShowcasePage/cancelButton");
        OpenWorkshopPage();
        World.Run("choose createdItemsDropdown 1");
        // Item 1's folder is removed before the update, so the update reports an error and the
        // confirmation panel stays hidden.
        Directory.Delete(Path.GetDirectoryName(Host("1")), true);
        string output = World.Run("click updateButton", "frames 2");
        Assert.Contains("error updating a Steamworks Item", output);
        Assert.Contains("activeSelf = False", World.Run("get workshopConfirmationPanel activeSelf"));
    }
}
