// Stand-in for the MasterAudio library (an outside audio library; no audio device here): a plain
// replacement that keeps the volumes and mutes it is given. A bus is made when first asked for.
using System.Collections.Generic;
using UnityEngine;

public class GroupBus
{
    public string busName;
    public float volume = 1f;
    public bool isMuted;
}

public static class MasterAudio
{
    static readonly Dictionary<string, GroupBus> Buses = new Dictionary<string, GroupBus>();

    public static bool MixerMuted { get; set; }
    public static bool PlaylistsMuted { get; set; }
    public static float PlaylistMasterVolume { get; set; } = 1f;
    public static float MasterVolumeLevel { get; set; } = 1f;

    /// <summary>Not the library's API: the clip last triggered and the volume the playlist fades to.</summary>
    public static string PlaylistClip { get; private set; }
    public static float PlaylistVolume { get; private set; } = 1f;

    public static void TriggerPlaylistClip(string clipName)
    {
        PlaylistClip = clipName;
    }

    public static void FadePlaylistToVolume(float targetVolume, float fadeTime)
    {
        PlaylistVolume = targetVolume;
    }

    public static GroupBus GrabBusByName(string busName)
    {
        GroupBus bus;
        if (!Buses.TryGetValue(busName, out bus))
        {
            bus = new GroupBus { busName = busName };
            Buses.Add(busName, bus);
        }
        return bus;
    }

    public static void SetBusVolumeByName(string busName, float newVolume)
    {
        GrabBusByName(busName).volume = newVolume;
    }

    /// <summary>Not the library's API: the sound group last played.</summary>
    public static string LastSoundPlayed { get; private set; }

    public static void PlaySound(string soundGroupName)
    {
        LastSoundPlayed = soundGroupName;
    }

    public static void PlaySound3DAtVector3AndForget(string soundGroupName, Vector3 sourcePosition)
    {
        LastSoundPlayed = soundGroupName;
    }

    /// <summary>Not the library's API: the variations playing now, in the order they started.</summary>
    public static readonly List<SoundGroupVariation> PlayingVariations = new List<SoundGroupVariation>();

    /// <summary>Always finds a free variation.</summary>
    public static PlaySoundResult PlaySound3DAtTransform(string soundGroupName, Transform source, float volume)
    {
        LastSoundPlayed = soundGroupName;
        var variation = new SoundGroupVariation { soundGroupName = soundGroupName, transform = source, volume = volume };
        PlayingVariations.Add(variation);
        return new PlaySoundResult { ActingVariation = variation };
    }
}

public class PlaySoundResult
{
    public SoundGroupVariation ActingVariation;
}

public class SoundGroupVariation
{
    public string soundGroupName;
    public Transform transform;
    public float volume;

    public void AdjustVolume(float newVolume)
    {
        volume = newVolume;
    }

    /// <summary>The flag changes nothing here.</summary>
    public void Stop(bool flag)
    {
        MasterAudio.PlayingVariations.Remove(this);
    }
}
