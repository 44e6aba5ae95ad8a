/// <summary>
/// Counts the ids handed to nations made from scenario images.
/// </summary>
public static class Weather
{
    public static int idCount = 0;
}
