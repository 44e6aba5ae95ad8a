/*
 * Sets the mixer's volumes from the settings menu: the mixer goes through AudioLevelManager and the
 * value is stored in DialSetting.
 */
public class AudioManager
{
    public static readonly AudioManager instance = new AudioManager();

    /// <summary>
    /// value is a fraction from 0 to 1 of the mixer parameter named by key (Settings.GAME, UI, MUSIC).
    /// </summary>
    public void SetMixerVolume(string key, float value)
    {
        if (key == Settings.GAME)
            DialSetting.gameVolume = value;
        else if (key == Settings.UI)
            DialSetting.uiVolume = value;
        else if (key == Settings.MUSIC)
            DialSetting.musicVolume = value;

        if (AudioLevelManager.Instance != null)
            AudioLevelManager.Instance.SetValue(key, value);
    }
}
