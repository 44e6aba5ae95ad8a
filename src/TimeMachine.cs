using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The one game clock, counting days of game time. It runs on Unity's scaled time, so it stands
/// still while Time.timeScale is 0, at PlayerSettings.timeScale days per second. GameView.GetClock()
/// hands out its instance; Timeline turns its days into dates.
/// </summary>
public class TimeMachine
{
    public static readonly TimeMachine Instance = new TimeMachine();

    static float days;
    static float lastRealTime;

    /// <summary>
    /// Game time in days, brought up to date with the time passed since the last read; setting it
    /// restarts the count from there.
    /// </summary>
    public static float time
    {
        get
        {
            float now = Time.time;
            days += (now - lastRealTime) * PlayerSettings.timeScale;
            lastRealTime = now;
            return days;
        }
        set
        {
            days = value;
            lastRealTime = Time.time;
        }
    }

    public static Timeline.Date currentTime => Timeline.Instance.GetDate(time);

    /// <summary>
    /// Lets a stopped game (timeScale 0) run again at the session's speed; the speed buttons call it
    /// after setting the clock's rate.
    /// </summary>
    public static void Resume()
    {
        if (Time.timeScale == 0)
            Time.timeScale = Session.Instance.gameSpeed;
    }

    /// <summary>
    /// Recent revolts, by the nation revolted against.
    /// </summary>
    public List<NationRevoltPair> wasLastRevolted = new List<NationRevoltPair>();

    public float GetTime()
    {
        return time;
    }

    /// <summary>
    /// Index of the player's nation in the list of nations in play, -1 without one.
    /// </summary>
    public int getPlayerIndex()
    {
        return Nation.all.IndexOf(MapManager.Instance.playerInstance);
    }

    /// <summary>
    /// The nation in play with this id, or null.
    /// </summary>
    public Nation getNationByID(int id)
    {
        return Nation.all.Find(n => n.id == id);
    }
}
