/*
 * Central static store for game audio levels. Master volume goes to the AudioListener, music goes
 * to the MasterAudio playlists, and the SFX and Voice buses go to GroupBus objects fetched once by
 * name. The volume and mute setters store their value and raise StatusChanged so listeners such as
 * CustomSoundSource can reapply it. SaveSettings and RestoreSettings move every channel to and
 * from SettingsSaver.
 */
using System;

using UnityEngine;

namespace Fragment.R2
{
    public static class AudioSettingsManager
    {
        /// <summary>
        /// Enum values index both BusNames and Buses, so their order must match the names array.
        /// </summary>
        public enum AudioBus { SFX, Voice }

        private static readonly string[] BusNames = new[] { "SFX", "Voice" };
        private static readonly GroupBus[] Buses = new GroupBus[BusNames.Length];

        private static bool _masterMuted;
        private static bool _musicMuted;

        static AudioSettingsManager()
        {
            for (int i = 0; i < BusNames.Length; i++)
            {
                Buses[i] = MasterAudio.GrabBusByName(BusNames[i]);
            }
        }

        public static event Action StatusChanged;

        private static void OnStatusChanged()
        {
            // Copies the delegate first so a handler removed between the null check and the call
            // doesn't cause a null invocation.
            var handler = StatusChanged;
            if (handler != null)
            {
                handler();
            }
        }

        public static AudioSpeakerMode SpeakerMode
        {
            get { return AudioSettings.speakerMode; }
            set
            {
                // A mode whose enum value is above the driver's capability falls back to the
                // driver's own mode.
                if ((int)value > (int)AudioSettings.driverCaps)
                {
                    value = AudioSettings.driverCaps;
                }
                AudioSettings.speakerMode = value;
            }
        }

        public static float MasterVolume
        {
            get { return AudioListener.volume; }
            set
            {
                AudioListener.volume = Mathf.Clamp01(value);
                OnStatusChanged();
            }
        }

        public static bool MasterMuted
        {
            get { return _masterMuted; }
            set
            {
                _masterMuted = value;
                // Playlists stay muted while either flag is set; for example, MasterMuted false
                // with MusicMuted true still mutes them. The mixer mute follows MasterMuted alone.
                MasterAudio.PlaylistsMuted = _masterMuted || _musicMuted;
                MasterAudio.MixerMuted = value;
                OnStatusChanged();
            }
        }
        public static bool MusicMuted
        {
            get { return _musicMuted; }
            set
            {
                _musicMuted = value;
                MasterAudio.PlaylistsMuted = _masterMuted || _musicMuted;
                OnStatusChanged();
            }
        }
        public static float MusicVolume
        {
            get { return MasterAudio.PlaylistMasterVolume; }
            set
            {
                MasterAudio.PlaylistMasterVolume = Mathf.Clamp01(value);
                OnStatusChanged();
            }
        }

        public static float GetBusVolume(AudioBus bus)
        {
            return Buses[(int)bus].volume;
        }

        public static void SetBusVolume(AudioBus bus, float volume)
        {
            // Written to the cached bus and also pushed to MasterAudio by name.
            Buses[(int)bus].volume = volume;
            MasterAudio.SetBusVolumeByName(BusNames[(int)bus], volume);
            OnStatusChanged();
        }

        public static bool IsBusMuted(AudioBus bus)
        {
            return Buses[(int)bus].isMuted;
        }

        public static void SetBusMuted(AudioBus bus, bool isMuted)
        {
            Buses[(int)bus].isMuted = isMuted;
            OnStatusChanged();
        }

        public static void SaveSettings()
        {
            // Keys are a prefix plus the channel name, for example AUDIO_LEVEL_SFX and
            // AUDIO_MUTED_SFX for the SFX bus.
            SettingsSaver.SetEnum("AUDIO_SPEAKERS", SpeakerMode);
            SaveChannel("MASTER", MasterVolume, MasterMuted);
            SaveChannel("MUSIC", MusicVolume, MusicMuted);
            for (int i = 0; i < BusNames.Length; i++)
            {
                var bus = Buses[i];
                SaveChannel(BusNames[i], bus.volume, bus.isMuted);
            }
        }

        private static void SaveChannel(string channelKey, float volume, bool isMuted)
        {
            SettingsSaver.SetFloat("AUDIO_LEVEL_" + channelKey, volume);
            SettingsSaver.SetBool("AUDIO_MUTED_" + channelKey, isMuted);
        }

        public static void RestoreSettings()
        {
            // Missing keys fall back to the current speaker mode, unmuted, and a volume of 1. The
            // master and music setters each raise StatusChanged, but the buses are written
            // directly, so the closing call announces the bus changes.
            SpeakerMode = SettingsSaver.GetEnum("AUDIO_SPEAKERS", AudioSettings.speakerMode);
            MasterMuted = RestoreMutedState("MASTER");
            MasterVolume = RestoreVolume("MASTER");
            MusicMuted = RestoreMutedState("MUSIC");
            MusicVolume = RestoreVolume("MUSIC");
            for (int i = 0; i < BusNames.Length; i++)
            {
                Buses[i].isMuted = RestoreMutedState(BusNames[i]);
                Buses[i].volume = RestoreVolume(BusNames[i]);
                MasterAudio.SetBusVolumeByName(BusNames[i], Buses[i].volume);
            }
            OnStatusChanged();
        }

        private static bool RestoreMutedState(string channelKey)
        {
            return SettingsSaver.GetBool("AUDIO_MUTED_" + channelKey, false);
        }

        private static float RestoreVolume(string channelKey)
        {
            return SettingsSaver.GetFloat("AUDIO_LEVEL_" + channelKey, 1);
        }
    }
}
