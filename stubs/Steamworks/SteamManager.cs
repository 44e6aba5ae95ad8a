// Stand-in for the SteamManager script that Steamworks.NET projects carry (it starts the Steam API).
// There is no Steam client; the API counts as started when the local Workshop host can be reached.
public static class SteamManager
{
    public static bool Initialized => Steamworks.WorkshopHost.Available();
}
