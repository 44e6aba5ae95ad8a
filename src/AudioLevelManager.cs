/*
 * Maps the three AudioMixer parameters named by the keys between a 0–100 level and the mixer's -80
 * to 20 range. Start re-applies each parameter whose key exists in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioLevelManager : MySingleton<AudioLevelManager>
{
    [SerializeField]
    public AudioMixer audioMixer;

    public static readonly string gameAudioKey = "gameAudio";
    public static readonly string uiAudioKey = "uiAudio";
    public static readonly string musicAudioKey = "musicAudio";

    public void Start()
    {
        if(PlayerPrefs.HasKey(gameAudioKey))
        {
            SetValue(gameAudioKey, PlayerPrefs.GetFloat(gameAudioKey));
        }
        if(PlayerPrefs.HasKey(uiAudioKey))
        {
            SetValue(uiAudioKey, PlayerPrefs.GetFloat(uiAudioKey));
        }
        if(PlayerPrefs.HasKey(musicAudioKey))
        {
            SetValue(musicAudioKey, PlayerPrefs.GetFloat(musicAudioKey));
        }
    }

    /// <summary>
    /// Reads the mixer value and scales it linearly: -30 is halfway through the range, so it
    /// returns 50.
    /// </summary>
    public int GetValue(string key)
    {
        float f;
        audioMixer.GetFloat(key, out f);

        return Mathf.RoundToInt(Mathf.InverseLerp(-80, 20, f) * 100);
    }
    /// <summary>
    /// value is a 0–1 fraction that Lerp clamps; 0.5 sets -30.
    /// </summary>
    public void SetValue(string key, float value)
    {
        audioMixer.SetFloat(key, Mathf.Lerp(-80, 20, value));
    }
}
