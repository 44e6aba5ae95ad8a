/*
 * Hub for the player's stored data: announces loaded saves, maps, scenarios and the Workshop
 * items found, and holds the rich presence switch.
 */
using System;
using System.Collections.Generic;
using DiscordInteraction;

namespace UGS
{
    public static class UGS_Manager
    {
        public static Action<List<DataCollection>> OnSavesLoaded;
        public static Action<List<DataCollection>> OnMapsLoaded;
        public static Action<List<DataCollection>> OnScenariosLoaded;
        public static Action<List<UInt64>> OnWorkshopItemFilter;

        public static void ToggleRichPresence(bool isOn)
        {
            Settings.richPresence = isOn;
            if (isOn)
                RichPresence.SetPresenceToWelcome();
        }
    }
}
