/*
 * Asks the store whether the player owns the full version. The answer arrives on the next frame,
 * like a store callback: it sets Settings.fullVersion, tells ActionService and raises
 * OnPurchaseStatusKnown once for the listeners waiting on it.
 */
using System;
using Steamworks;
using UnityEngine;

public class SteamStorefrontListener : MonoBehaviour
{
    /// <summary>
    /// The store's id of the full version product.
    /// </summary>
    public static AppId_t fullVersionAppId;

    public static bool hasFullVersion = false;
    public static event Action OnPurchaseStatusKnown;

    public static void LoadBaseProductInfo()
    {
        new GameObject("SteamStorefrontListener").AddComponent<SteamStorefrontListener>();
    }

    public void Start()
    {
        hasFullVersion = SteamManager.Initialized && SteamApps.BIsDlcInstalled(fullVersionAppId);
        Settings.fullVersion = hasFullVersion;
        ActionService.FullVersionStateChange(hasFullVersion);

        Action known = OnPurchaseStatusKnown;
        OnPurchaseStatusKnown = null;
        known?.Invoke();

        Destroy(gameObject);
    }
}
