// Stand-in for the Unity engine API (UnityEngine): plain behaviour that lets the game's scripts run.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2,
    }

    public static class Application
    {
        /// Always reachable here.
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        /// Kept only; the host's frame step is fixed.
        public static int targetFrameRate { get; set; }

        /// Prints "OpenURL <url>".
        public static void OpenURL(string url) { Host.Print("OpenURL " + url); }

        /// Ends the host's loop (Host.QuitRequested).
        public static void Quit() { Host.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Print(message.ToString()); }

        /// Editor-only drawing: does nothing.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    /// Editor-only drawing: does nothing.
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

        /// True during the one frame after the host pressed the key (Host.PressKey).
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
    }
}
