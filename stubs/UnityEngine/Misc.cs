// Stand-in for UnityEngine's screen, quality, cursor and text-asset statics (Unity is not available
// here). The screen is a 1920x1080 window unless SetResolution changes it; the cursor is kept but
// there is no pointer to draw.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen = true;

        public static Resolution currentResolution => new Resolution { width = width, height = height };
        /// <summary>The display's modes: the stand-in display has only its current one.</summary>
        public static Resolution[] resolutions => new[] { currentResolution };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        public static int antiAliasing;
    }

    public enum CursorMode { Auto = 0, ForceSoftware = 1 }

    public static class Cursor
    {
        static Texture2D texture;
        static Vector2 hotspot;
        static CursorMode mode;

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Cursor.texture = texture;
            Cursor.hotspot = hotspot;
            mode = cursorMode;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text) { this.text = text; }
    }
}
