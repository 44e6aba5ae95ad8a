/*
 * Lists scenarios. Setup subscribes to UGS_Manager.OnScenariosLoaded and requests the scenario
 * data; each result rebuilds the rows, or clears the showcase when empty. While enabled, the panel
 * listens for full-version changes and switches its main toggle off when access is lost.
 * Publishing marks the item as a scenario and gives it no tags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UGS;

public class ScenariosPanel : BaseMenuPanel
{
    [Space]
    [SerializeField] public Toggle newGameMainTgl;
    [SerializeField] public Toggle scenariosMainTgl;

    /// <summary>
    /// This is the menu's main scenarios toggle, not a row toggle.
    /// </summary>
    public Toggle selfToggle => scenariosMainTgl;

    public override void OnEnable()
    {
        base.OnEnable();
        ActionService.fullVersionStateChange += UpdateSelfToggle;
        // The store's answer (next frame) reaches UpdateSelfToggle while the panel is open.
        SteamStorefrontListener.LoadBaseProductInfo();
    }

    public void OnDisable()
    {
        ActionService.fullVersionStateChange -= UpdateSelfToggle;
        // Also removes the scenarios callback added in SetupUIComponents, so a later setup does
        // not add it twice.
        UGS_Manager.OnScenariosLoaded -= OnScenariosLoaded;
    }

    public void UpdateSelfToggle(bool hasAccess)
    {
        // Only a loss of access acts; true leaves the toggle as the player set it.
        if (!hasAccess)
        {
            selfToggle.isOn = false;
        }
    }

    public override void SetupUIComponents()
    {
        base.SetupUIComponents();

        UGS_Manager.OnScenariosLoaded += OnScenariosLoaded;
        UGS_CloudFile.Instance.GetScenarioData();
    }

    public void OnScenariosLoaded(List<DataCollection> list)
    {
        if (list.Count > 0)
        {
            BuildListRows(list);
        }
        else
        {
            ClearShowcase();
        }
    }

    public override void CreateNewItem()
    {
        UIManager.instance.ChangeScene(UIState.Startup);
    }

    public override void EditItem()
    {
        base.EditItem();
    }

    public override void DeleteItem()
    {
        base.DeleteItem();
    }

    public override void PublishToWorkshop()
    {
        base.PublishToWorkshop();

        // The mode also decides the file type in SteamWorkshop.SubmitToWorkshop, where only Map
        // gets the community type.
        SteamWorkshop.itemToSubmit.mode = WorkshopItemMode.Scenario;
        SteamWorkshop.itemToSubmit.tags = GetTags();
    }

    public List<string> GetTags()
    {
        // Always empty, so scenarios are published without tags and ApplyTags has nothing to
        // restore.
        return new List<string>();
    }

    public override void ApplyTags(string tagsList)
    {

    }
}
