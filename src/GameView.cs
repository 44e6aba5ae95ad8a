/// <summary>
/// The game's view of its simulation: the clock (GetClock), the nations in play, the shared random
/// source, and the scales of the simulation's rules, which are neutral: scales 0, year multiplier
/// 1, factor 0.
/// </summary>
public static class GameView
{
    static readonly System.Random random = new System.Random();

    /// <summary>
    /// The game clock.
    /// </summary>
    public static TimeMachine GetClock()
    {
        return TimeMachine.Instance;
    }

    public static int GetNationCount()
    {
        return Nation.all.Count;
    }

    public static System.Random GetRandom()
    {
        return random;
    }

    public static System.Random getRandom()
    {
        return random;
    }

    /// <summary>
    /// The camera zoom (PlayerSettings.zoom).
    /// </summary>
    public static float GetZoomFactor()
    {
        return PlayerSettings.zoom;
    }

    public static int getCityRevoltScale() => 0;
    public static int getCoreCostScale() => 0;
    public static int getWarSpan() => 0;
    public static int yearMultiplier() => 1;
    public static float yearMultiplierFactor() => 0f;
}
