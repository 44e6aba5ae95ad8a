using UnityEngine;

/// <summary>
/// Dims the map outside the sight of the nation in control.
/// </summary>
public class FogOfWar : MonoBehaviour
{
    public static FogOfWar instance;

    /// <summary>
    /// Tiles this many steps or fewer from the player's land are in sight.
    /// </summary>
    public int sightRange = 1;
    /// <summary>
    /// The factor a tile out of sight is scaled by.
    /// </summary>
    public float hiddenShade = 0.5f;

    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 0 (leave the colour as it is) when no nation is in control or the cell is in its sight,
    /// else hiddenShade.
    /// </summary>
    public float GetAdjustment(Vector2Int cell)
    {
        Nation player = InputManager.Instance.PlayerInControl();
        if (player == null)
        {
            return 0f;
        }

        for (int x = cell.x - sightRange; x <= cell.x + sightRange; x++)
        {
            for (int y = cell.y - sightRange; y <= cell.y + sightRange; y++)
            {
                LandTile tile = Map.grid.GetValue(x, y);
                if (tile != null && tile.owner == player)
                {
                    return 0f;
                }
            }
        }
        return hiddenShade;
    }
}
