// Stand-in for the Unity engine (4.x API), not the engine itself: time, the log, the application,
// scene loading, input and the screen. The host drives them through UnityEngine.Host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Write("Log", message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Host.Write("Warning", message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Host.Write("Error", message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Host.Write("Exception", exception); }
    }

    public static class Application
    {
        static string _persistentDataPath;

        /// <summary>The game's data folder: where the program runs.</summary>
        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\').Replace('\\', '/'); }
        }

        /// <summary>The environment variable UNITY_PERSISTENT_DATA_PATH (or the host) can point it
        /// elsewhere; by default a folder under the user's local application data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = _persistentDataPath ?? Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
                              ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameData");
                Directory.CreateDirectory(path);
                return path;
            }
            internal set { _persistentDataPath = value; }
        }

        public static string loadedLevelName { get; internal set; }

        /// <summary>At the end of the frame: the objects not kept by DontDestroyOnLoad are destroyed
        /// and the scene is built.</summary>
        public static void LoadLevel(string name)
        {
            Host.QueueLevel(name, false);
        }

        public static void LoadLevelAdditive(string name)
        {
            Host.QueueLevel(name, true);
        }

        public static void Quit()
        {
            Host.Quit();
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        KeypadDivide = 267,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> Up = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) { return Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return Up.Contains(key); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }
}
