/*
 * What the player's friends see them doing. Presence is only announced while the rich presence
 * setting is on.
 */
namespace DiscordInteraction
{
    public static class RichPresence
    {
        static RichPresence()
        {
            // The Discord client shows what the game announces.
            ActionService.discordRichPresence += DiscordClient.UpdateActivity;
        }

        public static void SetPresenceToWelcome()
        {
            if (!Settings.richPresence)
                return;

            ActionService.SteamRichPresence("#Status_Menu");
            ActionService.DiscordRichPresence("In the main menu", "");
        }
    }
}
