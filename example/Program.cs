using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the game as the player would: registers the scenes, loads the main menu and runs the
/// number of frames given on the command line (default 120), printing the log.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 120;

        Scenes.Register();
        Host.LoadScene(SceneConfig.GetSceneName(SceneConfig.Scene.MainMenu));
        Host.Step(frames);

        GameStateControl control = MonoSingleton<GameStateControl>.Instance;
        Console.WriteLine("Ran " + frames + " frames. Game states: " + string.Join(", ", control.GetStates()
            .Select(s => s.StateType + (s == control.CurrentState ? " (current)" : ""))));
        Console.WriteLine("System objects: " + string.Join(", ", Fragment.Toolkit.GetChildren(Config.GetSystemObjectsParent().gameObject)
            .Select(g => g.name)));
        Console.WriteLine("Settings: quality level " + QualitySettings.GetQualityLevel() + ", master volume " + AudioListener.volume);
        return 0;
    }
}
