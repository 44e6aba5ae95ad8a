using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Process-wide settings kept in static fields, so they survive scene loads until the application
/// exits.
/// </summary>
public class Settings
{
	public static readonly Settings instance = new Settings();

	// Mixer parameters of the volumes, also their PlayerPrefs keys.
	public static readonly string GAME = AudioLevelManager.gameAudioKey, UI = AudioLevelManager.uiAudioKey, MUSIC = AudioLevelManager.musicAudioKey;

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

	public static bool spawnCitiesAsCores = false;

	/// <summary>
	/// Game time at which the auto save timer last started.
	/// </summary>
	public static float autoSaveTimerStart = 0f;

	/// <summary>
	/// Applies the stored volumes (DialSetting) to the mixer again.
	/// </summary>
	public void SetSystemSettings()
	{
		AudioManager.instance.SetMixerVolume(GAME, DialSetting.gameVolume);
		AudioManager.instance.SetMixerVolume(UI, DialSetting.uiVolume);
		AudioManager.instance.SetMixerVolume(MUSIC, DialSetting.musicVolume);
	}

	/// <summary>
	/// The auto save timer starts again from the loaded game's time.
	/// </summary>
	public void ApplyAutoSaveTimer(GameData gameData)
	{
		autoSaveTimerStart = gameData.currentGameTime;
	}
}
