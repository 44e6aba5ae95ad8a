// Stand-in for Unity's Input System package (Unity is not available here): input actions bound to
// a mouse button. An enabled action is checked once per frame against the Input stand-in and
// raises performed on the frame its button goes down.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        static readonly List<InputAction> enabledActions = new List<InputAction>();
        static bool pumping;

        public struct CallbackContext
        {
            public InputAction action { get; internal set; }
        }

        public string binding { get; }
        public bool enabled { get; private set; }

        public event Action<CallbackContext> performed;

        public InputAction(string name = null, string binding = null)
        {
            this.binding = binding;
        }

        public void Enable()
        {
            if (enabled) return;
            enabled = true;
            enabledActions.Add(this);
            if (!pumping)
            {
                pumping = true;
                EngineHost.FramePumps += Pump;
            }
        }

        public void Disable()
        {
            if (!enabled) return;
            enabled = false;
            enabledActions.Remove(this);
        }

        static void Pump()
        {
            foreach (InputAction action in enabledActions.ToArray())
            {
                int button = MouseButton(action.binding);
                if (button >= 0 && Input.GetMouseButtonDown(button))
                    action.performed?.Invoke(new CallbackContext { action = action });
            }
        }

        static int MouseButton(string binding)
        {
            switch (binding)
            {
                case "<Mouse>/leftButton": return 0;
                case "<Mouse>/rightButton": return 1;
                case "<Mouse>/middleButton": return 2;
                default: return -1;
            }
        }
    }
}
