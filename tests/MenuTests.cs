/*
 * Drives the menu, settings, audio and localization through the text shell in World, so each test
 * reads printed output and static game state instead of touching UI objects directly. xUnit builds
 * a new MenuTests instance per test and calls Dispose after it, which puts back the language and
 * scroll sensitivity that the tests change. Active reads the first line of a "show" command's
 * output, and the tests use it to check which views are open after clicks.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;
using Language = LocalizationSystem.Language;

public class MenuTests : IDisposable
{
    /// <summary>
    /// Language and scroll sensitivity are static values that the tests change, so they are set
    /// back to English and 3.5 here and the next test starts from the same values.
    /// </summary>
    public void Dispose()
    {
        LocalizationSystem.ChangeLanguage(Language.English);
        Settings.scrollSensitivity = 3.5f;
    }

    /// <summary>
    /// Only the first line is read, the object's own line, so an "(inactive)" marker further down
    /// (on a child) does not count. For example, "newGameView (inactive)\n..." gives false.
    /// </summary>
    static bool Active(string obj) => !World.Run("show " + obj).Split('\n')[0].Contains("(inactive)");

    [Fact]
    public void MainMenuOpensAndClosesScreensSwitchesLanguageAndQuitsAfterConfirming()
    {
        World.Start();
        Assert.Contains("Version: 1.3.1", World.Run("show versionNumber"));
        // The menu object is switched off and on again, so the clicks that follow run on a menu
        // that has been through a disable/enable cycle.
        World.Run("call MainMenu SetActive false", "call MainMenu SetActive true");
        // The click sound is logged through audioSource. After this the UI is German, which is why
        // the header below is expected to contain "Karte".
        Assert.Contains("[audio] audioSource plays click", World.Run("click languageButton", "click German"));
        World.Run("click newGameTgl");
        Assert.True(Active("newGameView"));
        Assert.Contains("Karte", World.Run("show newGameView/headerText"));
        // Two more clicks on the same toggle come before backButton, so the back button has to
        // close the view whatever state those clicks left it in.
        World.Run("click newGameTgl", "click newGameTgl");
        World.Run("click backButton");
        Assert.False(Active("newGameView"));
        // Opening credits after settings must close settings, so only one of these views is active
        // at a time.
        World.Run("click settingsTgl", "click creditsTgl");
        Assert.False(Active("settingsView"));
        Assert.True(Active("creditsView"));

        // Quitting asks first. The title comes out in German because the language chosen above is
        // still in effect.
        Assert.Contains("Spiel beenden?", World.Run("click quitBtn", "show confirmationPanel/titleText"));
        World.Run("click confirmationPanel/cancelButton");
        Assert.False(Active("confirmationPanel"));
        // Cancel hides the panel and does not set the quit flag. Only the confirm button at the
        // end sets it.
        Assert.False(EngineHost.QuitRequested);
        World.Run("click quitBtn", "click confirmationPanel/confirmButton");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void SettingsSetTheMixerStoreTheValuesAndCancelShowsTheStoredOnes()
    {
        World.Start();
        World.Run("click settingsTgl", "slider gameVolume 0.5", "slider uiVolume 0.25", "slider musicVolume 1",
            "toggle fullscreen off", "choose resolutionDropdown 2", "slider zoomSensitivity 7");
        // Slider values from 0 to 1 come back from GetValue as whole percents: 0.5 gives 50, 0.25
        // gives 25 and 1 gives 100.
        Assert.Equal("GetValue returned 50", World.Run("call AudioLevelManager GetValue gameAudio").Trim());
        Assert.Equal("GetValue returned 25", World.Run("call AudioLevelManager GetValue uiAudio").Trim());
        Assert.Equal("GetValue returned 100", World.Run("call AudioLevelManager GetValue musicAudio").Trim());
        // DialSetting holds what the screen chose: fullscreen off, resolution dropdown index 2,
        // and zoom sensitivity 7 from the slider.
        Assert.Equal((false, 2, 7f), (DialSetting.isFullScreen, DialSetting.resolutionIndex, DialSetting.scrollSensitivity));

        // Turning rich presence back on reports the current menu status again.
        Assert.Contains("[discord] In the main menu", World.Run("toggle richPresence off", "toggle richPresence on"));
        World.Run("toggle pixelFont on");
        // The pixel font is handled as a language value, so turning it on changes
        // current_language.
        Assert.Equal(Language.PixelFont, LocalizationSystem.current_language);

        // Something else changed the mixer: cancel puts the stored levels back, and closes the screen.
        AudioLevelManager.Instance.SetValue(Settings.GAME, 0.9f);
        World.Run("click settingsView/closeButton");
        // The expected 50 is the stored slider value, not the 0.9 written straight to the mixer.
        Assert.Equal(50, AudioLevelManager.Instance.GetValue(Settings.GAME));
        Assert.False(Active("settingsView"));
    }

    [Fact]
    public void SavedLevelsComeBackOnRestartAndTheSoundsPlay()
    {
        World.Start();
        World.Run("click settingsTgl", "slider musicVolume 0.3");
        AudioMixer mixer = AudioLevelManager.Instance.audioMixer;
        // The mixer is set by hand to a value that differs from the stored 0.3, so the reload
        // below has to restore the level from storage.
        mixer.SetFloat(Settings.MUSIC, 20f);
        World.Run("scene Menu");
        Assert.Equal(30, AudioLevelManager.Instance.GetValue(Settings.MUSIC));
        World.Run("click settingsTgl");
        // The reopened screen shows the stored slider value, not the one from the mixer.
        Assert.Contains("musicVolume  Slider 0.3", World.Run("show settingsView/musicVolume"));
        Assert.Contains("plays pop", World.Run("slider uiVolume 0.6"));

        World.Run("scene Game");
        Session.Instance.SetAudio();
        Assert.True(Session.Instance.audioMixer.GetFloat("MusicVol", out float music));
        // The test expects the mixer's MusicVol to be the stored percent minus 80, so the stored
        // 30 reads as -50.
        Assert.Equal(30f - 80f, music, 3);
        foreach (string effect in new[] { "Death", "Spawn", "Coin", "Puppet" })
            Assert.Contains("GameSounds plays", World.Run("call GameSounds Play" + effect + "Sound"));
        GameSounds.Instance.UpdatePopupVolume(500f, new Vector2(1f, 500f));
        // A distance of 500, the upper end of the (1, 500) range, is expected to give a popup
        // volume of 0.2.
        Assert.Equal(0.2f, GameSounds.Instance.audioSource.volume, 3);
    }

    [Fact]
    public void EveryLanguageHasTheKeysTheGameReadsAndEachReaderFollowsTheLanguage()
    {
        World.Start();
        string[] keys = { "paintHelpButtons", "int_value", "year", "Map", "Save", "Scenario", LanguageTable.WorkshopPublishKey, LanguageTable.WorkshopUpdateKey };
        foreach (Language lang in Enum.GetValues(typeof(Language)))
        {
            LocalizationSystem.ChangeLanguage(lang);
            // Each public field of LocalizedKey is read as a static string key. A missing key
            // shows up as text containing "key not found".
            foreach (FieldInfo f in typeof(LocalizedKey).GetFields())
                Assert.DoesNotContain("key not found", LocalizationSystem.Localize((string)f.GetValue(null)));
            foreach (string key in keys)
                Assert.DoesNotContain("key not found", LocalizationSystem.Localize(key));
            // The argument 7 must appear in the formatted text in every language.
            Assert.Contains("7", LocalizationSystem.Localize("paintHelpButtons", 7));
        }

        LocalizationSystem.ChangeLanguage(Language.French);
        Assert.Equal("Carte", LocalizationManager.Instance.GetTranslatedString("Map", "UI Element"));
        Assert.Equal("+3", string.Format(LocalizeText.Instance.GetString("int_value"), "+3"));
        // An unknown key does not throw. It returns a fallback string that includes the language.
        Assert.Equal("localizedFR key not found", LocalizationSystem.Localize("no such key"));
        TextLocalizer header = MainMenu.Instance.newGameView.GetComponent<NewGamePanel>().showcase.workshopSettingsHeaderText;
        header.SetYourKey(LanguageTable.WorkshopUpdateKey, LanguageTable.Workshop, LanguageTable.toggleMenuTable);
        Assert.Equal("Mettre à jour l'élément du Workshop", header.textField.text);
        World.Run("click newGameTgl");
        // The new-game view is already open, so switching language through LanguageTable has to
        // update its visible header to "Mapa".
        LanguageTable.ChangeLanguage(Language.Spanish);
        Assert.Contains("Mapa", World.Run("show newGameView/headerText"));
    }
}
