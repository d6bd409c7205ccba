/*
 * Keeps the attached AudioSource's mute and volume in step with the SFX bus and master settings,
 * reapplying them on enable and on every StatusChanged event until disabled.
 */
using UnityEngine;


using Fragment.R2;

public class CustomSoundSource : MonoBehaviour
{
    private GroupBus _bus;
    private bool _isVolumeSet;
    private float _originalVolume = 1;

    private void OnEnable()
    {
        if (audio == null)
        {
            return;
        }
        // The clip's own volume is taken only once, so a later enable scales it and not an already
        // scaled value.
        if (!_isVolumeSet)
        {
            _originalVolume = audio.volume;
            _isVolumeSet = true;
        }
        _bus = MasterAudio.GrabBusByName("SFX");
        UpdateAudioSettings();
        AudioSettingsManager.StatusChanged += UpdateAudioSettings;
    }

    private void OnDisable()
    {
        if (audio == null)
        {
            return;
        }
        AudioSettingsManager.StatusChanged -= UpdateAudioSettings;
    }

    private void UpdateAudioSettings()
    {
        audio.mute = AudioSettingsManager.IsBusMuted(AudioSettingsManager.AudioBus.SFX) ||
                     AudioSettingsManager.MasterMuted;
        audio.volume = _originalVolume * _bus.volume * MasterAudio.MasterVolumeLevel;
    }
}
