using System;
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

        GameState state = MonoSingleton<GameStateControl>.Instance.CurrentState;
        Console.WriteLine("Ran " + frames + " frames; game state: " + (state != null ? state.StateType.ToString() : "none"));
        return 0;
    }
}
