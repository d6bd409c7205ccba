using Fragment.R2.DispatchSystem;
using Fragment.R2.Map;
using Fragment.R2.SpawnSystem;
using Fragment.Pathfinding;
using Pathfinding;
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

        foreach (SceneConfig.Scene scene in MissionScenes)
            Host.RegisterScene(SceneConfig.GetSceneName(scene), BuildMission);
    }

    static readonly SceneConfig.Scene[] MissionScenes =
    {
        SceneConfig.Scene.SuburbanFastfood, SceneConfig.Scene.SuburbanOffice, SceneConfig.Scene.SuburbanFarm,
        SceneConfig.Scene.SuburbanNeighbourhood, SceneConfig.Scene.UrbanBridge, SceneConfig.Scene.IndustrialHarbor,
        SceneConfig.Scene.IndustrialRailyard, SceneConfig.Scene.SuburbanForest, SceneConfig.Scene.IndustrialHarbor02,
        SceneConfig.Scene.TutorialStation
    };

    /// <summary>
    /// A mission: its holder with the graph types, a human grid (node size 1) and a vehicle grid
    /// (node size 2) over x and z from -20 to 20, and a spawn point at the south edge with eight
    /// places for staff beside it.
    /// </summary>
    static void BuildMission()
    {
        var mission = new GameObject("Mission");
        // The holder reads its graph types as it wakes.
        mission.SetActive(false);
        var holder = mission.AddComponent<MissionStateObjectHolder>();
        holder.GraphTypes = new[]
        {
            new GraphTypeHolder { GraphType = PathfinderType.Human, GraphId = 0 },
            new GraphTypeHolder { GraphType = PathfinderType.Vehicle, GraphId = 1 }
        };

        new GameObject("A*").AddComponent<AstarPath>().graphs = new NavGraph[]
        {
            new GridGraph { width = 41, depth = 41, nodeSize = 1 }, new GridGraph { width = 21, depth = 21, nodeSize = 2 }
        };

        var spawnPoint = new GameObject("SpawnPoint").AddComponent<SpawnPoint>().transform;
        spawnPoint.position = new Vector3(0f, 0f, -16f);
        for (int i = 0; i < 8; i++)
        {
            var position = new GameObject("SpawnPosition" + i).transform;
            position.parent = spawnPoint;
            position.localPosition = new Vector3(i % 2 == 0 ? -3f : 3f, 0f, i / 2 * 1.5f - 2f);
        }

        mission.SetActive(true);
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
