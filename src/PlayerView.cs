using UnityEngine;

/// <summary>
/// What the player clicked in the world: the point, the tile there and the nation owning it (null
/// off the map or on unowned land).
/// </summary>
public class PlayerView
{
    public Vector3 position;
    public LandTile tile;
    public Nation nation;
}
