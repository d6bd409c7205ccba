using UnityEngine;

/// <summary>
/// The scenes, as the host builds them: each scene's root object with its scripts. Scenes are not
/// authored here; each builder makes only what the scripts need to run.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Host.RegisterScene(SceneConfig.GetSceneName(SceneConfig.Scene.MainMenu), () =>
        {
            new GameObject("MainMenu").AddComponent<MainMenuStateObjectHolder>();

            // The audio object stays across scenes, as the audio library's object does.
            if (Object.FindObjectOfType(typeof(MusicController)) == null)
                Object.DontDestroyOnLoad(new GameObject("Music").AddComponent<MusicController>());
        });

        Host.RegisterScene(SceneConfig.GetSceneName(SceneConfig.Scene.Loading), () =>
            new GameObject("Loading").AddComponent<LevelLoader>());
    }
}
