/// <summary>
/// The client's copy of the loaded game: the border graphic of each province, indexed by
/// LandTile.provinceId.
/// </summary>
public static class Client
{
    public static int[] provinceData;
}
