/// <summary>
/// The music tracks; MusicHandler gives each its playlist clip.
/// </summary>
public enum MusicTrackName
{
    MapMusic,
    MissionMusic1,
    MissionMusic2,
    MissionMusic3
}
