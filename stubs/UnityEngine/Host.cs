// Not Unity API: the host's side of the engine stand-in. A host (the example, a test) registers a
// builder per scene name, loads the first scene, steps frames, sets input and clicks OnGUI buttons
// (and reads the texts OnGUI drew).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<string, bool>> PendingLevels = new List<KeyValuePair<string, bool>>();
        static readonly List<string> Lines = new List<string>();

        /// <summary>Whether log lines also go to the console (they are always kept in Log).</summary>
        public static bool Echo = true;

        /// <summary>Every line logged through Debug since the last Reset, as "Kind: message".</summary>
        public static IList<string> Log { get { return Lines.AsReadOnly(); } }

        /// <summary>The folder that Resources.Load reads from.</summary>
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static string PersistentDataPath
        {
            set { Application.persistentDataPath = value; }
        }

        public static void RegisterScene(string name, Action build)
        {
            Scenes[name] = build;
        }

        /// <summary>Builds the scene now, as the player does with its first scene.</summary>
        public static void LoadScene(string name)
        {
            Load(name, false);
        }

        public static void Step(int frames = 1, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < frames; i++)
            {
                Time.deltaTime = deltaTime;
                Time.time += deltaTime;
                GUILayout.Shown.Clear();
                Engine.RunFrame();
                Engine.RunDestroyQueue();
                while (PendingLevels.Count > 0)
                {
                    var level = PendingLevels[0];
                    PendingLevels.RemoveAt(0);
                    Load(level.Key, level.Value);
                }
                Input.Down.Clear();
                Input.Up.Clear();
                GUILayout.Clicked.Clear();
            }
        }

        /// <summary>The texts of the OnGUI labels and buttons drawn in the last frame.</summary>
        public static IList<string> GUIShown { get { return GUILayout.Shown.AsReadOnly(); } }

        /// <summary>Clicks the OnGUI button of that text in the next frame.</summary>
        public static void ClickButton(string text)
        {
            GUILayout.Clicked.Add(text);
        }

        /// <summary>Presses or releases a key (the mouse buttons are KeyCode.Mouse0..2) for the next frame.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && Input.Held.Add(key))
                Input.Down.Add(key);
            if (!pressed && Input.Held.Remove(key))
                Input.Up.Add(key);
        }

        public static Vector3 MousePosition
        {
            set { Input.mousePosition = value; }
        }

        /// <summary>Sends OnApplicationQuit to every live behaviour.</summary>
        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit");
        }

        /// <summary>Destroys every object and clears time, input, the log and loaded resources.</summary>
        public static void Reset()
        {
            Engine.Reset();
            PendingLevels.Clear();
            Lines.Clear();
            Input.Held.Clear();
            Input.Down.Clear();
            Input.Up.Clear();
            GUILayout.Shown.Clear();
            GUILayout.Clicked.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            Application.loadedLevelName = null;
        }

        internal static void QueueLevel(string name, bool additive)
        {
            PendingLevels.Add(new KeyValuePair<string, bool>(name, additive));
        }

        static void Load(string name, bool additive)
        {
            Action build;
            if (!Scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (!additive)
            {
                foreach (GameObject go in Engine.GameObjects.ToArray())
                    if (!go.IsDestroyed && go.transform.parent == null && !go.KeptOnLoad)
                        Engine.DestroyGameObject(go);
                Application.loadedLevelName = name;
            }
            Engine.BeginDeferred();
            try
            {
                build();
            }
            finally
            {
                Engine.EndDeferred();
            }
        }

        internal static void Write(string kind, object message)
        {
            string line = kind + ": " + message;
            Lines.Add(line);
            if (Echo)
                Console.WriteLine(line);
        }
    }
}
