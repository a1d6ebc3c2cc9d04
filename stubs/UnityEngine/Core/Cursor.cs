// Stand-in for UnityEngine.Cursor: the host has no visible cursor.
namespace UnityEngine
{
    public enum CursorMode
    {
        Auto
    }

    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
        }
    }
}
