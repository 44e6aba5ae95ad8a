/*
 * Lists maps for starting a new game. Setup wires Play to DisplayGameLoading and Edit to EditItem,
 * shows Edit, subscribes BuildListRows to UGS_Manager.OnMapsLoaded and requests the maps.
 * Publishing adds the Map mode and tags to the pending Workshop item. Tags move between the four
 * tag toggles on the showcase and the tag texts looked up in the tooltip list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UGS;

public class NewGamePanel : BaseMenuPanel
{
    public override void SetupUIComponents()
    {
        base.SetupUIComponents();

        rightSideShowcaseComponent.playButton.interactable = false;
        rightSideShowcaseComponent.playButton.onClick.AddListener(() => DisplayGameLoading());

        // This panel makes the Edit button visible; like Play, it starts non-interactable.
        rightSideShowcaseComponent.editButton.gameObject.SetActive(true);
        rightSideShowcaseComponent.editButton.interactable = false;
        rightSideShowcaseComponent.editButton.onClick.AddListener(() => EditItem());

        // Unlike the load and scenario panels, results go straight to BuildListRows, including an
        // empty list.
        UGS_Manager.OnMapsLoaded += BuildListRows;
        UGS_CloudFile.Instance.GetMapData();
    }

    public void OnDisable()
    {
        UGS_Manager.OnMapsLoaded -= BuildListRows;
    }

    public override void CreateNewItem()
    {
        UIManager.instance.ChangeScene(UIState.Startup);
    }

    /// <summary>
    /// Opens the selected map in the map editor (TerrainEditor.EditExistingMap reads it).
    /// </summary>
    public override void EditItem()
    {
        base.EditItem();
        // The selected row's data is handed over through Settings before the scene changes.
        Settings.dataToLoadInGame = selectedRow.data;
        SceneManager.ChangeScene("MapEditor");
    }

    public override void DeleteItem()
    {
        base.DeleteItem();
    }

    public override void PublishToWorkshop()
    {
        base.PublishToWorkshop();

        // Runs after DataShowcase has set itemToSubmit, so the mode and tags land on the item it
        // then submits.
        SteamWorkshop.itemToSubmit.mode = WorkshopItemMode.Map;
        SteamWorkshop.itemToSubmit.tags = GetTags();
    }

    public override void ApplyTags(string tagsList)
    {
        // Splits only on commas, and each part must equal a tag text exactly: "A,B" turns on the
        // toggles whose texts are A and B.
        string[] selectedTags = tagsList.Split(',');
        rightSideShowcaseComponent.historicalTag.isOn = selectedTags.Contains(UIManager.instance.toolTipComponent.tooltipList["Workshop.TagHistorical"]);
        rightSideShowcaseComponent.altHistoryTag.isOn = selectedTags.Contains(UIManager.instance.toolTipComponent.tooltipList["Workshop.TagAlternative_History"]);
        rightSideShowcaseComponent.fantasyTag.isOn = selectedTags.Contains(UIManager.instance.toolTipComponent.tooltipList["Workshop.TagFantasy"]);
        rightSideShowcaseComponent.modernDayTag.isOn = selectedTags.Contains(UIManager.instance.toolTipComponent.tooltipList["Workshop.TagModern_Day"]);
    }

    public List<string> GetTags()
    {
        List<string> selectedTags = new List<string>();
        if (rightSideShowcaseComponent.historicalTag.isOn)
        {
            selectedTags.Add(UIManager.instance.toolTipComponent.tooltipList["Workshop.TagHistorical"]);
        }
        if (rightSideShowcaseComponent.altHistoryTag.isOn)
        {
            selectedTags.Add(UIManager.instance.toolTipComponent.tooltipList["Workshop.TagAlternative_History"]);
        }
        if (rightSideShowcaseComponent.fantasyTag.isOn)
        {
            selectedTags.Add(UIManager.instance.toolTipComponent.tooltipList["Workshop.TagFantasy"]);
        }
        if (rightSideShowcaseComponent.modernDayTag.isOn)
        {
            selectedTags.Add(UIManager.instance.toolTipComponent.tooltipList["Workshop.TagModern_Day"]);
        }

        // Tags are added in toggle order, and two or more ticked adds one more entry, so two
        // toggles give three tags.
        if (selectedTags.Count > 1)
            selectedTags.Add("Multiple mod topics");

        return selectedTags;
    }
}
