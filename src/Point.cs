/// <summary>
/// A cell of the grid, which is also a pixel of an image of the map.
/// </summary>
public struct Point
{
    public int x;
    public int y;

    public Point(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}
