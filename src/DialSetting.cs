/*
 * The stored system settings, kept in PlayerPrefs so they outlive the run. Volumes are fractions
 * from 0 to 1 under the mixer parameter names; the zoom sensitivity is Settings.scrollSensitivity.
 */
using UnityEngine;

public static class DialSetting
{
    public const float DEFAULT_VOLUME = 0.8f;

    public static float gameVolume
    {
        get => PlayerPrefs.GetFloat(Settings.GAME, DEFAULT_VOLUME);
        set => PlayerPrefs.SetFloat(Settings.GAME, value);
    }

    public static float uiVolume
    {
        get => PlayerPrefs.GetFloat(Settings.UI, DEFAULT_VOLUME);
        set => PlayerPrefs.SetFloat(Settings.UI, value);
    }

    public static float musicVolume
    {
        get => PlayerPrefs.GetFloat(Settings.MUSIC, DEFAULT_VOLUME);
        set => PlayerPrefs.SetFloat(Settings.MUSIC, value);
    }

    public static bool isFullScreen
    {
        get => PlayerPrefs.GetInt("isFullScreen", 1) == 1;
        set => PlayerPrefs.SetInt("isFullScreen", value ? 1 : 0);
    }

    public static int resolutionIndex
    {
        get => PlayerPrefs.GetInt("resolutionIndex", 0);
        set => PlayerPrefs.SetInt("resolutionIndex", value);
    }

    public static float scrollSensitivity
    {
        get => Settings.scrollSensitivity;
        set => Settings.scrollSensitivity = value;
    }
}
