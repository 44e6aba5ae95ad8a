/// <summary>
/// Tests a Battalion.Type for equality with Road; every other value yields false.
/// </summary>
public static class Road
{
    public static bool IsRoad(Battalion.Type type)
    {
        return type == Battalion.Type.Road;
    }
}
