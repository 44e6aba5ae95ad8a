/*
 * The game's input actions, as the Input System generates them from the game's action asset. The
 * MapClicking map holds Dragging, bound to the left mouse button, which painting on the map uses.
 */
using UnityEngine.InputSystem;

public partial class InputControls
{
    public class MapClickingActions
    {
        public InputAction Dragging { get; }

        public MapClickingActions()
        {
            Dragging = new InputAction("Dragging", "<Mouse>/leftButton");
        }

        public void Enable()
        {
            Dragging.Enable();
        }

        public void Disable()
        {
            Dragging.Disable();
        }
    }
}
