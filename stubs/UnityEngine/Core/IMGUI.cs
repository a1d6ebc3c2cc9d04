// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin): draws nothing; a button or
// toggle whose caption the host clicked answers true (a toggle flips) during that frame's OnGUI; text fields
// return the texts the host typed.
using System;

namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public float fixedWidth;
        public float fixedHeight;
        public RectOffset border;
        public GUIStyleState normal = new GUIStyleState();
        public string name = "";

        public GUIStyle()
        {
        }

        // A style copied from the skin's style of that name ("Button", "Label", ...).
        public GUIStyle(string styleName)
        {
            name = styleName;
        }
    }

    public sealed class GUISkin
    {
        public Font font;
        public GUIStyle button = new GUIStyle("Button");
        public GUIStyle label = new GUIStyle("Label");
        public GUIStyle textField = new GUIStyle("TextField");
        public GUIStyle verticalScrollbar = new GUIStyle("verticalScrollbar");
        public GUIStyle verticalScrollbarThumb = new GUIStyle("verticalScrollbarThumb");
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption()
        {
        }
    }

    public static class GUIUtility
    {
        public static int hotControl { get; set; }

        /// <summary>
        /// A plain in-memory string in this stub, unlike Unity, where this reads and writes the
        /// system clipboard.
        /// </summary>
        public static string systemCopyBuffer { get; set; } = "";
    }

    public class GUI
    {
        static GUISkin s_Skin;

        public static GUISkin skin
        {
            get { return s_Skin ?? (s_Skin = new GUISkin()); }
            set { s_Skin = value; }
        }

        public static void BeginGroup(Rect position)
        {
        }

        public static void EndGroup()
        {
        }

        // True when the host clicked this caption in this frame.
        internal static bool Clicked(string text)
        {
            return text != null && Host.ClickedCaption == text && Host.s_InOnGUI;
        }
    }

    public sealed class GUILayout
    {
        static readonly GUILayoutOption s_Option = new GUILayoutOption();

        public static GUILayoutOption Width(float width)
        {
            // The width is ignored here and one shared option is returned, as Height does below,
            // so no size reaches any layout; in Unity the option carries the width.
            return s_Option;
        }

        public static GUILayoutOption Height(float height)
        {
            return s_Option;
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return GUI.Clicked(text);
        }

        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return GUI.Clicked(text);
        }

        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return GUI.Clicked(text) ? !value : value;
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
        }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
        {
        }

        public static string TextField(string text, params GUILayoutOption[] options)
        {
            return Host.Typed(text);
        }

        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return Host.Typed(text);
        }

        public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return Host.Typed(text);
        }

        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            // The value comes back exactly as given in this stub, unlike Unity, where the slider
            // returns the value the user dragged it to.
            return value;
        }

        public static void Space(float pixels)
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void BeginVertical(params GUILayoutOption[] options)
        {
        }

        public static void EndVertical()
        {
        }

        public static void BeginArea(Rect screenRect)
        {
        }

        public static void BeginArea(Rect screenRect, GUIStyle style)
        {
        }

        public static void EndArea()
        {
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }
    }
}
