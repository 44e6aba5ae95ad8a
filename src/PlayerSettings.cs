/*
 * The player's settings for the game scene: the display and popup options (the same PlayerPrefs
 * keys BottomCanvas saves), the player record, the game type, the simulation's time scale, the
 * hover flags the UI writes, and the city under the pointer.
 */
using UnityEngine;

public static class PlayerSettings
{
    // Hover flags written by BottomCanvas and CityPopup.
    public static bool isMouseOverUI;
    public static bool isDisplayOptionsHovered;
    public static bool isPopupOptionsHovered;

    /// <summary>
    /// The city whose label is under the pointer (CityLogic sets and clears it).
    /// </summary>
    public static City selectedCity;

    /// <summary>
    /// Scale of the city labels.
    /// </summary>
    public static float ct_scale = 1f;

    /// <summary>
    /// Ticks per step of the simulation clock, set by the bottom bar's speed buttons.
    /// </summary>
    public static int timeScale = 1;

    static string gameType;
    static Player player;

    // Display options, read from the keys BottomCanvas.SaveSettings writes.
    public static bool do_cityNames { get { return IsOn("cityNames", "do_cityNames"); } }
    public static bool do_icons { get { return IsOn("spriteIcons", "do_icons"); } }
    /// <summary>
    /// Gold row mode of the city labels: 0 hidden, 1 formatted gold (the "cityGold" option).
    /// </summary>
    public static int do_cityPopulation { get { return IsOn("cityGold", "do_gold") ? 1 : 0; } }
    /// <summary>
    /// 1 when the labels show the owner nation's name (the "names" option), else 0 for population.
    /// </summary>
    public static int showCityInfo { get { return IsOn("names", "do_names") ? 1 : 0; } }
    public static bool showCityInfoName { get { return IsOn("names", "do_names"); } }

    /// <summary>
    /// The camera's orthographic size, the value CameraMovement clamps as zoom.
    /// </summary>
    public static float zoom { get { return Camera.main.orthographicSize; } }

    static bool IsOn(string key, string defaultKey)
    {
        return PlayerPrefs.GetInt(key, Constants.DEFAULT_TOGGLE_VALUES[defaultKey]) == 1;
    }

    public static bool isShowingCityName()
    {
        return do_cityNames;
    }

    public static Nation GetSelectedNation()
    {
        return Session.Instance.selectedNation;
    }

    /// <summary>
    /// True while no nation is held, between one selection and the next.
    /// </summary>
    public static bool IsBetweenHands()
    {
        return GetSelectedNation() == null;
    }

    /// <summary>
    /// Clears selectedCity only when it is still this city, so entering the next label first
    /// keeps the new one.
    /// </summary>
    public static void unSelectCity(City city)
    {
        if (selectedCity == city)
            selectedCity = null;
    }

    public static Player GetPlayer()
    {
        if (player == null)
            player = Player.Load();
        return player;
    }

    public static void SetGameType(string type)
    {
        gameType = type;
    }

    public static string GetGameType()
    {
        return gameType;
    }

    public static void SetTimeScale(int scale)
    {
        timeScale = scale;
    }
}
