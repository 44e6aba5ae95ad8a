/*
 * Holds only timer data: a float timer, a long start time and a flag saying whether the start time
 * has been set.
 */
using UnityEngine;

public class RichPresenceTimer : MonoBehaviour
{
    public float timer = 0f;
    public long startTime = 0;
    public bool startTimeSet = false;
}
