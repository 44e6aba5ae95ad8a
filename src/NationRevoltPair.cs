/// <summary>
/// A recent revolt, kept in the clock's wasLastRevolted list; a is the nation revolted against.
/// </summary>
public class NationRevoltPair
{
    public Nation a;
}
