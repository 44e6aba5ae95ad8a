// Stand-in for Steamworks.NET's SteamUGC (the Workshop) and the Workshop server behind it.
// The server is a local folder: $STEAM_WORKSHOP_DIR if set, else
// <Application.persistentDataPath>/SteamWorkshopHost/. It serves this one game only, so app ids
// are not checked. Each item is a subfolder named after its id holding item.json:
//   { "owner": 1, "fileType": "k_EWorkshopFileTypeCommunity", "title": "...", "subscribed": false,
//     "timeCreated": <unix s>, "timeUpdated": <unix s> }
// owner is the creator's account id (the local user is 1). Subscribed items are exactly those with
// "subscribed": true; items the game creates start unsubscribed, so a subscription is a folder
// dropped there by hand (or a flag set by hand). Submitting an update stores what was set on its
// handle (title, description, tags, content folder and preview file paths) and stamps timeUpdated.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUGC
    {
        // Results per query page, as the Workshop pages them.
        const int PageSize = 50;

        sealed class Query
        {
            public uint account;
            public uint page;
            public bool onlyIds;
            public List<SteamUGCDetails_t> results;
        }

        static ulong nextHandle = 1;
        // What an update handle carries; null fields are left as they are.
        sealed class Update
        {
            public PublishedFileId_t id;
            public string title, description, content, preview;
            public List<string> tags;
        }

        static readonly Dictionary<ulong, Update> updates = new Dictionary<ulong, Update>();
        static readonly Dictionary<ulong, Query> queries = new Dictionary<ulong, Query>();

        public static SteamAPICall_t CreateItem(AppId_t nConsumerAppId, EWorkshopFileType eFileType)
        {
            CreateItemResult_t result = new CreateItemResult_t { m_eResult = EResult.k_EResultFailure };
            try
            {
                string root = WorkshopHost.Root();
                Directory.CreateDirectory(root);
                ulong id = WorkshopHost.ItemIds().DefaultIfEmpty(0UL).Max() + 1;
                long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                WorkshopHost.Write(id, new WorkshopHost.Item
                {
                    Owner = SteamUser.LocalAccount, FileType = eFileType, TimeCreated = now, TimeUpdated = now
                });
                result.m_eResult = EResult.k_EResultOK;
                result.m_nPublishedFileId = new PublishedFileId_t(id);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
            }
            return SteamAPI.Answer(result);
        }

        public static UGCUpdateHandle_t StartItemUpdate(AppId_t nConsumerAppId, PublishedFileId_t nPublishedFileID)
        {
            ulong handle = nextHandle++;
            updates[handle] = new Update { id = nPublishedFileID };
            return new UGCUpdateHandle_t(handle);
        }

        public static bool SetItemTitle(UGCUpdateHandle_t handle, string pchTitle) => Set(handle, pchTitle, u => u.title = pchTitle);
        public static bool SetItemDescription(UGCUpdateHandle_t handle, string pchDescription) => Set(handle, pchDescription, u => u.description = pchDescription);
        public static bool SetItemTags(UGCUpdateHandle_t updateHandle, IList<string> pTags) => Set(updateHandle, pTags, u => u.tags = pTags.ToList());
        public static bool SetItemContent(UGCUpdateHandle_t handle, string pszContentFolder) => Set(handle, pszContentFolder, u => u.content = pszContentFolder);
        public static bool SetItemPreview(UGCUpdateHandle_t handle, string pszPreviewFile) => Set(handle, pszPreviewFile, u => u.preview = pszPreviewFile);

        // False (nothing set) for an unknown handle or a missing value.
        static bool Set(UGCUpdateHandle_t handle, object value, Action<Update> set)
        {
            if (value == null || !updates.TryGetValue(handle.m_UGCUpdateHandle, out Update u))
                return false;
            set(u);
            return true;
        }

        /// <summary>Fails for an unknown handle, a missing item or one the local user did not create.</summary>
        public static SteamAPICall_t SubmitItemUpdate(UGCUpdateHandle_t handle, string pchChangeNote)
        {
            SubmitItemUpdateResult_t result = new SubmitItemUpdateResult_t { m_eResult = EResult.k_EResultFailure };
            if (updates.Remove(handle.m_UGCUpdateHandle, out Update u))
            {
                PublishedFileId_t id = u.id;
                result.m_nPublishedFileId = id;
                try
                {
                    WorkshopHost.Item item = WorkshopHost.Read(id.m_PublishedFileId);
                    if (item != null && item.Owner == SteamUser.LocalAccount)
                    {
                        item.Title = u.title ?? item.Title;
                        item.Description = u.description ?? item.Description;
                        item.Tags = u.tags ?? item.Tags;
                        item.ContentFolder = u.content ?? item.ContentFolder;
                        item.PreviewFile = u.preview ?? item.PreviewFile;
                        item.TimeUpdated = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                        WorkshopHost.Write(id.m_PublishedFileId, item);
                        result.m_eResult = EResult.k_EResultOK;
                    }
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is JsonException)
                {
                }
            }
            // The local user counts as having accepted the Workshop agreement.
            result.m_bUserNeedsToAcceptWorkshopLegalAgreement = false;
            return SteamAPI.Answer(result);
        }

        /// <summary>A query over the items the account published, newest first, page unPage (from 1).</summary>
        public static UGCQueryHandle_t CreateQueryUserUGCRequest(AccountID_t unAccountID, EUserUGCList eListType, EUGCMatchingUGCType eMatchingUGCType, EUserUGCListSortOrder eSortOrder, AppId_t nCreatorAppID, AppId_t nConsumerAppID, uint unPage)
        {
            ulong handle = nextHandle++;
            queries[handle] = new Query { account = unAccountID.m_AccountID, page = unPage };
            return new UGCQueryHandle_t(handle);
        }

        public static bool SetReturnOnlyIDs(UGCQueryHandle_t handle, bool bReturnOnlyIDs)
        {
            if (!queries.TryGetValue(handle.m_UGCQueryHandle, out Query q))
                return false;
            q.onlyIds = bReturnOnlyIDs;
            return true;
        }

        // The details the host returns carry no key-value tags, long descriptions, metadata, previews or
        // children, and it keeps no cache and one language. Search text, trend days and tag
        // matching act on all-items queries only, never on a user's list. So these settings
        // change nothing here.
        public static bool SetSearchText(UGCQueryHandle_t handle, string pSearchText) => queries.ContainsKey(handle.m_UGCQueryHandle);
        public static bool SetReturnKeyValueTags(UGCQueryHandle_t handle, bool bReturnKeyValueTags) => queries.ContainsKey(handle.m_UGCQueryHandle);
        public static bool SetReturnLongDescription(UGCQueryHandle_t handle, bool bReturnLongDescription) => queries.ContainsKey(handle.m_UGCQueryHandle);
        public static bool SetReturnMetadata(UGCQueryHandle_t handle, bool bReturnMetadata) => queries.ContainsKey(handle.m_UGCQueryHandle);
        public static bool SetReturnAdditionalPreviews(UGCQueryHandle_t handle, bool bReturnAdditionalPreviews) => queries.ContainsKey(handle.m_UGCQueryHandle);
        public static bool SetReturnChildren(UGCQueryHandle_t handle, bool bReturnChildren) => queries.ContainsKey(handle.m_UGCQueryHandle);
        public static bool SetAllowCachedResponse(UGCQueryHandle_t handle, uint unMaxAgeSeconds) => queries.ContainsKey(handle.m_UGCQueryHandle);
        public static bool SetLanguage(UGCQueryHandle_t handle, string pchLanguage) => queries.ContainsKey(handle.m_UGCQueryHandle);
        public static bool SetRankedByTrendDays(UGCQueryHandle_t handle, uint unDays) => queries.ContainsKey(handle.m_UGCQueryHandle);
        public static bool SetMatchAnyTag(UGCQueryHandle_t handle, bool bMatchAnyTag) => queries.ContainsKey(handle.m_UGCQueryHandle);

        public static SteamAPICall_t SendQueryUGCRequest(UGCQueryHandle_t handle)
        {
            SteamUGCQueryCompleted_t result = new SteamUGCQueryCompleted_t { m_handle = handle, m_eResult = EResult.k_EResultFailure, m_rgchNextCursor = "" };
            if (queries.TryGetValue(handle.m_UGCQueryHandle, out Query q))
            {
                try
                {
                    List<SteamUGCDetails_t> matches = new List<SteamUGCDetails_t>();
                    foreach (var (id, item) in WorkshopHost.ItemIds().Select(id => (id, item: WorkshopHost.Read(id)))
                        .Where(p => p.item != null && p.item.Owner == q.account)
                        .OrderByDescending(p => p.item.TimeCreated).ThenByDescending(p => p.id))
                    {
                        matches.Add(new SteamUGCDetails_t { m_nPublishedFileId = new PublishedFileId_t(id), m_rgchTitle = q.onlyIds ? "" : item.Title ?? "", m_rgchTags = q.onlyIds ? "" : string.Join(",", item.Tags) });
                    }
                    int skip = (int)Math.Max(q.page, 1u) - 1;
                    q.results = matches.Skip(skip * PageSize).Take(PageSize).ToList();
                    result.m_eResult = EResult.k_EResultOK;
                    result.m_unNumResultsReturned = (uint)q.results.Count;
                    result.m_unTotalMatchingResults = (uint)matches.Count;
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
                {
                }
            }
            return SteamAPI.Answer(result);
        }

        public static bool GetQueryUGCResult(UGCQueryHandle_t handle, uint index, out SteamUGCDetails_t pDetails)
        {
            pDetails = default(SteamUGCDetails_t);
            if (!queries.TryGetValue(handle.m_UGCQueryHandle, out Query q) || q.results == null || index >= q.results.Count)
                return false;
            pDetails = q.results[(int)index];
            return true;
        }

        public static uint GetNumSubscribedItems() => (uint)SubscribedIds().Count;

        /// <summary>Fills the array with subscribed item ids (lowest first); returns how many.</summary>
        public static uint GetSubscribedItems(PublishedFileId_t[] pvecPublishedFileID, uint cMaxEntries)
        {
            List<ulong> ids = SubscribedIds();
            int count = (int)Math.Min((uint)ids.Count, Math.Min(cMaxEntries, (uint)pvecPublishedFileID.Length));
            for (int i = 0; i < count; i++)
                pvecPublishedFileID[i] = new PublishedFileId_t(ids[i]);
            return (uint)count;
        }

        static List<ulong> SubscribedIds()
        {
            try
            {
                return WorkshopHost.ItemIds().Where(id => WorkshopHost.Read(id)?.Subscribed == true).OrderBy(id => id).ToList();
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                return new List<ulong>();
            }
        }
    }

    /// <summary>The Workshop server's storage: one folder per item.</summary>
    static class WorkshopHost
    {
        internal sealed class Item
        {
            public uint Owner { get; set; }
            public EWorkshopFileType FileType { get; set; }
            public string Title { get; set; } = "";
            public string Description { get; set; } = "";
            public List<string> Tags { get; set; } = new List<string>();
            public string ContentFolder { get; set; }
            public string PreviewFile { get; set; }
            public bool Subscribed { get; set; }
            public long TimeCreated { get; set; }
            public long TimeUpdated { get; set; }
        }

        const string ItemFile = "item.json";

        static readonly JsonSerializerOptions json = new JsonSerializerOptions
        {
            WriteIndented = true,
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            PropertyNameCaseInsensitive = true,
            Converters = { new JsonStringEnumConverter() }
        };

        internal static string Root()
        {
            string dir = System.Environment.GetEnvironmentVariable("STEAM_WORKSHOP_DIR");
            return string.IsNullOrEmpty(dir) ? Path.Combine(Application.persistentDataPath, "SteamWorkshopHost") : dir;
        }

        /// <summary>Whether the server can be reached: its folder exists or can be made.</summary>
        internal static bool Available()
        {
            try
            {
                Directory.CreateDirectory(Root());
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                return false;
            }
        }

        /// <summary>Ids of the item folders that hold an item file.</summary>
        internal static IEnumerable<ulong> ItemIds()
        {
            string root = Root();
            if (!Directory.Exists(root))
                return Enumerable.Empty<ulong>();
            List<ulong> ids = new List<ulong>();
            foreach (string dir in Directory.GetDirectories(root))
            {
                if (ulong.TryParse(Path.GetFileName(dir), out ulong id) && File.Exists(Path.Combine(dir, ItemFile)))
                    ids.Add(id);
            }
            return ids;
        }

        /// <summary>The item, or null when it does not exist or its file cannot be read.</summary>
        internal static Item Read(ulong id)
        {
            string file = Path.Combine(Root(), id.ToString(), ItemFile);
            if (!File.Exists(file))
                return null;
            try
            {
                return JsonSerializer.Deserialize<Item>(File.ReadAllText(file), json);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        internal static void Write(ulong id, Item item)
        {
            string dir = Path.Combine(Root(), id.ToString());
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, ItemFile), JsonSerializer.Serialize(item, json));
        }
    }
}
