using UnityEngine;

/// <summary>
/// The player's own record, kept in PlayerPrefs.
/// </summary>
public class Player
{
    public bool godMode;

    public static Player Load()
    {
        Player player = new Player();
        player.godMode = PlayerPrefs.GetInt("godMode", 0) == 1;
        return player;
    }

    public void Save()
    {
        PlayerPrefs.SetInt("godMode", godMode ? 1 : 0);
        PlayerPrefs.Save();
    }
}
