/*
 * Drives a menu's showcase panel. It fills the name, size and water-level text and the preview
 * sprite of both the showcase page and the Workshop page from a DataCollection. It also switches
 * the Workshop page between publishing a new item and updating one the user already created.
 * OnEnable wires each button and the created-items dropdown, subscribes
 * BuildCreatedItemsListOptions to SteamWorkshop's list event and starts the query; OnDisable
 * removes both, so listeners do not stack across enables. The dropdown holds a blank entry
 * followed by the titles of SteamWorkshop.publishedWorkshopItems in list order, so dropdown index
 * n stands for list index n - 1.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Steamworks;
using TMPro;

public partial class DataShowcase : MonoBehaviour
{
    [Header("Showcase")]
    [SerializeField] public GameObject showcasePage;
    [Space]
    [SerializeField] public Image previewImage;
    [SerializeField] public TextMeshProUGUI showcaseName;
    [SerializeField] public TextMeshProUGUI showcaseInfo;
    [SerializeField] public Button playButton;
    [SerializeField] public Button editButton;
    [SerializeField] public Button deleteButton;
    [SerializeField] public Button openWorkshopPageButton;

    [Header("Workshop")]
    [SerializeField] public GameObject workshopShowcasePage;
    [SerializeField] public GameObject workshopPublishPage;
    /// <summary>
    /// Fallback sprite for both previews when a collection has no preview image, and the image
    /// shown by an empty showcase.
    /// </summary>
    [SerializeField, Space] public Sprite workshopLogo;
    [SerializeField] public Image workshopPreview;
    [SerializeField] public TextMeshProUGUI workshopShowcaseName;
    [SerializeField] public TextMeshProUGUI workshopShowcaseInfo;

    [Space]
    [SerializeField] public RectTransform workshopSettingsHeaderRect;
    /// <summary>
    /// UpdateToggle switches this header between the publish key and the update key.
    /// </summary>
    [SerializeField] public TextLocalizer workshopSettingsHeaderText;
    [SerializeField] public Button updateButton;
    [SerializeField] public Button cancelUpdateButton;
    [SerializeField] public TMP_Dropdown createdItemsDropdown;

    [Space]
    [SerializeField] public TMP_InputField itemTitleInput;
    [SerializeField] public TMP_InputField itemDescriptionInput;
    [SerializeField] public Toggle historicalTag;
    [SerializeField] public Toggle altHistoryTag;
    [SerializeField] public Toggle fantasyTag;
    [SerializeField] public Toggle modernDayTag;

    [SerializeField] public Button publishButton;
    [SerializeField] public Button rulesButton;
    [SerializeField] public Button cancelButton;

    public TextMeshProUGUI nameText => showcaseName;

    public void OnEnable()
    {
        // Button
        playButton.interactable = true;
        // Play is re-enabled here because DisableButtons switches it off; re-entering the page is
        // what restores it. Play and Delete (after its confirmation) come from the showcase's own
        // panel (BaseMenuPanel.SetupUIComponents), not from the load game panel. Its setup runs
        // now, so Play stays off until a row is selected.
        LayeredUIManager.instance.gamesPanel.SetupUIComponents();

        // Both FindObjectOfType lookups run at click time rather than at enable, and the preview
        // sprite passed along is whatever the showcase shows at that moment.
        editButton.onClick.AddListener(() => FindObjectOfType<EditorUIPanels>().OpenPanelWithElementData(FindObjectOfType<EditorUIPanels>().gamesBtn.GetComponent<RectTransform>(), previewImage.sprite));

        openWorkshopPageButton.onClick.AddListener(() => OpenWorkshopView());

        // Update and publish both call PublishToWorkshop, which tells them apart by whether the
        // update button is active.
        updateButton.onClick.AddListener(() => PublishToWorkshop());
        cancelUpdateButton.onClick.AddListener(() => SetWorkshopPageOn(false));

        publishButton.onClick.AddListener(() => PublishToWorkshop());
        rulesButton.onClick.AddListener(() => ShowRules());
        cancelButton.onClick.AddListener(() => SetWorkshopPageOn(false));

        // Choosing a created item switches to update mode and shows its tags; the blank entry
        // switches back to publishing a new item.
        createdItemsDropdown.onValueChanged.AddListener(index =>
        {
            // Index 0 is the blank entry, so any higher index means an existing item: index 1
            // reads publishedWorkshopItems[0].
            UpdateToggle(index > 0);
            if (index > 0)
                LayeredUIManager.instance.gamesPanel.ApplyTags(SteamWorkshop.publishedWorkshopItems[index - 1].m_rgchTags);
        });

        // Starts on the blank entry; if the dropdown was on another entry, the listener above runs
        // and switches back to publish mode.
        createdItemsDropdown.value = 0;
        // Subscribed before the query starts, so the results of LoadCreatedItems reach
        // BuildCreatedItemsListOptions.
        SteamWorkshop.createdItemsListUpdated += BuildCreatedItemsListOptions;
        SteamWorkshop.LoadCreatedItems();
    }

    public void OnDisable()
    {
        // The event is static, so without this a disabled showcase would keep receiving list
        // updates.
        SteamWorkshop.createdItemsListUpdated -= BuildCreatedItemsListOptions;
        createdItemsDropdown.onValueChanged.RemoveAllListeners();

        playButton.onClick.RemoveAllListeners();

        editButton.onClick.RemoveAllListeners();

        deleteButton.onClick.RemoveAllListeners();

        openWorkshopPageButton.onClick.RemoveAllListeners();

        updateButton.onClick.RemoveAllListeners();
        cancelUpdateButton.onClick.RemoveAllListeners();

        publishButton.onClick.RemoveAllListeners();
        rulesButton.onClick.RemoveAllListeners();
        cancelButton.onClick.RemoveAllListeners();
    }

    public void UpdateToggle(bool isUpdating)
    {
        // The update/cancel-update pair and the publish/cancel pair are never shown together.
        // PublishToWorkshop later reads the update button's active state as the mode.
        updateButton.gameObject.SetActive(isUpdating);
        cancelUpdateButton.gameObject.SetActive(isUpdating);
        workshopSettingsHeaderText.SetYourKey(isUpdating ? LanguageTable.WorkshopUpdateKey : LanguageTable.WorkshopPublishKey, isUpdating ? LanguageTable.Workshop : LanguageTable.Publish, LanguageTable.toggleMenuTable);
        publishButton.gameObject.SetActive(!isUpdating);
        cancelButton.gameObject.SetActive(!isUpdating);
    }

    public void BuildCreatedItemsListOptions(List<SteamUGCDetails_t> items)
    {
        // Titles keep the list's order, which keeps dropdown positions aligned with
        // publishedWorkshopItems.
        List<string> options = items.Select(item => item.m_rgchTitle).ToList();
        createdItemsDropdown.ClearOptions();

        List<string> newOptions = new List<string>();
        // The blank first entry stands for a new item: with items titled A and B the options are
        // "", A, B, and picking B gives index 2, which is list index 1.
        newOptions.Add("");
        newOptions.AddRange(options);
        createdItemsDropdown.AddOptions(newOptions);
    }

    /// <summary>
    /// Shows the collection, or an empty showcase with the logo for null.
    /// </summary>
    public void LoadDataCollection(DataCollection dataCollection)
    {
        // A collection fills both pages through UpdateViewWithGameData. The null path clears only
        // the main showcase and leaves the Workshop page's texts and preview as they were.
        if (dataCollection != null)
        {
            UpdateViewWithGameData(dataCollection);
            return;
        }

        showcaseName.text = "";
        showcaseInfo.text = "";
        previewImage.sprite = workshopLogo;
    }

    /// <summary>
    /// After the rows are rebuilt no row is selected: the showcase is emptied and play, edit and
    /// delete wait for a selection.
    /// </summary>
    public void ClearSelection()
    {
        LoadDataCollection(null);
        playButton.interactable = false;
        editButton.interactable = false;
        deleteButton.interactable = false;
    }

    /// <summary>
    /// Submits the games panel's selected row: the panel sets the item's kind and tags, and the
    /// dropdown's entry (after its blank first one) names the item to update.
    /// </summary>
    public void PublishToWorkshop()
    {
        BaseMenuPanel panel = LayeredUIManager.instance.gamesPanel;
        // The mode comes from which button pair UpdateToggle left visible, not from the dropdown's
        // value.
        bool isUpdating = updateButton.gameObject.activeSelf;

        // itemToSubmit is set before panel.PublishToWorkshop, because the panel overrides write
        // mode and tags onto this same object.
        SteamWorkshop.itemToSubmit = new WorkshopItemContent { data = panel.selectedListRow.data, title = itemTitleInput.text, description = itemDescriptionInput.text };
        panel.PublishToWorkshop();
        // Dropdown value minus one turns an option index into a publishedWorkshopItems index. When
        // not updating, SubmitToWorkshop never reads it, so the blank entry's -1 goes unused.
        SteamWorkshop.SubmitToWorkshop(SteamWorkshop.itemToSubmit, isUpdating, createdItemsDropdown.value - 1);
        // Also locks the selected row's toggle, so the selection cannot change after submitting.
        DisableButtons();
    }

    public void UpdateViewWithGameData(DataCollection dataCollection)
    {
        showcaseName.text = dataCollection.name;
        workshopShowcaseName.text = dataCollection.name;
        // The Workshop title and description fields are prefilled from the collection, so text
        // typed there is replaced whenever another collection is shown.
        itemTitleInput.text = dataCollection.name;
        showcaseInfo.text = GetInfo(dataCollection);
        workshopShowcaseInfo.text = GetInfo(dataCollection);
        itemDescriptionInput.text = dataCollection.description;

        // Without a preview image, both the main preview and the Workshop preview fall back to
        // workshopLogo.
        if (dataCollection.previewImage != null)
        {
            previewImage.sprite = dataCollection.previewImage;
            workshopPreview.sprite = dataCollection.previewImage;
        }
        else
        {
            Sprite sprite = workshopLogo;
            previewImage.sprite = sprite;
            workshopPreview.sprite = sprite;
        }
    }

    public string GetInfo(DataCollection data)
    {
        // Area is size.x times size.y, formatted by "N0" with group separators and no decimals. A
        // 120 by 80 map gives "9,600 sq. miles" under an English culture.
        return string.Format("{0} sq. miles\nWaterlevel: {1}ft\n", (data.size.x * data.size.y).ToString("N0"), data.waterLevel);
    }

    public void ShowRules()
    {
        // Opens the Workshop legal agreement page in the Steam overlay, in modal mode.
        Steamworks.SteamFriends.ActivateGameOverlayToWebPage("https://steamcommunity.com/workshop/workshoplegalagreement/", Steamworks.EActivateGameOverlayToWebPageMode.k_EActivateGameOverlayToWebPageMode_Modal);
    }

    public void OpenWorkshopView()
    {
        SetWorkshopPageOn(true);
        // Reads the games panel's selected row, so a row must be selected before this view opens.
        DataCollection data = LayeredUIManager.instance.gamesPanel.selectedListRow.data;
        workshopShowcaseName.text = data.name;
        // The logo is used only when both the preview path and the preview URL are empty;
        // otherwise data.previewImage is shown.
        workshopPreview.sprite = string.IsNullOrEmpty(data.previewImagePath) && string.IsNullOrEmpty(data.previewImageURL) ? workshopLogo : data.previewImage;
        workshopShowcaseInfo.text = GetInfo(data);
    }

    public void SetWorkshopPageOn(bool workshopPageOn)
    {
        // The two pages are exclusive: true shows the Workshop showcase page and hides the publish
        // page, and false does the reverse.
        workshopShowcasePage.SetActive(workshopPageOn);
        workshopPublishPage.SetActive(!workshopPageOn);
    }

    public void DisableButtons()
    {
        LayeredUIManager.instance.gamesPanel.selectedListRow.selfToggle.interactable = false;
        playButton.interactable = false;
        editButton.interactable = false;
        deleteButton.interactable = false;
    }
}
