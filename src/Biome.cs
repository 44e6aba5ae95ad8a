/// <summary>
/// The natural region a land tile belongs to. Land gets the default one unless a scenario says
/// otherwise.
/// </summary>
public class Biome
{
    static readonly Biome defaultBiome = new Biome();

    public static Biome GetDefault()
    {
        return defaultBiome;
    }
}
