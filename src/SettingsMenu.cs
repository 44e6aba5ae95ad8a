/*
 * Binds the settings controls. Start hooks each volume slider to its mixer group through
 * AudioManager, fullscreen and resolution to DialSetting, the pixel-font toggle to the language
 * and rich presence to UGS_Manager. Then OnCancel loads the stored values into the controls.
 * Volume changes reach the mixer at once, while the fullscreen and resolution handlers only write
 * DialSetting.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UGS;
using Language = LocalizationSystem.Language;

public class SettingsMenu : MonoBehaviour
{
    [SerializeField] public RectTransform scrollView, scrollBar;

    [Space, SerializeField] public Slider zoomSensitivity;

    [Space, SerializeField] public TMP_Dropdown resolutionDropdown;
    [SerializeField] public Toggle fullscreen;
    [SerializeField] public Toggle pixelFont;

    [Space, SerializeField] public Slider gameVolume;
    [SerializeField] public Slider uiVolume;
    [SerializeField] public Slider musicVolume;

    [Space, SerializeField] public Toggle richPresence;

    [Space, SerializeField] public Button closeButton;

    public List<Resolution> resolutions;

    public void Start()
    {
        gameVolume.onValueChanged.AddListener(SetGameVolume);
        uiVolume.onValueChanged.AddListener(SetUIVolume);
        musicVolume.onValueChanged.AddListener(SetMusicVolume);

        fullscreen.onValueChanged.AddListener(SetFullScreen);
        resolutionDropdown.onValueChanged.AddListener(SetResolution);

        // On selects the PixelFont language and off selects English.
        pixelFont.onValueChanged.AddListener(value => LanguageTable.ChangeLanguage(value ? Language.PixelFont : Language.English));

        richPresence.onValueChanged.AddListener(value => UGS_Manager.ToggleRichPresence(value));

        // The controls start from the stored settings.
        OnCancel();
    }

    /// <summary>
    /// Stores the value on DialSetting, the same field OnCancel reads into zoomSensitivity.
    /// </summary>
    public void SetScrollSensitivity(float value)
    {
        DialSetting.scrollSensitivity = value;
    }

    public void SetMusicVolume(float value)
    {
        // Settings.MUSIC names the mixer group; the slider's value is passed on unchanged.
        AudioManager.instance.SetMixerVolume(Settings.MUSIC, value);
    }

    public void SetUIVolume(float value)
    {
        AudioManager.instance.SetMixerVolume(Settings.UI, value);
    }

    public void SetGameVolume(float value)
    {
        AudioManager.instance.SetMixerVolume(Settings.GAME, value);
    }

    public void OnCancel()
    {
        // System settings are applied first, then each control is set from DialSetting. Where a
        // value changes, its listener from Start runs, so the volume sliders also push their
        // values to the mixer.
        Settings.instance.SetSystemSettings();
        // The stored index is used directly as a dropdown option index.
        resolutionDropdown.value = DialSetting.resolutionIndex;
        fullscreen.isOn = DialSetting.isFullScreen;
        gameVolume.value = DialSetting.gameVolume;
        uiVolume.value = DialSetting.uiVolume;
        musicVolume.value = DialSetting.musicVolume;
        zoomSensitivity.value = DialSetting.scrollSensitivity;
    }

    public void SetFullScreen(bool isOn)
    {
        DialSetting.isFullScreen = isOn;
    }

    public void SetResolution(int resolutionIndex)
    {
        DialSetting.resolutionIndex = resolutionIndex;
    }
}
