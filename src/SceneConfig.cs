/*
 * Resolves which Unity scene to use. An enum of scenes maps to scene name strings, game states map
 * to scenes, and numeric station ids map to station scenes. No lookup throws on an unknown key: it
 * falls back to Scene.None or an empty name, so GetSceneName(GetSceneForStation(4)) yields an
 * empty string. The state mapping is the only table that can be changed at run time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class SceneConfig {
    public enum Scene {
        None,
        LevelSelection,
        Loading,
        MainMenu,
        Map,
        Station1,
        Station2,
        SuburbanFastfood,
        SuburbanOffice,
        SuburbanFarm,
        SuburbanNeighbourhood,
        UrbanBridge,
        IndustrialHarbor,
        IndustrialRailyard,
        SuburbanForest,
        Station3,
        FragmentSplash,
        CyderixSplash,
        IndustrialHarbor02,
        TutorialStation,
    }

    /// <summary>
    /// Keyed by enum value, so entry order need not follow the enum. Scene.None maps to an empty
    /// name, which is the same result as a scene with no entry.
    /// </summary>
    private static Dictionary<Scene, string> _sceneNames = new Dictionary<Scene, string> {
        {Scene.None, String.Empty},
        {Scene.LevelSelection, "LevelSelection"},
        {Scene.Loading, "Loading"},
        {Scene.MainMenu, "MainMenu"},
        {Scene.Map, "Map"},
        {Scene.Station1, "Station_Suburban"},
        {Scene.Station2, "StationScene_oldtown"},
        {Scene.SuburbanOffice, "Office"},
        {Scene.SuburbanFastfood, "FastFood"},
        {Scene.SuburbanFarm, "Farm"},
        {Scene.SuburbanNeighbourhood, "Neighborhood"},
        {Scene.UrbanBridge, "Riverbridge"},
        {Scene.IndustrialHarbor, "Harbor"},
        {Scene.IndustrialRailyard, "Traintracks"},
        {Scene.SuburbanForest, "Forest"},
        {Scene.Station3, "Station03_modern"},
        {Scene.FragmentSplash, "FragmentSplash"},
        {Scene.CyderixSplash, "CyderixSplash"},
        {Scene.IndustrialHarbor02, "Industrial_harbor"},
        {Scene.TutorialStation, "Station03_missions"}
    };

    //With the help of this dictionary, we can easily set Scene accordingly for each state.
    private static Dictionary<GameState.Type, Scene> StateSceneMapping = new Dictionary<GameState.Type, Scene> {
        {GameState.Type.LevelSelection, Scene.LevelSelection},
        {GameState.Type.Loading, Scene.Loading},
        {GameState.Type.MainMenu, Scene.MainMenu},
        {GameState.Type.Map, Scene.Map},
        {GameState.Type.None, Scene.None},
    };

    /// <summary>
    /// Only station ids 1 to 3 have scenes; any other id, including 0 or a negative one, resolves
    /// to Scene.None.
    /// </summary>
    private static readonly Dictionary<int, Scene> StationScenes = new Dictionary<int, Scene> {
        {1, Scene.Station1},
        {2, Scene.Station2},
        {3, Scene.Station3},
    };

    public static string GetSceneName(Scene scene) {
        return _sceneNames.ContainsKey(scene) ? _sceneNames[scene] : String.Empty;
    }

    public static Scene GetSceneByState(GameState.Type state) {
        return StateSceneMapping.ContainsKey(state) ? StateSceneMapping[state] : Scene.None;
    }

    /// <summary>
    /// Changes the shared static table, so every later GetSceneByState call for that state sees the
    /// new scene.
    /// </summary>
    public static void SetSceneForState(GameState.Type state, Scene scene) {
        StateSceneMapping.AddOrSet(state, scene);
    }

    public static Scene GetSceneForStation(int stationId) {
        return StationScenes.ContainsKey(stationId) ? StationScenes[stationId] : Scene.None;
    }
}
