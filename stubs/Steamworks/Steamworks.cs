// Stand-in for the Steamworks.NET bindings and the Steam client (neither is available here).
// There is no client: calls that would go to Steam are answered by the local host (see
// SteamUGC.cs). Asynchronous answers wait until SteamAPI.RunCallbacks, which the frame host
// calls once a frame, hands them to the CallResult set on them.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public struct SteamAPICall_t
    {
        public ulong m_SteamAPICall;
        public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
        public override string ToString() => m_SteamAPICall.ToString();
    }

    public struct PublishedFileId_t
    {
        public ulong m_PublishedFileId;
        public PublishedFileId_t(ulong value) { m_PublishedFileId = value; }
        public override string ToString() => m_PublishedFileId.ToString();
    }

    public struct UGCUpdateHandle_t
    {
        public ulong m_UGCUpdateHandle;
        public UGCUpdateHandle_t(ulong value) { m_UGCUpdateHandle = value; }
        public override string ToString() => m_UGCUpdateHandle.ToString();
    }

    public struct UGCQueryHandle_t
    {
        public ulong m_UGCQueryHandle;
        public UGCQueryHandle_t(ulong value) { m_UGCQueryHandle = value; }
        public override string ToString() => m_UGCQueryHandle.ToString();
    }

    public struct AppId_t
    {
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
        public override string ToString() => m_AppId.ToString();
    }

    public struct AccountID_t
    {
        public uint m_AccountID;
        public AccountID_t(uint value) { m_AccountID = value; }
        public override string ToString() => m_AccountID.ToString();
    }

    public struct CSteamID
    {
        public ulong m_SteamID;
        public CSteamID(ulong value) { m_SteamID = value; }
        // The account id is the low 32 bits of a Steam id.
        public AccountID_t GetAccountID() => new AccountID_t((uint)(m_SteamID & 0xFFFFFFFFUL));
        public override string ToString() => m_SteamID.ToString();
    }

    public enum EResult { k_EResultOK = 1, k_EResultFailure = 2 }

    public enum EWorkshopFileType { k_EWorkshopFileTypeCommunity, k_EWorkshopFileTypeCommunityGuideVideo }

    public enum EUserUGCList { k_EUserUGCList_Published }

    public enum EUGCMatchingUGCType { k_EUGCMatchingUGCType_Items }

    public enum EUserUGCListSortOrder { k_EUserUGCListSortOrder_CreationOrderDesc }

    public enum EActivateGameOverlayToWebPageMode { k_EActivateGameOverlayToWebPageMode_Modal }

    public struct CreateItemResult_t
    {
        public EResult m_eResult;
        public PublishedFileId_t m_nPublishedFileId;
    }

    public struct SubmitItemUpdateResult_t
    {
        public EResult m_eResult;
        public bool m_bUserNeedsToAcceptWorkshopLegalAgreement;
        public PublishedFileId_t m_nPublishedFileId;
    }

    public struct SteamUGCQueryCompleted_t
    {
        public UGCQueryHandle_t m_handle;
        public EResult m_eResult;
        public uint m_unNumResultsReturned;
        public uint m_unTotalMatchingResults;
        public string m_rgchNextCursor;
    }

    public struct SteamUGCDetails_t
    {
        public PublishedFileId_t m_nPublishedFileId;
        public string m_rgchTitle;
        // The item's tags, comma separated.
        public string m_rgchTags;
    }

    interface IPendingCall
    {
        SteamAPICall_t Call { get; }
        void Deliver(object result);
    }

    /// <summary>Receives the answer of one asynchronous call.</summary>
    public sealed class CallResult<T> : IPendingCall where T : struct
    {
        readonly Action<T, bool> func;
        SteamAPICall_t call;

        CallResult(Action<T, bool> func) { this.func = func; }

        public static CallResult<T> Create(Action<T, bool> func) => new CallResult<T>(func);

        public SteamAPICall_t Call => call;

        /// <summary>Waits for the answer of this call (dropping any call set before).</summary>
        public void Set(SteamAPICall_t hAPICall)
        {
            SteamAPI.StopWaiting(this);
            call = hAPICall;
            SteamAPI.Wait(this);
        }

        /// <summary>Stops waiting; the handler is not called any more.</summary>
        public void Dispose()
        {
            SteamAPI.StopWaiting(this);
        }

        void IPendingCall.Deliver(object result)
        {
            // An answer of another kind than T arrives as an IO failure.
            if (result is T answer)
                func?.Invoke(answer, false);
            else
                func?.Invoke(default(T), true);
        }
    }

    public static class SteamAPI
    {
        static ulong nextCall = 1;
        static readonly Dictionary<ulong, object> answers = new Dictionary<ulong, object>();
        static readonly List<IPendingCall> waiting = new List<IPendingCall>();

        /// <summary>Hands the answers that have arrived to the CallResults waiting for them.</summary>
        public static void RunCallbacks()
        {
            foreach (IPendingCall pending in waiting.ToArray())
            {
                if (!waiting.Contains(pending))
                    continue;
                if (answers.Remove(pending.Call.m_SteamAPICall, out object result))
                {
                    waiting.Remove(pending);
                    pending.Deliver(result);
                }
            }
        }

        // The host has answered a call; the answer is delivered by the next RunCallbacks.
        internal static SteamAPICall_t Answer(object result)
        {
            SteamAPICall_t call = new SteamAPICall_t(nextCall++);
            answers[call.m_SteamAPICall] = result;
            return call;
        }

        internal static void Wait(IPendingCall pending) => waiting.Add(pending);

        internal static void StopWaiting(IPendingCall pending) => waiting.Remove(pending);
    }

    public static class SteamUser
    {
        // The one local user, as an individual account in the public universe.
        internal const uint LocalAccount = 1;

        public static CSteamID GetSteamID() => new CSteamID(0x0110000100000000UL | LocalAccount);
    }

    public static class SteamUtils
    {
        // The id the host runs this game under.
        internal const uint HostAppId = 480;

        public static AppId_t GetAppID() => new AppId_t(HostAppId);
    }

    public static class SteamApps
    {
        /// <summary>The store stand-in: the local user owns no DLC, the full version included.</summary>
        public static bool BIsDlcInstalled(AppId_t appID) => false;
    }

    public static class SteamFriends
    {
        /// <summary>There is no overlay: prints the page it would open.</summary>
        public static void ActivateGameOverlayToWebPage(string pchURL, EActivateGameOverlayToWebPageMode eMode)
        {
            Console.WriteLine("[Steam overlay] " + pchURL);
        }
    }
}
