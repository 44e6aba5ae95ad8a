// Stand-in for the Discord client that shows friends what the player is doing (there is no Discord
// client here): it prints the activity it is given.
public static class DiscordClient
{
    /// <summary>Shows details and state; startTimestamp (seconds, -1 for none) is when the activity began.</summary>
    public static void UpdateActivity(string details, string state, long startTimestamp)
    {
        System.Console.WriteLine("[discord] " + details + (string.IsNullOrEmpty(state) ? "" : " | " + state)
                                 + (startTimestamp < 0 ? "" : " (since " + startTimestamp + ")"));
    }
}
