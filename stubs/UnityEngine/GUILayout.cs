// Stand-in for the Unity engine (4.x API), not the engine itself: the immediate-mode GUI that OnGUI
// draws with. Nothing is drawn; the texts drawn in the last frame are kept for the host, and a
// button reports a click when the host has clicked a button of that text (Host.ClickButton).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUILayout
    {
        internal static readonly List<string> Shown = new List<string>();
        internal static readonly HashSet<string> Clicked = new HashSet<string>();

        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static void Label(string text)
        {
            Shown.Add(text);
        }

        public static bool Button(string text)
        {
            Shown.Add(text);
            return Clicked.Remove(text);
        }
    }
}
