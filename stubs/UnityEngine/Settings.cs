// Stand-in for the Unity engine (4.x API), not the engine itself: quality and audio settings, which
// keep the values given.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
    }

    public static class QualitySettings
    {
        static int _level = 3;

        public static int vSyncCount { get; set; } = 1;

        public static int GetQualityLevel()
        {
            return _level;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            _level = index;
        }
    }

    public enum AudioSpeakerMode
    {
        Raw,
        Mono,
        Stereo,
        Quad,
        Surround,
        Mode5point1,
        Mode7point1,
        Prologic
    }

    public static class AudioSettings
    {
        public static AudioSpeakerMode speakerMode { get; set; } = AudioSpeakerMode.Stereo;
        /// <summary>
        /// Fixed here; Unity reports what the audio driver supports.
        /// </summary>
        public static AudioSpeakerMode driverCaps { get { return AudioSpeakerMode.Mode7point1; } }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }
}
