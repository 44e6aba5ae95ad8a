/*
 * The player's input: where the mouse points in the world, which nation the player controls, and
 * whether input is paused.
 */
using UnityEngine;

public class InputManager
{
    public static readonly InputManager Instance = new InputManager();

    public static bool Pause = false;

    public static Vector3 MouseInWorldCoords()
    {
        return Utils.GetMouseWorldPosition();
    }

    /// <summary>
    /// The nation selected in the session, or null outside a game.
    /// </summary>
    public Nation PlayerInControl()
    {
        return Session.Instance != null ? Session.Instance.selectedNation : null;
    }
}
