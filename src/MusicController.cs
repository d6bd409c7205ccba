/*
 * Switches the playlist track and volume when the game state changes, and flips the playlist mute
 * on a toggle message. Subscriptions are made in Start and released in OnDestroy.
 */
using System;

using UnityEngine;

public class MusicController : MonoBehaviour
{
    private Fragment.ISubscription<Fragment.StateChangedMessage> _stateChangedMessageSubscription;
    private Fragment.ISubscription<Fragment.ToggleMusicMessage> _toggleMusicSubscription;

    void Start()
    {
        RegisterEventHandlers();
    }
    
    private void OnDestroy()
    {
        UnregisterEventHandlers();
    }

    private void RegisterEventHandlers()
    {
        _stateChangedMessageSubscription = AppManager.EventAggregator.Subscribe<Fragment.StateChangedMessage>(HandleStateChangedMessage);
        _toggleMusicSubscription = AppManager.EventAggregator.Subscribe<Fragment.ToggleMusicMessage>(HandleToggleMusicMessage);
    }

    private void UnregisterEventHandlers()
    {
        AppManager.EventAggregator.UnSubscribe(_stateChangedMessageSubscription);
        AppManager.EventAggregator.UnSubscribe(_toggleMusicSubscription);
    }

    private void HandleStateChangedMessage(Fragment.StateChangedMessage msg)
    {
        // Station and Map both play the map track but fade to 1 and 0.3 respectively, each with a
        // fade time of 2. Mission plays the current mission's track, and any other state leaves
        // the music as it is.
        switch (msg.NewState)
        {
            case GameState.Type.Station:
                PlayMusicTrack(MusicTrackName.MapMusic);
                MasterAudio.FadePlaylistToVolume(1f, 2f);
                break;
            case GameState.Type.Map:
                PlayMusicTrack(MusicTrackName.MapMusic);
                MasterAudio.FadePlaylistToVolume(0.3f, 2f);
                break;
            case GameState.Type.Mission:
                PlayMusicTrack(AppManager.Game.CurrentMission.Data.MusicTrackName);
                MasterAudio.FadePlaylistToVolume(1f, 2f);
                break;
        }
    }

    private void HandleToggleMusicMessage(Fragment.ToggleMusicMessage msg)
    {
        // Flips MasterAudio's flag directly, so AudioSettingsManager's stored mute flags are not
        // changed and StatusChanged is not raised.
        MasterAudio.PlaylistsMuted = !MasterAudio.PlaylistsMuted;
    }

    public void PlayMusicTrack(MusicTrackName trackName)
    {
        // The first track with a matching name wins; if nothing matches, nothing plays.
        foreach (var trackData in MusicHandler.Instance.MusicTracks)
        {
            if (trackData.TrackName == trackName)
            {
                MasterAudio.TriggerPlaylistClip(trackData.AssetName);
                return;
            }
        }
    }
}
