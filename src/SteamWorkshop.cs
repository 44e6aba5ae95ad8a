/*
 * Wraps the Steamworks UGC calls for this game's Workshop items. LoadCreatedItems queries the
 * user's published items; OnQueryCompleted stores them in publishedWorkshopItems and raises
 * createdItemsListUpdated. SubmitToWorkshop either creates an item, whose update OnCreateItem then
 * starts, or starts updating an existing item at once; both paths end in OnSubmitItem, which
 * caches the item and opens the confirmation panel. itemToSubmit is static state shared by these
 * steps, so callers fill it before submitting, and a new submission replaces it. In internal
 * builds the class also lists subscribed item files on disk, and it loads downloaded scenarios.
 */
using System.Collections.Generic;
using System.IO;
using Steamworks;
using UnityEngine;

using System;
using Newtonsoft.Json;
using UGS;

/// <summary>
/// Class to handle any interactions with the Steamworks API
/// </summary>
public static class SteamWorkshop
{
    public const string TAG_M_HISTORICAL = "Maps - Historical";
    public const string TAG_M_ALT_HISTORY = "Maps - Alternative History";
    public const string TAG_M_FANTASY = "Maps - Fantasy";
    public const string TAG_M_MODERN = "Maps - Modern Day";

    public const string TAG_S_HISTORICAL = "Scenarios - Historical";
    public const string TAG_S_ALT_HISTORY = "Scenarios - Alternative History";
    public const string TAG_S_FANTASY = "Scenarios - Fantasy";
    public const string TAG_S_MODERN = "Scenarios - Modern Day";

    /// <summary>
    /// Kept in static fields so the pending callbacks stay referenced until Steam answers.
    /// </summary>
    public static CallResult<CreateItemResult_t> itemCreatedResult;
    public static CallResult<SubmitItemUpdateResult_t> itemSubmittedResult;
    public static CallResult<SteamUGCQueryCompleted_t> queryCompletedResult;

    /// <summary>
    /// Set only by UpdateWorkshopItem; submissions keep their handle on itemToSubmit.updateHandle
    /// instead.
    /// </summary>
    public static UGCUpdateHandle_t itemUpdateHandle;

    public static event Action<List<SteamUGCDetails_t>> createdItemsListUpdated;

    public static WorkshopItemContent itemToSubmit;
    /// <summary>
    /// Replaced on every query result rather than appended to; DataShowcase indexes it by dropdown
    /// position.
    /// </summary>
    public static List<SteamUGCDetails_t> publishedWorkshopItems = new List<SteamUGCDetails_t>();

    public static void LoadCreatedItems()
    {
        // Without an initialized Steam client nothing is queried and the event is not raised, so
        // listeners keep their old options.
        if (SteamManager.Initialized)
        {
            // Disposing the previous CallResult drops an earlier query's pending callback, so only
            // the latest query reaches OnQueryCompleted.
            queryCompletedResult?.Dispose();

            AccountID_t accountID = SteamUser.GetSteamID().GetAccountID();
            EUserUGCList eListType = EUserUGCList.k_EUserUGCList_Published;
            EUGCMatchingUGCType eMatchingUGCType = EUGCMatchingUGCType.k_EUGCMatchingUGCType_Items;
            // Newest first by creation date, and only page 1 is requested.
            EUserUGCListSortOrder eSortOrder = EUserUGCListSortOrder.k_EUserUGCListSortOrder_CreationOrderDesc;

            AppId_t nPublishingAppID = SteamUtils.GetAppID();
            uint unPage = 1;
            // This game's app ID serves as both the creator and the consumer app.
            UGCQueryHandle_t handle = SteamUGC.CreateQueryUserUGCRequest(accountID, eListType, eMatchingUGCType, eSortOrder, nPublishingAppID, nPublishingAppID, unPage);
            SteamUGC.SetReturnOnlyIDs(handle, false);
            SteamUGC.SetReturnKeyValueTags(handle, true);
            SteamUGC.SetReturnLongDescription(handle, true);
            SteamUGC.SetReturnMetadata(handle, true);
            SteamUGC.SetReturnAdditionalPreviews(handle, true);
            SteamUGC.SetReturnChildren(handle, true);
            // A maximum cache age of 0 seconds makes each query ask the server again.
            SteamUGC.SetAllowCachedResponse(handle, 0);
            // Results are narrowed by this search text and by the English language.
            SteamUGC.SetSearchText(handle, "BranoRex");
            SteamUGC.SetLanguage(handle, "English");

            SteamUGC.SetRankedByTrendDays(handle, 7);
            SteamUGC.SetMatchAnyTag(handle, true);
            SteamAPICall_t call = SteamUGC.SendQueryUGCRequest(handle);

            queryCompletedResult = CallResult<SteamUGCQueryCompleted_t>.Create(OnQueryCompleted);
            queryCompletedResult.Set(call);
        }
    }

    public static void OnQueryCompleted(SteamUGCQueryCompleted_t pCallback, bool bIOFailure)
    {
        List<SteamUGCDetails_t> items = new List<SteamUGCDetails_t>();

        // A failed or empty query still raises the event, with an empty list, so listeners clear
        // their options.
        if ((pCallback.m_eResult == EResult.k_EResultOK) && (pCallback.m_unNumResultsReturned > 0))
        {
            Debug.Log($"[Workshop query complete. {pCallback.m_unNumResultsReturned} results of {pCallback.m_unTotalMatchingResults} total . cursor = [{pCallback.m_rgchNextCursor}]");

            for (uint i = 0; i < pCallback.m_unNumResultsReturned; ++i)
            {
                SteamUGCDetails_t details;
                // Entries that cannot be read are skipped, so list positions follow the kept
                // results only.
                bool result = SteamUGC.GetQueryUGCResult(pCallback.m_handle, i, out details);
                if (result)
                {
                    items.Add(details);

                    Debug.LogFormat("[{0}] : {1}", details.m_nPublishedFileId, details.m_rgchTitle);
                }
            }
        }

        publishedWorkshopItems = items;

        createdItemsListUpdated?.Invoke(items);
    }

    public static void UpdateWorkshopItem(PublishedFileId_t itemId)
    {
        itemUpdateHandle = SteamUGC.StartItemUpdate(SteamUtils.GetAppID(), itemId);

        itemSubmittedResult = CallResult<SubmitItemUpdateResult_t>.Create(OnSubmitItem);
    }

    public static void SubmitToWorkshop(WorkshopItemContent item, bool update, int itemIndex)
    {
        // Stored first, because the callbacks below read itemToSubmit rather than this argument.
        itemToSubmit = item;

        if (!update)
        {
            Debug.Log("Creating Workshop item...");
            // Maps are created as community items; any other mode, such as Scenario, gets the
            // guide-video file type.
            SteamAPICall_t itemCreatedCall = SteamUGC.CreateItem(SteamUtils.GetAppID(), item.mode == WorkshopItemMode.Map ? EWorkshopFileType.k_EWorkshopFileTypeCommunity : EWorkshopFileType.k_EWorkshopFileTypeCommunityGuideVideo);

            itemCreatedResult = CallResult<CreateItemResult_t>.Create(OnCreateItem);

            itemCreatedResult.Set(itemCreatedCall);
        }
        else
        {
            // itemIndex is the dropdown position minus one and must fall within
            // publishedWorkshopItems as filled by the latest query.
            itemToSubmit.updateHandle = SteamUGC.StartItemUpdate(SteamUtils.GetAppID(), publishedWorkshopItems[itemIndex].m_nPublishedFileId);

            itemSubmittedResult = CallResult<SubmitItemUpdateResult_t>.Create(OnSubmitItem);

            Debug.Log($"Updating Workshop item: {itemToSubmit.updateHandle}");
            // Submitted with a null change note.
            SteamAPICall_t itemUpdateCall = SteamUGC.SubmitItemUpdate(itemToSubmit.updateHandle, null);

            itemSubmittedResult.Set(itemUpdateCall);
        }
    }

    public static void OnCreateItem(CreateItemResult_t pCallback, bool bIOFailure)
    {
        // An I/O failure or any result other than OK logs the error and disposes both CallResults,
        // which ends this submission.
        if ((pCallback.m_eResult != EResult.k_EResultOK) || (bIOFailure))
        {
            Debug.LogErrorFormat("There was an error updating a Steamworks Item (Error {0}:{1}).", pCallback.m_eResult, EResult.k_EResultFailure);

            if (itemCreatedResult != null)
                itemCreatedResult.Dispose();
            if (itemSubmittedResult != null)
                itemSubmittedResult.Dispose();
        }
        else
        {
            // The new item's ID starts an update, and the submission continues just as an update
            // does in SubmitToWorkshop.
            itemToSubmit.updateHandle = SteamUGC.StartItemUpdate(SteamUtils.GetAppID(), pCallback.m_nPublishedFileId);

            itemSubmittedResult = CallResult<SubmitItemUpdateResult_t>.Create(OnSubmitItem);

            Debug.Log($"Updating Workshop item: {itemToSubmit.updateHandle}");
            SteamAPICall_t itemUpdateCall = SteamUGC.SubmitItemUpdate(itemToSubmit.updateHandle, null);

            itemSubmittedResult.Set(itemUpdateCall);
        }

    }

    public static void OnSubmitItem(SubmitItemUpdateResult_t pCallback, bool bIOFailure)
    {
        if ((pCallback.m_eResult != EResult.k_EResultOK) || (bIOFailure))
        {
            Debug.LogErrorFormat("There was an error updating a Steamworks Item (Error {0}:{1}).", pCallback.m_eResult, EResult.k_EResultFailure);
            if (itemCreatedResult != null)
                itemCreatedResult.Dispose();
            if (itemSubmittedResult != null)
                itemSubmittedResult.Dispose();
        }
        else
        {
            // The published ID is copied onto itemToSubmit before caching, so the cached copy
            // carries its Workshop ID.
            itemToSubmit.publishedItemID = pCallback.m_nPublishedFileId.m_PublishedFileId;
            DataCollection.CacheData(itemToSubmit);

            Debug.LogFormat("Submitted Workshop item {0} ({1}).", pCallback.m_nPublishedFileId, pCallback.m_eResult);
            // The panel is told whether the user still has to accept the Workshop legal agreement.
            UIManager.instance.workshopConfirmationPanel.LoadConfirmationPanel(pCallback.m_bUserNeedsToAcceptWorkshopLegalAgreement, itemToSubmit);
        }
    }

    public static List<string> GetDownloadedItemPaths(bool scenarios)
    {
        List<string> filtered = new List<string>();
        List<UInt64> inciteWorkshopIDs = new List<UInt64>();

        // Outside internal builds the list is always empty and the filter event is not raised.
        if (GameManager.IsInternalBuild)
        {
            Debug.Log("FilterWorkshopItems");
            uint numSubscribedItems = SteamUGC.GetNumSubscribedItems();
            PublishedFileId_t[] result = new PublishedFileId_t[numSubscribedItems];
            SteamUGC.GetSubscribedItems(result, numSubscribedItems);
            foreach (PublishedFileId_t id in result)
            {
                // The item ID is appended straight onto the scenario or map directory string, then
                // the file name is joined: directory X and ID 123 give X123 followed by the file
                // name.
                string filePath = Path.Combine(
                    string.Format("{0}{1}", scenarios ? UGS_CloudFile.scenarioDirectory : UGS_CloudFile.mapDirectory, id),
                    scenarios ? UGS_CloudFile.scenarioFilename : UGS_CloudFile.mapFilename);
                // Only subscriptions whose file exists on disk are listed; others are skipped.
                if (File.Exists(filePath))
                {
                    inciteWorkshopIDs.Add(id.m_PublishedFileId);
                    filtered.Add(filePath);
                }

                // Raised inside the loop, once per subscribed item, each time with the IDs found
                // so far.
                UGS_Manager.OnWorkshopItemFilter?.Invoke(inciteWorkshopIDs);
            }
        }

        return filtered;
    }

    public static GameData LoadWorkshopScenario(string folderPath)
    {
        GameData gameData = UGS_CloudFile.LoadFile<GameData>(Path.Combine(folderPath, UGS_CloudFile.scenarioFilename));

        // The stored mapDataPath is joined onto the parent of folderPath, so a scenario in A/123
        // points to a map path under A.
        gameData.mapDataPath = Path.Combine(Path.GetDirectoryName(folderPath), gameData.mapDataPath);

        // The auto-save timer from the loaded data is applied before the data is returned.
        Settings.instance.ApplyAutoSaveTimer(gameData);

        return gameData;
    }
}
