// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin), used only by a few
// debug OnGUI methods: nothing is drawn, calls do nothing and return their defaults.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();

        /// <summary>
        /// Any string gives a new default style here; Unity looks up the style of that name in the
        /// current GUI.skin.
        /// </summary>
        public static implicit operator GUIStyle(string str)
        {
            return new GUIStyle();
        }
    }

    public sealed class GUISkin : ScriptableObject
    {
    }

    public sealed class GUILayoutOption
    {
    }

    public class GUI
    {
        public static Color color = Color.white;
        public static GUISkin skin;

        public static void Label(Rect position, string text)
        {
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
        }
    }

    public class GUILayout
    {
        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption();
        }

        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options)
        {
        }

        public static void EndVertical()
        {
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }

        public static void Box(string text, params GUILayoutOption[] options)
        {
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
        }
    }
}
