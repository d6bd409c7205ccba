/*
 * Gives lazy, cached access to the station template asset: the first read of Instance loads it
 * from Resources, and later reads return that same object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Contains all the station templates. Serialized in a scriptable object, as the tools are.
/// </summary>
[Serializable]
public class StationContainer : ScriptableObject
{
    public const string StationContainerPath = "Scriptable Objects/StationContainer";
    private static StationContainer _instance;

    [SerializeField]
    public List<StationTemplate> StationTemplates = new List<StationTemplate>();

    public static StationContainer Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load(StationContainerPath, typeof(StationContainer)) as StationContainer;

                // On a failed load the error is logged and null is returned; _instance stays null,
                // so the next read tries loading again.
                if (_instance == null)
                {
                    Debug.LogError("Cannot load StationContainer from " + StationContainerPath + ".");
                }
            }

            return _instance;
        }
    }
}
