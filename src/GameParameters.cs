/// <summary>
/// The rule values a game is played with.
/// </summary>
public class GameParameters
{
    public static GameParameters instance = new GameParameters();

    public CEOParameters coreParameters = new CEOParameters();
}
