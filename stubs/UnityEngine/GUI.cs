// Stand-in of Unity's immediate-mode GUI (GUI, GUILayout, GUISkin): each OnGUI pass records the
// labels and buttons drawn, readable by the host; the host can press the N-th button of the next pass.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUISkin : Object { }
    public sealed class GUILayoutOption { internal GUILayoutOption() { } }

    public static class GUI
    {
        public static GUISkin skin { get; set; }
        public static Color backgroundColor { get; set; } = Color.white;
        internal static List<string> labels = new List<string>(), buttons = new List<string>();
        internal static List<string> lastLabels = new List<string>(), lastButtons = new List<string>();
        internal static int pressButton = -1;
        static int buttonIndex;

        internal static void BeginPass() { labels = new List<string>(); buttons = new List<string>(); buttonIndex = 0; }
        internal static void EndPass() { lastLabels = labels; lastButtons = buttons; if (buttonIndex > 0) pressButton = -1; }
        internal static void Label(string text) => labels.Add(text);
        internal static bool Button(string text)
        {
            buttons.Add(text);
            return buttonIndex++ == pressButton;
        }
    }

    public static class GUILayout
    {
        /// <summary>
        /// The width is dropped in this stub, so every option is empty, unlike Unity, where
        /// GUILayout.Width fixes the element's width.
        /// </summary>
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
        /// <summary>
        /// This stub's body is empty: unlike Unity, the rect confines no later layout.
        /// </summary>
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void Space(float pixels) { }
        public static void Label(string text, params GUILayoutOption[] options) => GUI.Label(text);
        public static bool Button(string text, params GUILayoutOption[] options) => GUI.Button(text);
    }
}
