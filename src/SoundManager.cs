/*
 * Plays the interface sounds on the scene's AudioSource.
 */
using UnityEngine;

public class SoundManager : MySingleton<SoundManager>
{
    public static SoundManager instance => Instance;

    [SerializeField] public AudioSource audioSource;
    [SerializeField] public AudioClip click;
    [SerializeField] public AudioClip clickBig;
    [SerializeField] public AudioClip pop;
    [SerializeField] public AudioClip close;

    /// <summary>
    /// The game sound volume as a level from 0 to 100.
    /// </summary>
    public float volume => DialSetting.gameVolume * 100f;

    public void PlayClick()
    {
        audioSource.PlayOneShot(click);
    }

    public void PlayClickBig()
    {
        audioSource.PlayOneShot(clickBig);
    }

    public void UI_Pop()
    {
        audioSource.PlayOneShot(pop);
    }

    public void UI_Close()
    {
        audioSource.PlayOneShot(close);
    }
}
