/*
 * What the player's friends see them doing. Presence is only announced while the rich presence
 * setting is on.
 */
namespace DiscordInteraction
{
    public static class RichPresence
    {
        public static void SetPresenceToWelcome()
        {
            if (!Settings.richPresence)
                return;

            ActionService.SteamRichPresence("#Status_Menu");
            ActionService.DiscordRichPresence("In the main menu", "");
        }
    }
}
