using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A fresh world for each test: no objects, an empty data folder, the example's scenes.
/// </summary>
public static class TestWorld
{
    public static string DataPath { get; private set; }

    public static void Reset()
    {
        if (DataPath != null && Directory.Exists(DataPath))
            Directory.Delete(DataPath, true);
        DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());
        Host.PersistentDataPath = DataPath;
        NewProcess();
    }

    /// <summary>The example's start: the main menu, one frame run.</summary>
    public static void Start()
    {
        Reset();
        Host.LoadScene("MainMenu");
        Host.Step();
    }

    /// <summary>The start again, as a new run of the program on the same machine: saved data stays.</summary>
    public static void Restart()
    {
        NewProcess();
        Host.LoadScene("MainMenu");
        Host.Step();
    }

    static void NewProcess()
    {
        Host.Echo = false;
        Host.Reset();
        // Every GameState ever built stays in a static list; a new process would start without them.
        ((IList)typeof(GameState).GetField("_allGameStates", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        typeof(AppManager).GetField("_detectQuit", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Scenes.Register();
    }
}
