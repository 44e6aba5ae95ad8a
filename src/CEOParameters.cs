/// <summary>
/// Combat efficiency changes when a nation takes a capital.
/// </summary>
public class CEOParameters
{
    /// <summary>
    /// Gained for taking the capital of a state the nation killed.
    /// </summary>
    public int killAbsorbedBonus = 2;
    /// <summary>
    /// Gained for taking back a state the nation used to control.
    /// </summary>
    public int separatistAbsorbedCore = 2;
    /// <summary>
    /// Lost for taking a remnant of the state the nation revolted from.
    /// </summary>
    public int revoltSplit = 1;
}
