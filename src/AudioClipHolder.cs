/*
 * Audio sources of interface sounds that other scripts play directly.
 */
using UnityEngine;

public class AudioClipHolder : MySingleton<AudioClipHolder>
{
    [SerializeField] public AudioSource UI_MouseDown;
}
