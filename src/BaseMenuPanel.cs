/*
 * Lists DataCollection entries as toggle rows, filters them with a search box and shows the chosen
 * one in a DataShowcase whose Play, Edit and Delete buttons it wires up. BuildListRows stores the
 * list and rebuilds every row; a row's toggle turning on calls DisplayRow, which loads the
 * showcase and records selectedRow. Renaming, playing and the info bubble then read that
 * selection. The virtual delete, publish, tag and edit hooks do nothing here, and each panel
 * supplies its own Play listener.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class BaseMenuPanel : MonoBehaviour
{
    [Header("Base Menu View Info")]
    public ListType listType;
    [SerializeField] public GameObject mapRowPrefab;

    [Header("List contents")]
    [SerializeField] public TextLocalizer headerText;
    [SerializeField] public TMP_InputField searchField;
    [SerializeField] public ToggleGroup toggleGroup;
    [SerializeField] public RectTransform listRect;
    [SerializeField] public Transform listContent;
    [SerializeField] public DataShowcase showcase;
    [SerializeField] public Button createNewMapButton;
    [SerializeField] public Button workshopNotification;
    [SerializeField] public TooltipTrigger infoBubble;
    [SerializeField] public LoadingBall loadingBall;

    public enum ListType
    {
        Maps,
        Saves,
        Scenarios,
    }

    public List<DataCollection> dataCollections;
    public MenuListRow selectedRow;
    public Stopwatch watch;
    public bool turn_names_to_keys = false;

    public DataShowcase rightSideShowcaseComponent => showcase;
    public MenuListRow selectedListRow => selectedRow;

    public virtual void OnEnable()
    {
        // The open panel is the games panel whose selected row the showcase's workshop page uses;
        // the showcase sets it up once it has enabled Play (DataShowcase.OnEnable).
        LayeredUIManager.instance.gamesPanel = this;
    }

    /// <summary>
    /// Each button's listeners are cleared before adding, so calling this again does not stack
    /// duplicate handlers; Delete only reaches DeleteItem through a confirmation dialog.
    /// </summary>
    public virtual void SetupUIComponents()
    {
        // Each panel adds its own Play (DisplayGameLoading).
        showcase.playButton.onClick.RemoveAllListeners();
        showcase.playButton.enabled = true;
        showcase.editButton.onClick.RemoveAllListeners();
        showcase.editButton.onClick.AddListener(() => RenameItem());
        showcase.deleteButton.onClick.RemoveAllListeners();
        showcase.deleteButton.onClick.AddListener(() => { ConfirmationDialogWindow.ShowWindow(LocalizedKey.CONFIRM_DELETE, DeleteItem); });
        createNewMapButton.onClick.RemoveAllListeners();
        createNewMapButton.onClick.AddListener(() => CreateNewItem());
    }

    public virtual void CreateNewItem()
    {
        SceneManager.ChangeScene("MapEditor");
    }

    public virtual void DeleteItem()
    {
        return;
    }

    public virtual void RenameItem()
    {
        TextMeshProUGUI tmp = showcase.nameText;
        string currentName = tmp.text;
        ConfirmationDialogWindow inputTextWindow = ConfirmationDialogWindow.GetTextInputWindow();
        inputTextWindow.Setup(
            LocalizedKey.WINDOW_NAMING_TEXT,
            tmp,
            true, 
            LocalizedKey.SAVE_NAME_HINT, 
            LocalizedKey.SAVE_NAME_TEXT, 
            LocalizedKey.TOOLTIP_SAVE_NAME_MISSING);
        inputTextWindow.SetText(currentName);
        // Names are capped at 40 characters and limited to letters and digits as they are typed.
        inputTextWindow.inputField.characterLimit = 40;
        inputTextWindow.inputField.characterValidation = TMP_InputField.CharacterValidation.Alphanumeric;

        // An empty name returns at once; otherwise the converted name is stored as the file name,
        // the item's folder takes it, and the label and showcase are refreshed.
        void RenameWorkshopItem()
        {
            if (string.IsNullOrEmpty(inputTextWindow.GetText()))
                return;

            string newName = inputTextWindow.GetText().ReplaceUnityAscii();
            string folder = Path.GetDirectoryName(selectedRow.data.filePath);
            // The folder is renamed in place beside its siblings: for a file path
            // Maps/Old/data.json the folder is Maps/Old, renamed is Maps/New, and the file path
            // then becomes Maps/New/data.json.
            string renamed = Path.Combine(Path.GetDirectoryName(folder), newName);
            // When the converted name matches the current folder nothing is moved, but the label
            // and showcase are still refreshed.
            if (renamed != folder)
            {
                Directory.Move(folder, renamed);
                // An older flat .xml save under the old name goes with it, so Delete still finds it.
                if (File.Exists(folder + ".xml"))
                    File.Move(folder + ".xml", renamed + ".xml");
            }
            selectedRow.data.filePath = Path.Combine(renamed, Path.GetFileName(selectedRow.data.filePath));
            selectedRow.data.fileName = newName;
            selectedRow.UpdateLabelFromDataCollection();
            showcase.LoadDataCollection(selectedRow.data);
        }

        inputTextWindow.AddCancelButton();
        inputTextWindow.AddConfirmButton(() => RenameWorkshopItem(), LocalizedKey.TOOLTIP_SAVE_NAME);
        // Each option pairs a tooltip key with a check on the typed text: not empty, and at least
        // the minimum length once converted.
        inputTextWindow.AddOption(LocalizedKey.TOOLTIP_SAVE_NAME_CHARACTER_INPUT, 
            () => !string.IsNullOrEmpty(inputTextWindow.inputField.text));
        inputTextWindow.AddOption(LocalizedKey.TOOLTIP_SAVE_NAME_REQUIREMENT, 
            () => inputTextWindow.inputField.text.ReplaceUnityAscii().Length >= LocalData.MINIMUM_NAME_CHARACTER_COUNT);
    }

    public virtual void ApplyTags(string tagsList)
    {
        return;
    }

    public virtual void PublishToWorkshop()
    {
        return;
    }

    public virtual void DisplayDefaultWorkshopItemInfo()
    {
        return;
    }
    // Start is called before the first frame update
    public virtual void Start()
    {
        searchField.onValueChanged.AddListener(OnSearch);
        infoBubble.DestroyCurrentBubble();
        List<RectTransform> transforms = new List<RectTransform>
        {
            showcase.playButton.GetComponent<RectTransform>(),
            showcase.editButton.GetComponent<RectTransform>(),
            showcase.deleteButton.GetComponent<RectTransform>()
        };
        // The bubble watches the three showcase buttons; its offset is 0 while nothing is selected
        // and -30 once a row is.
        infoBubble.observeChildrenOf(transforms, () => selectedRow == null ? 0 : -30);
        workshopNotification.onClick.AddListener(() => { AuthenticationWindow.LoadAuthenticationWindow(); });
    }

    public void OnSearch(string searchText)
    {
        // Matching is a case-insensitive substring test, so an empty search shows every row;
        // children without a MenuListRow are left untouched.
        for (int i = 0; i < listContent.childCount; i++) 
        {
            Transform t = listContent.GetChild(i);
            if (!t.TryGetComponent(out MenuListRow row))
                continue;

            if (!row.label.text.ToLower().Contains(searchText.ToLower()))
            {
                row.gameObject.SetActive(false);
                continue;
            }
            row.gameObject.SetActive(true);
        }
    }

    public void CreateRows()
    {
        // Children are destroyed immediately and from the last index down, so childCount drops at
        // once and the remaining indices stay valid.
        for (int i = listContent.childCount - 1; i >= 0; i--)
            DestroyImmediate(listContent.GetChild(i).gameObject);

        MenuListRow last = null;
        foreach (DataCollection data in dataCollections)
        {
            var rowGameObject = Instantiate(mapRowPrefab, listContent.transform);
            rowGameObject.GetComponent<RectTransform>().sizeDelta = listRect.sizeDelta;
            // A prefab instance without a MenuListRow stays in the list but gets no data, chaining
            // or toggle.
            if (!rowGameObject.TryGetComponent(out MenuListRow row))
                continue;

            // Rows are chained before Init, which hides a date equal to the previous row's.
            row.previous = last;
            if (last != null)
                last.next = row;
            last = row;

            row.SetLabel(data.name);
            row.SetData(data);

            var toggle = rowGameObject.GetComponent<Toggle>();
            // Sharing the group lets only one row be on at a time; the listener hands this row to
            // DisplayRow.
            toggle.group = toggleGroup;
            toggle.onValueChanged.AddListener((isOn) => DisplayRow(isOn, row));
            row.toggle = toggle;
        }

        // selectedRow is not reset here; ClearShowcase does that before rebuilding.
        showcase.ClearSelection();
    }

    public void BuildListRows(List<DataCollection> list)
    {
        dataCollections = list;
        CreateRows();
    }

    /// <summary>
    /// Removes every row, so nothing is selected and the showcase is empty.
    /// </summary>
    public void ClearShowcase()
    {
        selectedRow = null;
        BuildListRows(new List<DataCollection>());
    }

    public MenuListRow GetSelectedRow()
    {
        return selectedRow;
    }

    /// <summary>
    /// Shows the loading ball and starts the selected game.
    /// </summary>
    public void DisplayGameLoading()
    {
        loadingBall.gameObject.SetActive(true);
        PlayItem();
    }

    public void DisplayRow(bool isOn, MenuListRow current)
    {
        // The group also sends off events to the row being deselected; ignoring them means only
        // the newly chosen row updates the showcase.
        if (!isOn)
            return;

        showcase.LoadDataCollection(current.data);

        // Each button is interactable only when the row carries data, yet a row with null data
        // still loads into the showcase and becomes the selection.
        if (showcase.playButton != null)
            showcase.playButton.interactable = current.data != null;
        if (showcase.editButton != null)
            showcase.editButton.interactable = current.data != null;
        if (showcase.deleteButton != null)
            showcase.deleteButton.interactable = current.data != null;
        
        selectedRow = current;
    }

    public void SelectFirst()
    {
        // Shows the first child row directly, without turning its toggle on, and expects that
        // child to hold a MenuListRow.
        if (dataCollections.Count > 0)
            DisplayRow(true, listContent.GetChild(0).GetComponent<MenuListRow>());
    }

    public void PlayItem()
    {
        // With no selection the game receives null data; the data is stored before Game.LoadGame
        // and the scene change run, and the game is then unpaused.
        Settings.dataToLoadInGame = selectedRow?.data;
        Game.LoadGame();
        SceneManager.ChangeScene("Game");
        InputManager.Pause = false;
    }

    public virtual void EditItem()
    {
        return;
    }

    public void OnItemSelectionChanged(int index)
    {
        if (selectedRow == null)
            return;

        // Once a row is selected, Play is rewired to EditItem, replacing any earlier Play
        // listener; with no selection nothing changes.
        showcase.playButton.onClick.RemoveAllListeners();
        showcase.playButton.onClick.AddListener(() => EditItem());
    }

    public void EndTimer()
    {
        // StartTimer must run first, since watch is only created there.
        watch.Stop();
        UnityEngine.Debug.Log("Elapsed " + watch.Elapsed);
    }

    public void StartTimer()
    {
        watch = new Stopwatch();
        watch.Start();
    }

    public void ThrowError(Exception obj)
    {
    }
}
