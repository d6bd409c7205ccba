using Fragment.R2.DispatchSystem;
using Fragment.R2.Map;
using Fragment.R2.SpawnSystem;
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

        Host.RegisterScene(SceneConfig.GetSceneName(SceneConfig.Scene.Map), BuildMap);
    }

    /// <summary>
    /// The map: its holder maps vehicles to their dispatch mediators; the mission spawner draws
    /// from two pools of random missions and places dispatches at three spawn points.
    /// </summary>
    static void BuildMap()
    {
        var map = new GameObject("Map");
        var spawner = map.AddComponent<MissionSpawner>();
        spawner.Randomizer = new MissionRandomizer
        {
            MissionPools = new[]
            {
                new MissionRandomizer.PoolSettings { Pool = Resources.Load<MissionPool>("Scriptable Objects/MissionPools/Suburban"), Weight = 3 },
                new MissionRandomizer.PoolSettings { Pool = Resources.Load<MissionPool>("Scriptable Objects/MissionPools/Outskirts"), Weight = 1 }
            }
        };
        spawner.SpawnPoints = new Transform[3];
        for (int i = 0; i < spawner.SpawnPoints.Length; i++)
        {
            spawner.SpawnPoints[i] = new GameObject("SpawnPoint" + i).transform;
            spawner.SpawnPoints[i].parent = map.transform;
            spawner.SpawnPoints[i].position = new Vector3(i * 40f - 40f, 0f, i % 2 * 30f);
        }

        var holder = map.AddComponent<MapViewStateObjectHolder>();
        holder.MissionSpawner = spawner;
        holder.MediatorMappings = new[]
        {
            new MapViewStateObjectHolder.MediatorMapping
            {
                ModelType = new SerializedType(typeof(Vehicle)),
                MediatorType = new SerializedType(typeof(DispatchVehicleMediator))
            }
        };
    }
}
