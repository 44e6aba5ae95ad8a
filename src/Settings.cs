using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Process-wide settings kept in static fields, so they survive scene loads until the application
/// exits.
/// </summary>
public static class Settings
{
	public enum InitState
	{
		PlayEmptyMap,
		PlaySave,
		PlayScenario,
		EditScenario
	}
	public static bool fullVersion = false;
	public static InitState initState = InitState.PlayEmptyMap;
	public static DataCollection dataToLoadInGame = null;
	public static int randomNationsToSpawn = 50, randomCitiesToSpawn = 5;
	/// <summary>
	/// Timestamp in seconds used as the zero point of the game's day count.
	/// </summary>
	public static float dayZeroTime = 1396905600;

	public static bool gameOpened = false, workshopRulesAccepted = false;

	public static List<Texture2D> customMaps = new List<Texture2D>();

	//SettingsUI

	public static bool displaySpritePopups = true, autoHideBottomRow;
    public static bool diploView;
    public static bool displayCrossings;

	/// <summary>
	/// Only displayCityNames has an explicit initialiser here; the other flags in this declaration
	/// start at their default of false.
	/// </summary>
	public static bool displayTerrain, displayIcons, displayGold, displayNationNames, displayCityNames = false;

	//SpritePopupSettingsUI

	public static bool popupWars = true, popupDefeats = true, popupRevolts = true, popupAlliances = true, popupPuppets = true, popupCities = true, popupDonations = true;

	//CanvasController

	public static float scrollSensitivity = 3.5f;

	//DiscordManager
	public static bool richPresence = true;
}
