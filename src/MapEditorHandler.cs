/*
 * Drives the map editor's screens and saving. Start loads the map picked in the menu, if any,
 * through TerrainEditor; TurnOnEditor swaps the setup canvas for the editor canvas; Update shows
 * the land count each frame and enables Save only once it reaches the minimum. Saving asks for a
 * name and writes the terrain as JSON into its own folder before returning to the main menu, and
 * both quit actions need confirmation.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UGS;

public partial class MapEditorHandler: MySingleton<MapEditorHandler>
{
    [SerializeField] public Canvas setupCanvas;
    [SerializeField] public Canvas editorCanvas;

    [SerializeField] public Image requirementCheckmark;
    [SerializeField] public TextMeshProUGUI requirementText;

    //TopMenu
    [SerializeField] public TextMeshProUGUI landCountText;
    [SerializeField] public Button saveBtn;
    [SerializeField] public Button quitBtn;

    // Start is called before the first frame update
    public void Start()
    {
        // Does nothing while the terrain editor object is inactive.
        TerrainEditor.Instance.EditExistingMap();
    }

    public void QuitToMenu()
    {
        ConfirmationDialogWindow.ShowWindow(LocalizedKey.CONFIRM_QUIT, () => {
            SceneManager.Instance.ChangeSceneToMainMenu();
        });
    }

    public void Quit()
    {
        ConfirmationDialogWindow.ShowWindow(LocalizedKey.CONFIRM_QUIT_GAME, () => {
            SceneManager.Instance.ChangeSceneToDesktop();
        });
    }

    public void SaveMap()
    {
        ConfirmationDialogWindow dialog = ConfirmationDialogWindow.GetTextInputWindow();
        dialog.Setup(
            LocalizedKey.CONFIRM_SAVE,
            LocalizedKey.CONFIRM_SAVE_DESC,
            true,
            LocalizedKey.SAVE_NAME_HINT,
            LocalizedKey.SAVE_NAME_TEXT,
            LocalizedKey.TOOLTIP_SAVE_NAME_MISSING);

        // The check shown beside the name input is TryNameMap on the dialog.
        dialog.AddOption(LocalizedKey.TOOLTIP_SAVE_NAME_CHARACTER_INPUT, () => dialog.TryNameMap());

        dialog.AddCancelButton();
        // Confirm passes the typed text; it is converted to a folder name only in SaveMapAndQuit.
        dialog.AddConfirmButton(() => DoSaving(dialog.GetText()), LocalizedKey.TOOLTIP_SAVE_NAME);
    }

    public void DoSaving(string name)
    {
        SaveMapAndQuit(name);
    }

    /// <summary>
    /// Writes the edited terrain as a map (no nations, no owners) into its own folder of the maps
    /// directory, named by the cleaned name that TryNameMap checked, then returns to the main menu.
    /// </summary>
    public void SaveMapAndQuit(string name)
    {
        SimpleGrid<LandTile.Type> grid = TerrainEditor.grid;
        GameData data = new GameData()
        {
            version = Application.version,
            width = grid.width,
            height = grid.height,
            nations = new List<NationBase>(),
            cities = new List<SaveCity>(),
            alliances = new List<Alliance>(),
            wars = new List<War>(),
            terrain = new List<LandTile.Type>(grid.values),
            owner = new List<int>()
        };
        // One -1 owner per cell keeps owner the same length and order as terrain.
        for (int i = 0; i < grid.values.Length; i++)
        {
            data.owner.Add(-1);
        }

        string folder = Path.Combine(UGS_CloudFile.mapDirectory, name.ReplaceUnityAscii());
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, UGS_CloudFile.mapFilename), JsonConvert.SerializeObject(data));

        SceneManager.Instance.ChangeSceneToMainMenu();
    }

    public void TurnOnEditor()
    {
        setupCanvas.enabled = false;
        editorCanvas.enabled = true;
    }

    public void Update()
    {
        bool canSave = true;

        // TerrainEditor recomputes LandCount only when it redraws its texture.
        landCountText.text = TerrainEditor.Instance.LandCount+ "/" + GameData.MINIMUM_PLAYABLE_LANDS;
        if (TerrainEditor.Instance.LandCount< GameData.MINIMUM_PLAYABLE_LANDS)
        {
            canSave = false;
            requirementCheckmark.color = Color.red;
            // Below the minimum the mark is an upright red X; otherwise it is a green checkmark
            // tilted 15 degrees clockwise.
            requirementCheckmark.rectTransform.rotation = Quaternion.Euler(0, 0, 0);
            requirementCheckmark.sprite = TextureHandler.Instance.GetSpriteFromSheet(UISPRITE.SMALL_X);
        }
        else
        {
            requirementCheckmark.color = Color.green;
            requirementCheckmark.rectTransform.rotation = Quaternion.Euler(0, 0, -15);
            requirementCheckmark.sprite = TextureHandler.Instance.GetSpriteFromSheet(UISPRITE.CHECKMARK);
        }

        saveBtn.interactable = canSave;
    }
}
