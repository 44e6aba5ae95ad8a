// Stand-in for UnityEngine's screen, quality, cursor and text-asset statics (Unity is not available
// here). The screen is a 1920x1080 window; the cursor is kept but there is no pointer to draw.
namespace UnityEngine
{
    public struct Resolution { }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class QualitySettings
    {
        public static int antiAliasing;
    }

    public enum CursorMode { Auto = 0 }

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
