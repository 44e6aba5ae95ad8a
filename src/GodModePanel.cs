/*
 * Drives the god-mode panel. On Start it hides the panel's view and wires the tool toggles and
 * size sliders. These controls write the active tool index and brush sizes into Environment slots
 * named by ModSettings addresses. Callbacks registered on those addresses pass the chosen paint
 * type and size to the area painter. Each frame the selected-nation label is refreshed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GodModePanel : MySingleton<GodModePanel>
{
    [Header("View")]
    [SerializeField] public GameObject _viewObject = null;

    // World AI Settings
    [Header("World AI Settings")]
    [SerializeField] public Toggle _wai_loopingMap = null;
    [SerializeField] public Toggle _wai_startWars = null;
    [SerializeField] public Toggle _wai_alwaysAnnex = null;
    [SerializeField] public Toggle _wai_joinAlliances = null;
    [SerializeField] public Toggle _wai_createAlliances = null;
    [SerializeField] public Toggle _wai_leaveAlliances = null;
    [SerializeField] public Slider _wai_allianceSize = null;
    [SerializeField] public Toggle _wai_corePurchases = null;
    [SerializeField] public Toggle _wai_donations = null;
    [SerializeField] public Toggle _wai_unions = null;
    [SerializeField] public Toggle _wai_revolts = null;
    [SerializeField] public Toggle _wai_revoltNewNations = null;
    [SerializeField] public TMP_Dropdown _wai_revoltGeneration = null;
    [SerializeField] public Toggle _wai_createPuppets = null;
    [SerializeField] public Toggle _wai_puppetIntegration = null;
    [SerializeField] public Toggle _wai_puppetRevolts = null;
    [SerializeField] public Toggle _wai_allowRazing = null;
    [SerializeField] public Toggle _wai_removeExclaves = null;
    [SerializeField] public TMP_Dropdown _wai_combatEfficiency = null;

    // Tools
    [Header("Tools")]
    // Group
    [SerializeField] public ToggleGroup _t_toggleGroup = null;
    [SerializeField] public Toggle _t_spawnNations = null;
    [SerializeField] public Toggle _t_editTerritory = null;
    // Group
    [SerializeField] public Toggle _t_spawnCities = null;
    [SerializeField] public Toggle _t_editTerrain = null;
    // Territory Modifications
    [SerializeField] public Slider _t_territorySlider = null;
    [SerializeField] public TextMeshProUGUI _t_territorySelectedNation = null;
    [SerializeField] public Toggle _t_coreToggle = null;
    // Terrain Modifications
    [SerializeField] public Slider _t_terrainSlider = null;

    public void Start() {

        // The view starts hidden, and SetActive shows or hides it later.
        _viewObject.SetActive(false);

        SetupWorldAISettings();

        SetupTools();
    }

    // Update is called once per frame
    public void Update() {
        UpdateTools();
    }

    public void SetActive(bool state) {
        _viewObject.SetActive(state);
    }


    // WORD AI SETTINGS Callbacks
    public void SetupWorldAISettings() {
    }

    // TOOLS Callbacks

    public void SetupTools() {

        // The active tool decides what the area painter's strokes do, with its brush size; a
        // change of the tool or of a size reaches the painter.
        System.Action toolChanged = () => {
            // The stored index picks from types: 0 Nation, 1 Territory, 2 City, 3 Terrain.
            // ToolSwitch only ever stores 0 to 3.
            int tool = (int)Environment.Array1DGet(ModSettings.SetToolActiveAddress.address);
            var types = new[] { AreaPainter.PaintType.Nation, AreaPainter.PaintType.Territory, AreaPainter.PaintType.City, AreaPainter.PaintType.Terrain };
            // Only the terrain tool (3) uses the terrain size; the other three tools share the
            // territory size.
            float size = Environment.Array1DGet((tool == 3 ? ModSettings.TerrainToolSizeAddress : ModSettings.TerritoryToolSizeAddress).address);
            // The cast truncates, so a size of 2.7 gives a brushSize of 2, while SetPaintType
            // still receives 2.7.
            AreaPainter.Instance.brushSize = (int)size;
            AreaPainter.Instance.SetPaintType(types[tool], size);
        };
        // The same action is registered on all three addresses, so a change to the tool or to
        // either size re-applies both type and size.
        ModSettings.SetToolActiveAddress.RegisterCallback(toolChanged);
        ModSettings.TerritoryToolSizeAddress.RegisterCallback(toolChanged);
        ModSettings.TerrainToolSizeAddress.RegisterCallback(toolChanged);

        // Every change, on or off, calls ToolSwitch, which reads all four toggles again instead of
        // using the value it is passed.
        _t_spawnNations.onValueChanged.AddListener(delegate { ToolSwitch(_t_spawnNations.isOn); });
        _t_editTerritory.onValueChanged.AddListener(delegate { ToolSwitch(_t_editTerritory.isOn); });
        _t_spawnCities.onValueChanged.AddListener(delegate { ToolSwitch(_t_spawnCities.isOn); });
        _t_editTerrain.onValueChanged.AddListener(delegate { ToolSwitch(_t_editTerrain.isOn); });

        _t_territorySlider.onValueChanged.AddListener(delegate { TerritorySizeChanged(_t_territorySlider.value); });
        _t_terrainSlider.onValueChanged.AddListener(delegate { TerrainSizeChanged(_t_terrainSlider.value); });
    }

    public void ToolSwitch(bool isOn) {

        // Later checks win. If several toggles are on, the last one in the order nations,
        // territory, cities, terrain sets the index; with none on, it stays 0.
        int tool = 0;
        if (_t_spawnNations.isOn)
            tool = 0;

        if (_t_editTerritory.isOn)
            tool = 1;

        if (_t_spawnCities.isOn)
            tool = 2;

        if (_t_editTerrain.isOn)
            tool = 3;

        // Shows id + 1, so id 0 reads as 1. With no selection, the null-conditional gives null and
        // the text ends after the label.
        _t_territorySelectedNation.text = "Selected Nation ID: " + (NationStoreC.SELECTED()?.id+1) ?? "";
        // A stored value of 0.5 or more shows the core toggle as on.
        _t_coreToggle.isOn = Environment.Array1DGet(ModSettings.ToolIsCoreAddress.address) >= 0.5f;

        Environment.Array1DSet(ModSettings.SetToolActiveAddress.address, tool);

    }

    /// <summary>
    /// The slider value goes unchanged into the slot that toolChanged reads for terrain.
    /// </summary>
    public void TerrainSizeChanged(float size) {
        Environment.Array1DSet(ModSettings.TerrainToolSizeAddress.address, size);
    }

    /// <summary>
    /// Same as for terrain, but into the slot read by the other three tools.
    /// </summary>
    public void TerritorySizeChanged(float size) {
        Environment.Array1DSet(ModSettings.TerritoryToolSizeAddress.address, size);
    }

    public void UpdateTools() {
        // Refreshed every frame so the label follows selection changes made elsewhere.
        _t_territorySelectedNation.text = "Selected Nation ID: " + (NationStoreC.SELECTED()?.id + 1) ?? "";
    }

}
