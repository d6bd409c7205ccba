using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Contains the data of every mission, each under its id. Serialized in a scriptable object, as
/// the vehicles are.
/// </summary>
[Serializable]
public class MissionContainer : ScriptableObject
{
    public const string MissionContainerPath = "Scriptable Objects/MissionContainer";
    private static MissionContainer _instance;

    [SerializeField]
    public List<MissionData> Missions = new List<MissionData>();

    public static MissionContainer Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load(MissionContainerPath, typeof(MissionContainer)) as MissionContainer;

                if (_instance == null)
                {
                    Debug.LogError("Cannot load MissionContainer from " + MissionContainerPath + ".");
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// The data of the mission with the id; null when there is none.
    /// </summary>
    public MissionData GetMissionInstanceData(int id)
    {
        return Missions.Find(mission => mission.Id == id);
    }
}
