/// <summary>
/// Set while a nation spawn is in progress; AreaPainter counts as active meanwhile.
/// </summary>
public static class NationSpawner
{
    public static bool active;
}
