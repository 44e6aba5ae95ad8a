/*
 * The music player of the scene.
 */
using UnityEngine;

public class MusicManager : MySingleton<MusicManager>
{
    /// <summary>
    /// The music volume as a level from 0 to 100.
    /// </summary>
    public float volume => DialSetting.musicVolume * 100f;
}
