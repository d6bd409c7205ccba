using UnityEngine;

namespace Fragment.R2
{
    public class FireSfxController : MonoBehaviour
    {
        private const string MasterAudioNormalFireName = "sfx_burning";
        private const string MasterAudioElectricFireName = "sfx_burning_electric";
        private const string MasterAudioLiquidFireName = "sfx_burning_liquid";

        /// <summary>
        /// Static and shared by every instance: one release makes all instances that lack a
        /// variation try to play again.
        /// </summary>
        public static event System.Action VariationReleased;

        public FlammableObject TargetFlammable;

        private const float MinBurningVolume = 0.25f;

        private Transform _transform;
        private PlaySoundResult _playSoundResult;
        private bool _receivedVariation;

        private FlammableObject.FireType _playingAudioType = FlammableObject.FireType.None; //cached

        float _busvolume = 1f;

        protected void Awake()
        {
            TargetFlammable = TargetFlammable ?? GetComponent<FlammableObject>();
            _transform = transform;
        }
        protected void Update()
        {
            // Stops on every frame while muted, and playback resumes only once the bus is unmuted
            // and the object is still burning.
            if (AudioSettingsManager.IsBusMuted(AudioSettingsManager.AudioBus.SFX))
            {
                StopAudio();
                return;
            }

            var isBurning = TargetFlammable.IsBurning;
            // If MasterAudio returned nothing, _playSoundResult stays null, so this retries each
            // frame.
            if (_playSoundResult == null && isBurning)
            {
                // we're not playing but we should be, start the audio
                StartAudio();
            }
            else if (!isBurning)
            {
                // we're playing but we shouldn't be, stop the audio
                StopAudio();
            }
            else if (isBurning && _playingAudioType != TargetFlammable.CurrentFireType)
            {
                // we need to change the clip being played
                StopAudio();
                StartAudio();
            }

            // Adjust the volume of the playing sound as our intensity climbs
            AdjustVolume();
        }

        protected void OnDisable()
        {
            // Runs before the handler is removed, so VariationReleased still has a subscriber when
            // StopAudio raises it.
            StopAudio();
            VariationReleased -= HandleVariationReleased;
        }

        protected void OnEnable()
        {
            VariationReleased += HandleVariationReleased;
        }

        private void HandleVariationReleased()
        {
            // StopAudio leaves _receivedVariation true, so an instance's own release never
            // restarts it; an object that is not burning stays silent.
            if (!_receivedVariation && TargetFlammable.IsBurning)
                StartAudio();
        }

        private void AdjustVolume()
        {
            if (TargetFlammable.IsBurning && _playSoundResult != null && _playSoundResult.ActingVariation != null)
            {
                var currentVolume = CalculateCurrentVolume();
                _playSoundResult.ActingVariation.AdjustVolume(currentVolume);
            }
        }

        private float CalculateCurrentVolume()
        {
            // Normalize the audio intensity from 0-20
            var volume = (TargetFlammable.Intensity/20f) * TargetFlammable.Mass/100;
            // clamp it to a minimum so that a tiny object won't be silent
            volume = Mathf.Max(volume, MinBurningVolume);
            return volume;
        }

        /// <summary>
        /// Immediately start playing the burning audio
        /// </summary>
        public void StartAudio()
        {
            var volume = CalculateCurrentVolume();

            // Any other fire type plays nothing and leaves _playSoundResult as it was.
            switch (TargetFlammable.CurrentFireType)
            {
                case FlammableObject.FireType.Normal:
                    _playSoundResult = MasterAudio.PlaySound3DAtTransform(MasterAudioNormalFireName, _transform, volume);
                    break;
                case FlammableObject.FireType.Liquid:
                    _playSoundResult = MasterAudio.PlaySound3DAtTransform(MasterAudioLiquidFireName, _transform, volume);
                    break;
                case FlammableObject.FireType.Electrical:
                    _playSoundResult = MasterAudio.PlaySound3DAtTransform(MasterAudioElectricFireName, _transform, volume);
                    break;
            }

            // False means MasterAudio gave no variation, and HandleVariationReleased retries
            // later.
            _receivedVariation = _playSoundResult != null && _playSoundResult.ActingVariation != null;
            _playingAudioType = TargetFlammable.CurrentFireType;
        }


        /// <summary>
        /// Immediately stop playing the burning audio
        /// </summary>
        public void StopAudio()
        {
            if (_playSoundResult != null && _playSoundResult.ActingVariation != null)
            {
                _playSoundResult.ActingVariation.Stop(false);
                _playSoundResult = null;
                // Let any listeners know that the audio variation is free, so that they may join it
                VariationReleased();
            }

            // Reset even when nothing was playing, so the next StartAudio always records the
            // current type.
            _playingAudioType = FlammableObject.FireType.None;
        }
    }
}
