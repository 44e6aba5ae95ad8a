/*
 * Drives the setup screen's panels and turns its toggles and sliders into settings on the setup
 * state's tools, AreaPainter and Settings. Buttons call into Session.Instance.setupState to start
 * play, save, delete or rename. That state calls back here: it opens these views on Enter, closes
 * them on Exit and runs UpdateSetup every frame. UpdateSetup recounts nations, cores and cities
 * and sets the requirement checkmark, which gates map saving. Saves go to the first numbered
 * folder name not yet present under the streaming assets Maps folder.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SetupUI : MySingleton<SetupUI>{
    [Header("Random Simulation")]
    [SerializeField]
    public GameObject _randomSimulationView;
    [SerializeField]
    public Slider _nationCountSlider;
    [SerializeField]
    public Slider _cityCountSlider;
    [SerializeField]
    public Button _playRandomButton;

    [Header("Scenario")]
    [SerializeField]
    public GameObject _scenarioView;
    [SerializeField]
    public Toggle _spawnToggle;
    [SerializeField]
    public Toggle _territoryToggle;
    [SerializeField]
    public Slider _territoryBrushSize;
    [SerializeField]
    public Image _territoryNationBackground;
    [SerializeField]
    public TextMeshProUGUI _territoryNation;
    [SerializeField]
    public Toggle _eraseToggle;
    [SerializeField]
    public Toggle _dontOverrideToggle;
    [SerializeField]
    public Toggle _spawnCitiesToggle;
    [SerializeField]
    public Toggle _coresByDefaultToggle;
    [SerializeField]
    public Toggle _terrainToggle;
    [SerializeField]
    public Slider _terrainBrushSize;
    [SerializeField]
    public TMP_InputField _yearInput;
    [SerializeField]
    public Button _saveScenarioButton;
    [SerializeField]
    public Button _saveMapButton;
    [SerializeField]
    public GameObject _requirementCheckmark;
    [SerializeField]
    public Button _playScenarioButton;
    [SerializeField]
    public TextMeshProUGUI _nationsCount;
    [SerializeField]
    public TextMeshProUGUI _coresCount;
    [SerializeField]
    public TextMeshProUGUI _citiesCount;


    public string _scenarioName;
    public bool scenarioSavedOnce;


    [Header("Nation View")]
    [SerializeField]
    public GameObject _nationView;
    [SerializeField]
    public Image _nationNameBackground;
    [SerializeField]
    public TextMeshProUGUI _nationName;
    [SerializeField]
    public ColorPickerControl colorPicker;
    [SerializeField]
    public Button _renameButton;
    [SerializeField]
    public Button _deleteButton;




    public void InitRandomSimulationUI(){
        _randomSimulationView.SetActive (true);
    }


    public void DisableRandomSimulationUI()
    {
        _randomSimulationView.SetActive(false);
    }

    /// <summary>
    /// PlayRandomSetup reads both sliders and switches to the active game before the view is
    /// hidden.
    /// </summary>
    public void BeginRandomSetup(){
        Session.Instance.setupState.PlayRandomSetup ();
        _randomSimulationView.SetActive (false);
    }


    /// <summary>
    /// Forces the spawn tool on and erase off before applying the toggles, so the scenario tools
    /// always open with spawning selected.
    /// </summary>
    public void InitScenarioToolsUI(){
        _scenarioView.SetActive (true);

        _spawnToggle.isOn = true; 
        _eraseToggle.isOn = false;

        ToolSwitched ();
    }


    public void BeginScenarioSetup() {
        Session.Instance.setupState.PlayScenario ();
        _scenarioView.SetActive (false);
    }

    /// <summary>
    /// With applyToggles false only the UI is refreshed: brush sliders are enabled for the selected
    /// tools, and the territory nation swatch is dimmed to 0.2 alpha while territory is off.
    /// </summary>
    public void ToolSwitched(bool applyToggles = true){
        if (applyToggles) {
            Session.Instance.setupState.spawningTool.Select (_spawnToggle.isOn);
            Session.Instance.setupState.terrainTool.Select (_terrainToggle.isOn);
            Session.Instance.setupState.territoryTool.Select (_territoryToggle.isOn);

            Session.Instance.setupState.eraseSetting = _eraseToggle.isOn;
            AreaPainter.Instance.dontPaintOverExisting = _dontOverrideToggle.isOn;
            Settings.spawnCitiesAsCores = _coresByDefaultToggle.isOn;
        }

        _territoryBrushSize.interactable = _territoryToggle.isOn;
        _terrainBrushSize.interactable = _terrainToggle.isOn;
        _territoryNationBackground.color = _territoryToggle.isOn ? Color.white : new Color (1f, 1f, 1f, 0.2f);
    }



    /// <summary>
    /// The float slider value is truncated, so 3.7 gives a brush size of 3.
    /// </summary>
    public void TerrainSizeChanged(float size){
        Session.Instance.setupState.terrainTool.currentBrushSize = (int)size;
    }

    public void TerritorySizeChanged(float size){
        Session.Instance.setupState.territoryTool.currentBrushSize = (int)size;
    }



    public void PlayScenario(){
        // The message repeats the typed name without the number suffix added when saving.
        if(scenarioSavedOnce)
            SimpleMessage.Instance.MakeMessage ("Custom Map Save", "Map saved as <b>" + _scenarioName + "</b>.");

        Session.Instance.setupState.PlayScenario ();
    }

    public void SaveScenario(){
        // Probes "name 0", "name 1" and so on until a folder is missing; with "Map 0" and "Map 1"
        // present the scenario is saved as "Map 2".
        string prePath = string.Concat (Application.streamingAssetsPath, "/Maps/" + _scenarioName); 
        int index = 0;  

        while(Directory.Exists(prePath + " " + index))
        {
            index++;
        }; 

        ScenarioDiskData data = Session.Instance.setupState.SaveScenario (_scenarioName + " " + index);
        SimpleMessage.Instance.MakeMessage ("Custom Map Save", "Map saved as <b>" + data.scenarioName + "</b>."); 

        // Runs after SaveScenario because that call points TownManager at the new folder.
        TownManager.Instance.SaveTowns ();

        scenarioSavedOnce = true;
    }

    public void TrySaveMap() {
        // Reads the checkmark as last set by UpdateSetup.
        if (_requirementCheckmark.activeSelf)
            SaveMap (_scenarioName);
        else
            SimpleMessage.Instance.MakeMessage ("Custom Map Save", "Could not save map. Add National Cores and make sure each has a capital city. Then try again."); 
    }

    /// <summary>
    /// Uses the same folder numbering as SaveScenario but shows no message; TrySaveMap calls it
    /// only when the requirements are met.
    /// </summary>
    public void SaveMap(string name) {
        string prePath = string.Concat (Application.streamingAssetsPath, "/Maps/" + name); 
        int index = 0;  

        while(Directory.Exists(prePath + " " + index))
        {
            index++;
        }; 

        Session.Instance.setupState.SaveScenario (_scenarioName + " " + index); 
        TownManager.Instance.SaveTowns ();

        scenarioSavedOnce = true;
    }


    public void InitNationViewUI(){
        _nationView.SetActive (true);
    }


    public void DisableNationViewUI()
    {
        _nationView.SetActive(false);
    }



    public void ActivateNationView(Nation nation) {
        _nationNameBackground.color = nation._displayColor;
        _nationName.text = nation.name;

        colorPicker.OverrideMyColor (nation._displayColor);
        // Only dynamic nations can be deleted.
        _deleteButton.interactable = nation._isDynamic;
    }

    public void DeleteNation() {
        // RemoveNationRoutine hides the view, waits a frame and then removes the nation; clearing
        // the selection raises selectedNationChanged, which disables this view.
        MyCoroutine.Start(Session.Instance.setupState.RemoveNationRoutine (Session.Instance.selectedNation, _nationView));
    }

    public void RenameNation() {       
        // After one frame the nation gets a random name through SetNationName.
        MyCoroutine.Start (Session.Instance.setupState.RenameNation (Session.Instance.selectedNation));
    }


    public void InitializeSetupUI() {
        iPlayingViewController.Follow (null);

        ToolSwitched ();
        // Nation 0 is the neutral nation, which the setup state adds before calling this if the
        // list is empty, so the index exists.
        Session.Instance.setupState.territoryTool.SetNation (NationsManager.Instance._nations[0]);
        UserInterface.Instance.InitializeUI ();
    }

    public void Unfollow(){
        iPlayingViewController.Follow (null);
    }




    public void CloseAnySetupUI(){
        _randomSimulationView.SetActive (false);
        _scenarioView.SetActive (false);
        _nationView.SetActive (false);
    }



    /// <summary>
    /// Counts nations holding cores, nations with a national core, and non-neutral cities that are
    /// among their own nation's cores. The requirement reads these back from the label texts. With
    /// spawn cities off, 2 nations and 3 cities pass even with 0 national cores. With it on,
    /// national cores are also needed, and every nation with cores must own a city whose name
    /// contains "Capital of".
    /// </summary>
    public void UpdateSetup() {
        _nationsCount.text = "x " + NationsManager.Instance._nations.FindAll (n => n._cores.Count > 0).Count;
        _coresCount.text = "x " + NationsManager.Instance._nations.FindAll (n => n.HasNationalCore()).Count;
        _citiesCount.text = "x " + BuildingManager.Instance._cities.FindAll (c => c._nation != NationsManager.Instance._nations [0] && c._nation._cores.Contains (c)).Count;

        bool requirement = _spawnCitiesToggle.isOn ? _nationsCount.text != "x 0" && _citiesCount.text != "x 0" &&  _coresCount.text != "x 0" : _nationsCount.text != "x 0" && _citiesCount.text != "x 0";
        bool capitals = !_spawnCitiesToggle.isOn || NationsManager.Instance._nations.FindAll (n => n._cores.Count > 0).TrueForAll(a => BuildingManager.Instance._cities.Exists (c => c._nation == a && c.name.Contains("Capital of")));
        _requirementCheckmark.SetActive (requirement && capitals);

        // Saving is further blocked while any nation with cores has an empty name.
        if(_requirementCheckmark.activeSelf)
            _saveMapButton.interactable = NationsManager.Instance._nations.FindAll (n => n._cores.Count > 0).TrueForAll(a => !string.IsNullOrEmpty(a.name));
        else 
            _saveMapButton.interactable = false;
    }


    public void SetScenarioName(string name) => _scenarioName = name;
    public void ToggleErase() => _eraseToggle.isOn = !_eraseToggle.isOn;




    public void SetNationName(string name) {
        _nationName.text = name;
        // Assumes a selected nation. It renames that nation in place and rechecks the name rule
        // for the save button at once, rather than waiting for the next UpdateSetup.
        Session.Instance.selectedNation.name = name;

        _saveMapButton.interactable = NationsManager.Instance._nations.FindAll (n => n._cores.Count > 0).TrueForAll(a => !string.IsNullOrEmpty(a.name));
    }
}
