using System.IO;
using UnityEngine;

public static class Config
{
    private const string SystemObjectsName = "SystemObjects";
    private const string SaveGameFolder = "SaveGames";

    private static Transform _systemObjectsParent;

    /// <summary>
    /// The one root for the application's services; it is kept across scene loads.
    /// </summary>
    public static Transform GetSystemObjectsParent()
    {
        if (_systemObjectsParent == null)
        {
            var parent = new GameObject(SystemObjectsName);
            Object.DontDestroyOnLoad(parent);
            _systemObjectsParent = parent.transform;
        }

        return _systemObjectsParent;
    }

    public static string GetSaveGamePath()
    {
        return Path.Combine(Application.persistentDataPath, SaveGameFolder);
    }
}
