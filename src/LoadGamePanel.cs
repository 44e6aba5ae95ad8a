/*
 * Lists the player's saved games. Setup subscribes to UGS_Manager.OnSavesLoaded, asks
 * UGS_CloudFile for the saves and hooks the showcase's Play button to DisplayGameLoading. Each
 * load result either rebuilds the rows or clears the showcase when the list is empty. Deleting a
 * save removes its files and requests the list again, and the answer comes back through the same
 * callback.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UGS;

public class LoadGamePanel : BaseMenuPanel
{
    [Space]
    [SerializeField] public Toggle newGameMainTgl;
    [SerializeField] public Toggle loadGameMainTgl;

    public override void SetupUIComponents()
    {
        base.SetupUIComponents();

        // Subscribed before GetSavedData is called, so the reply reaches OnSavesLoaded.
        UGS_Manager.OnSavesLoaded += OnSavesLoaded;

        UGS_CloudFile.Instance.GetSavedData();

        rightSideShowcaseComponent.playButton.onClick.AddListener(() => DisplayGameLoading());
    }

    public void OnDisable()
    {
        UGS_Manager.OnSavesLoaded -= OnSavesLoaded;
        // Clears every Play listener, not only the one added in SetupUIComponents.
        rightSideShowcaseComponent.playButton.onClick.RemoveAllListeners();
    }

    public void OnSavesLoaded(List<DataCollection> list)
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

    public override void DeleteItem()
    {
        base.DeleteItem();

        // The selected save's name builds both paths below.
        DataCollection selectedData = GetSelectedRow().data;

        // A save named X is a folder X/ under the cloud subdirectory, removed with all of its
        // contents.
        string path = UGS_CloudFile.Instance.GetAndCreateCloudSubDir() + "/" + selectedData.name + "/";
        if (Directory.Exists(path))
        {
            //prior: saves (game + map) both went into saves directory
            //post: saves (game + map) now go their own save directory
            Directory.Delete(path, true);
        }

        // A single X.xml file in the same directory is removed too.
        string prior = UGS_CloudFile.Instance.GetAndCreateCloudSubDir() + "/" + selectedData.name + ".xml";
        if (File.Exists(prior))
        {
            File.Delete(prior);
        }

        // The saves are read again, so the deleted one's row goes.
        UGS_CloudFile.Instance.GetSavedData();
    }
}
