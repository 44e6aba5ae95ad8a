using UnityEngine;

/// <summary>
/// Holds the game's effect clips.
/// </summary>
public class AudioClipHandler : MySingleton<AudioClipHandler>
{
    [SerializeField] public AudioClip[] armyHitClips;

    /// <summary>
    /// One of the army hit clips, picked at random.
    /// </summary>
    public AudioClip GetArmyHitClip()
    {
        return armyHitClips[Random.Range(0, armyHitClips.Length)];
    }
}
