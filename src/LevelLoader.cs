using System.Collections;
using UnityEngine;

/// <summary>
/// The script of the "Loading" scene: loads the scene that AppManager.LoadLevel asked for next to
/// the ones already open, calls the caller back once it is there and closes the loading scene.
/// </summary>
public class LevelLoader : MonoBehaviour
{
    private IEnumerator Start()
    {
        AppManager.LoadLevelData data = AppManager.GetLoadLevelData();
        Application.LoadLevelAdditive(SceneConfig.GetSceneName(data.LevelToLoad));

        // The scene is loaded at the end of this frame.
        yield return null;

        if (data.LevelLoaded != null)
        {
            data.LevelLoaded();
        }

        Destroy(gameObject);
    }
}
