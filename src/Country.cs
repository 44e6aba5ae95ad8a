/// <summary>
/// The native country, which nations pay for luck and revolt risk, and its relations with the
/// other nations.
/// </summary>
public class Country
{
    public static Country Instance = new Country();

    /// <summary>
    /// The data being played; it is this country's own.
    /// </summary>
    public Country dataToPlay => this;

    /// <summary>
    /// The neutral nation 0 that every game has.
    /// </summary>
    public Nation nativeCountry => GameView.GetClock().getNationByID(0);

    /// <summary>
    /// The puppet's integration into its master in whole steps plus the running step's progress:
    /// 2 steps and 35% of the next give 2.35.
    /// </summary>
    public float GetIntegration(Nation puppet, Nation master)
    {
        return puppet.puppetIntegration + puppet.integrationTimer / puppet.integrationTimerMax;
    }

    /// <summary>
    /// The nation's opinion of the native country as an index: 0 hostile (-30 or lower), 1 neutral,
    /// 2 friendly (30 or higher), the same bounds NationView colours names by.
    /// </summary>
    public int GetOpinion(Nation nation)
    {
        float opinion = OpinionManager.GetOpinion(nation, nativeCountry);
        if (opinion <= -30f)
            return 0;
        if (opinion >= 30f)
            return 2;
        return 1;
    }
}
