// Stand-in for the Unity engine's immediate-mode GUI: nothing is drawn; each label's text and each drawn
// texture of the frame are kept, in order, in the Engine's screen text.
namespace UnityEngine
{
    public enum TextAnchor
    {
        MiddleCenter
    }

    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;

        public RectOffset()
        {
        }

        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }
    }

    public class GUIStyleState
    {
        public Color textColor;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public Font font;
        public int fontSize;
        public RectOffset padding = new RectOffset();
        public RectOffset margin = new RectOffset();
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            font = other.font;
            fontSize = other.fontSize;
            padding = other.padding;
            margin = other.margin;
            alignment = other.alignment;
            normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
        }
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
    }

    public static class GUI
    {
        public static readonly GUISkin skin = new GUISkin();

        public static void Label(Rect position, string text, GUIStyle style)
        {
            // Unity renders the label; this stub draws nothing and only appends the text to the
            // Engine's screen text, ignoring position and style.
            Engine.ScreenText.Add(text);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            if (image != null)
                Engine.DrawnTextures.Add(image);
        }
    }

    public static class GUILayout
    {
        public static void Label(string text, GUIStyle style)
        {
            Engine.ScreenText.Add(text);
        }

        /// <summary>
        /// Unity opens a layout area here; in this stub every begin and end call of GUILayout does
        /// nothing.
        /// </summary>
        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static void BeginHorizontal()
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void BeginVertical()
        {
        }

        public static void EndVertical()
        {
        }
    }
}
