using System;

/// <summary>
/// What a mission is: its kind, name, what it asks of the player, its music, its scene and the
/// experience it gives.
/// </summary>
[Serializable]
public class MissionData
{
    public enum MissionType
    {
        Tutorial,
        StoryMission,
        Random
    }

    public int Id;
    public MissionType Type;
    public string Name = string.Empty;
    public bool FireRequirement;
    public bool MedicalRequirement;
    public MusicTrackName MusicTrackName;
    public SceneConfig.Scene Scene;
    public float Experience;
}
