using Assets.Scripts.Station;
using Fragment.R2;
using Fragment.R2.DispatchSystem;
using Fragment.R2.EventSystem;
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

            // The talent choice is offered on the map and in the station, so it stays across scenes.
            if (Object.FindObjectOfType(typeof(FirefighterTalentGUI)) == null)
                Object.DontDestroyOnLoad(new GameObject("TalentGUI").AddComponent<FirefighterTalentGUI>());
        });

        Host.RegisterScene(SceneConfig.GetSceneName(SceneConfig.Scene.Loading), () =>
            new GameObject("Loading").AddComponent<LevelLoader>());

        Host.RegisterScene(SceneConfig.GetSceneName(SceneConfig.Scene.Map), BuildMap);

        foreach (StationTemplate template in StationContainer.Instance.StationTemplates)
        {
            StationTemplate station = template;
            Host.RegisterScene(SceneConfig.GetSceneName(SceneConfig.GetSceneForStation(station.StationId)), () => BuildStation(station));
        }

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
    /// places for staff beside it, all under the holder.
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

        // Under the holder, so that they go with the scene when the mission is left.
        var astar = new GameObject("A*").AddComponent<AstarPath>();
        astar.transform.parent = mission.transform;
        astar.graphs = new NavGraph[]
        {
            new GridGraph { width = 41, depth = 41, nodeSize = 1 }, new GridGraph { width = 21, depth = 21, nodeSize = 2 }
        };

        var spawnPoint = new GameObject("SpawnPoint").AddComponent<SpawnPoint>().transform;
        spawnPoint.parent = mission.transform;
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

        // Injuries heal on map time, so the injury system stays with the map.
        var injuries = map.AddComponent<StaffInjurySystem>();
        injuries.InjuredEvent = GameEvent("Injured");
        injuries.RecoveredEvent = GameEvent("Recovered");
        injuries.FuneralEvent = GameEvent("Funeral");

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

    static GameEvent GameEvent(string name)
    {
        var gameEvent = ScriptableObject.CreateInstance<GameEvent>();
        gameEvent.name = name;
        return gameEvent;
    }

    /// <summary>
    /// A station of the player's: three floors (the garage with the vehicle slots, the quarters with
    /// the staff slots, the offices), a button for each floor, and the camera rig with its
    /// controller and the preset views of the station's screens.
    /// </summary>
    static void BuildStation(StationTemplate template)
    {
        var station = new GameObject("Station");
        var floors = new StationFloor[3];
        for (int i = 0; i < floors.Length; i++)
            floors[i] = Place<StationFloor>(station.transform, "Floor" + i, new Vector3(0f, i * 4f, 0f), i);

        var holder = station.AddComponent<StationStateObjectHolder>();
        holder.RelatedStationId = template.StationId;
        holder.VehicleSlots = new StationUnitSlot[template.NumberOfVehicleSlots];
        for (int i = 0; i < holder.VehicleSlots.Length; i++)
        {
            holder.VehicleSlots[i] = Place<StationUnitSlot>(floors[0].transform, "VehicleSlot" + i, new Vector3(i * 6f, 0f, 0f), 0);
            holder.VehicleSlots[i].maxDist = 15f;
            holder.VehicleSlots[i].minDist = 8f;
            holder.VehicleSlots[i].allowRotate = false;
            holder.VehicleSlots[i].rotationAngle = 30f;
            holder.VehicleSlots[i].lookAtHeightOffset = 1.5f;
        }
        holder.StaffSlots = new StationUnitSlot[template.NumberOfStaffSlots];
        for (int i = 0; i < holder.StaffSlots.Length; i++)
        {
            holder.StaffSlots[i] = Place<StationStaffSlot>(floors[1].transform, "StaffSlot" + i, new Vector3(i * 2f, 0f, 3f), 1);
            holder.StaffSlots[i].maxDist = 6f;
            holder.StaffSlots[i].minDist = 3f;
            holder.StaffSlots[i].lookAtHeightOffset = 1f;
        }

        var rig = new GameObject("CameraRig");
        rig.transform.parent = station.transform;
        rig.AddComponent<RtsCamera>();
        rig.AddComponent<RtsCameraMouse>();
        rig.AddComponent<RtsCameraKeys>();

        var controller = station.AddComponent<StationCameraController>();
        controller.Floors = floors;
        controller.Overview = Place<StationCameraTarget>(station.transform, "Overview", new Vector3(6f, 8f, -10f), 2);
        controller.Overview.maxDist = 40f;
        controller.Garage = Place<StationCameraTarget>(station.transform, "Garage", new Vector3(6f, 0f, 0f), 0);
        controller.Quarters = Place<StationCameraTarget>(station.transform, "Quarters", new Vector3(5f, 4f, 3f), 1);
        controller.Hire = Place<StationCameraTarget>(station.transform, "Hire", new Vector3(2f, 8f, 0f), 2);
        controller.Shop = Place<StationCameraTarget>(station.transform, "Shop", new Vector3(12f, 0f, 4f), 0);
        controller.Tools = Place<StationCameraTarget>(station.transform, "Tools", new Vector3(14f, 0f, -2f), 0);

        for (int i = 0; i < floors.Length; i++)
            Place<FloorButton>(station.transform, "FloorButton" + i, Vector3.zero, 0).FloorNum = i;
    }

    /// <summary>A new object under the parent with the component; a camera target gets the floor.</summary>
    static T Place<T>(Transform parent, string name, Vector3 position, int floor) where T : Component
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = position;
        T component = go.AddComponent<T>();
        var target = component as StationCameraTarget;
        if (target != null)
            target.floor = floor;
        return component;
    }
}
