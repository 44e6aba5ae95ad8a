using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UGS;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class State_Setup : BaseState {
    // The three scenario tools; SetupUI selects them from its toggles and sizes their brushes.
    public SetupTool spawningTool = new SetupTool (AreaPainter.PaintType.Nation);
    public SetupTool terrainTool = new SetupTool (AreaPainter.PaintType.Terrain);
    public SetupTool territoryTool = new SetupTool (AreaPainter.PaintType.Territory);

    /// <summary>
    /// 1 shows crossings while the map is being created (Session.DisplayCrossings), 0 hides them.
    /// </summary>
    public int crossingsSetting;

    public bool _eraseSetting;
    /// <summary>
    /// The erase toggle: territory strokes restore borders instead of adding or removing them.
    /// </summary>
    public bool eraseSetting {
        get { return _eraseSetting; }
        set {
            _eraseSetting = value;
            AreaPainter.Instance.territoryEraseOn = value;
        }
    }

    /// <summary>
    /// The nations placed so far: the one list of nations in play.
    /// </summary>
    public List<Nation> nations => NationsManager.Instance._nations;

    /// <summary>
    /// Setup entry resets the camera follow and tool UI.
    /// </summary>
    public override void Enter()
    {
        // Nation 0 is the neutral nation: territory strokes paint for it until a nation is
        // selected, and its cities are left out of the counts. A new map brings none.
        if (nations.Count == 0) {
            Nation neutral = new Nation () { id = 0, name = "Neutral", color = Constants.NEUTRAL_C };
            SpawnManager.AddMissingLists (neutral);
            nations.Add (neutral);
        }

        SetupUI.Instance.InitializeSetupUI ();
        SetupUI.Instance.InitRandomSimulationUI ();
        SetupUI.Instance.InitScenarioToolsUI ();
        Session.Instance.selectedNationChanged += OnSelectedNationChanged;
    }

    /// <summary>
    /// Hides every setup panel and turns off both overlays so live play starts with a clean screen.
    /// </summary>
    public override void Exit() {
        Session.Instance.selectedNationChanged -= OnSelectedNationChanged;
        SetupUI.Instance.CloseAnySetupUI ();

        PauseUI.Instance.DisablePauseControlsPanel ();
        UserInterface.Instance.VanishSetupTools ();

        if (Session.Instance.isEditor)
            UserInterface.Instance.InitializePauseMenu ();

        iPlayingViewController.Instance.SetCityCrossingsView (false);
        iPlayingViewController.Instance.SetElevationView (false);
    }

    public override void LateUpdateLogic()
    {
        // Spawning only responds to clicks in Player view mode.
        if (spawningTool.isActive && Input.GetMouseButtonDown (0) && iPlayingViewController.Instance.viewMode == ViewMode.Player) {
            iPlayingViewController.Instance.OnWorldPositionClicked (Closest.Point2DOnMesh (Camera.main.GetClickPosition(), out int triangleIndex));
        }
    }

    public override void UpdateLogic()
    {
        //Nation view inputs.
        if (Input.GetKeyDown (KeyCode.Space)) {
            iPlayingViewController.Instance.FollowTogglePressed ();
            iPlayingViewController.Instance.UnFollow ();
        };
        if(NationView.Instance)
            NationView.Instance.PanelInputs ();

        // Refreshes the counters and save requirements every frame.
        SetupUI.Instance.UpdateSetup ();

        // Escape first turns all view overlays off, then closes the topmost popup or toggles the
        // menu.
        if (Input.GetKeyDown (KeyCode.Escape)) {
            TerrainViewTogglePressed (false);
            CrossingsViewTogglePressed (false);
            FullViewTogglePressed (false);

            if (UnsavedChangesPopup.Instance.isActiveAndEnabled)
                UnsavedChangesPopup.Instance.Close ();
            else if (QuitConfirmationModal.Instance.isActiveAndEnabled)
                QuitConfirmationModal.Instance.Close ();
            else
                Session.Instance.showMenu = !Session.Instance.showMenu;
            
            if (isMenuOpen()) {
                Time.timeScale = 0;
            }else{
                Time.timeScale = Session.Instance.gameSpeed;
                SoundManager.Instance.UI_Close ();
            }
        }
    }


    /// <summary>
    /// Starts play with the nations placed in setup.
    /// </summary>
    public void PlayScenario() {
        Settings.initState = Settings.InitState.PlayScenario;
        ActionService.ScenarioSetupPlay ();
        StartPlay ();
    }



    /// <summary>
    /// Starts play on a random world sized by the random simulation sliders.
    /// </summary>
    public void PlayRandomSetup() {
        Settings.randomNationsToSpawn = (int)SetupUI.Instance._nationCountSlider.value;
        Settings.randomCitiesToSpawn = (int)SetupUI.Instance._cityCountSlider.value;
        Settings.initState = Settings.InitState.PlayEmptyMap;
        ActionService.RandomSetupPlay ();
        StartPlay ();
    }

    /// <summary>
    /// Leaves setup for the active game at the saved speed, with the menu closed.
    /// </summary>
    public void StartPlay() {
        Session.Instance.showMenu = false;
        Session.Instance.activeStateOn = true;
        Time.timeScale = Session.Instance.gameSpeed;
        Session.Instance.ChangeState (Session.Instance.activeGameState);
    }

    public bool isMenuOpen() {
        return Session.Instance.showMenu;
    }

    /// <summary>
    /// The selected nation is shown in the setup nation view and becomes the territory tool's nation.
    /// </summary>
    public void OnSelectedNationChanged(Nation nation) {
        if (nation == null) {
            SetupUI.Instance.DisableNationViewUI ();
            return;
        }

        territoryTool.SetNation (nation);
        SetupUI.Instance.InitNationViewUI ();
        SetupUI.Instance.ActivateNationView (nation);
    }

    public void TerrainViewTogglePressed(bool isOn) {
        iPlayingViewController.Instance.SetElevationView (isOn);
    }

    public void CrossingsViewTogglePressed(bool isOn) {
        crossingsSetting = isOn ? 1 : 0;
        iPlayingViewController.Instance.SetCityCrossingsView (isOn);
    }

    public void FullViewTogglePressed(bool isOn) {
        UserInterface.Instance.displaySettingsPanel.fullViewToggle.isOn = isOn;
    }

    /// <summary>
    /// Removes the nation from play: its cities go, its tiles fall back to no owner and are redrawn,
    /// and the nation view closes.
    /// </summary>
    public IEnumerator RemoveNationRoutine(Nation nation, GameObject nationView) {
        nationView.SetActive (false);
        yield return null;

        foreach (City city in nation.cities)
            city.tile.city = null;
        nation.cities.Clear ();
        nation._cores.Clear ();

        foreach (LandTile tile in nation.tiles.ToList ()) {
            tile.UpdateCallbacks (null, false);
            tile._owner = null;
            tile._previousOwner = null;
            Map.Instance.AddToUpdateTiles (tile);
        }
        nation.tiles.Clear ();
        nation.capital = null;
        nation.destroyed = true;

        nations.Remove (nation);
        if (Session.Instance.selectedNation == nation)
            Session.Instance.selectedNation = null;
    }

    /// <summary>
    /// Gives the nation a new random name and shows it in the nation view.
    /// </summary>
    public IEnumerator RenameNation(Nation nation) {
        yield return null;
        SetupUI.Instance.SetNationName (Names.GetNameCodeAsString (Names.GetRandomNameCode ()));
    }

    /// <summary>
    /// Writes the map, its nations and cities as a scenario into the named folder under Maps/.
    /// </summary>
    public ScenarioDiskData SaveScenario(string name) {
        // The painted borders are the scenario's territory: each bordered tile becomes its nation's.
        foreach (LandTile tile in Map.grid.values) {
            Nation territory = GameView.GetClock ().getNationByID (tile.borderGraphic);
            if (territory == null || territory == tile.owner)
                continue;
            if (tile.owner == null)
                tile.NewNationOnTile (territory);
            else
                tile.PaintTile (territory);
        }

        // The game's save data, starting at the typed year with no alliances or wars.
        GameData data = GameLoader.SaveData ();
        int.TryParse (SetupUI.Instance._yearInput.text, out data.startingYear);
        data.currentGameTime = 0;
        data.alliances = new List<Alliance> ();
        data.wars = new List<War> ();

        string folder = Path.Combine (Application.streamingAssetsPath, "Maps", name);
        Directory.CreateDirectory (folder);
        File.WriteAllText (Path.Combine (folder, UGS_CloudFile.scenarioFilename), JsonConvert.SerializeObject (data));
        TownManager.Instance.folder = folder;

        return new ScenarioDiskData () { scenarioName = name };
    }

}
