// Stand-in for UnityEngine.Input: one pointer (mouse button 0 or a finger), set by host/ and tests with SetPointer.
namespace UnityEngine
{
    public static class Input
    {
        private static bool pressed;
        private static bool wasPressed;
        private static bool down;
        private static bool up;
        private static Vector3 pointer;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && wasPressed;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }

        /// <summary>Where the pointer is, in pixels, and whether it is pressed, from the next frame on.</summary>
        public static void SetPointer(bool isPressed, Vector3 position)
        {
            pressed = isPressed;
            pointer = position;
        }

        internal static void BeginFrame()
        {
            down = pressed && !wasPressed;
            up = !pressed && wasPressed;
            wasPressed = pressed;
            mousePosition = pointer;
        }
    }
}
