/*
 * Holds a list mapping each music track name to a playlist asset name, in a ScriptableObject
 * loaded lazily from Resources. A failed load logs an error and returns null, and the next access
 * tries again.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class MusicTrackData
{
    [SerializeField]
    public MusicTrackName TrackName;
    [SerializeField]
    public string AssetName = string.Empty;
}

[Serializable]
public class MusicHandler : ScriptableObject
{
    public const string MusicHandlerPath = "Scriptable Objects/MusicHandler";
    private static MusicHandler _instance;

    [SerializeField]
    public List<MusicTrackData> MusicTracks;

    public static MusicHandler Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = Resources.Load(MusicHandlerPath, typeof(MusicHandler)) as MusicHandler;
                if (_instance == null)
                {
                    Debug.LogError("Could not load Music Handler from" + MusicHandlerPath + ".");
                }
            }
            return _instance;
        }
    }
}
