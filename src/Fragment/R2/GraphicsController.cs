using UnityEngine;
using Fragment.Utility.ScreenControl;
using System;
using System.Collections.Generic;

namespace Fragment.R2
{
    /// <summary>
    /// Monoloith class for handling graphics-related actions and supporting historically singleton access from other areas of the codebase.
    /// </summary>
    public static class GraphicsController
    {
        static GraphicsController()
        {
            InitScreenController();
            _postEffects = PostEffectSettings.Instance;
            Screen.ScreenChanged += OnScreenChanged;
        }

        /// <summary>
        /// An event that fires when the game's screen/window state has changed.
        /// </summary>
        public static event Action ScreenChanged;

        /// <summary>
        /// An event that fires when the game's preferred qulity setting has been changed.
        /// </summary>
        public static event Action QualityChanged;

        /// <summary>
        /// Gets the current <see cref="IScreenController"/> being used.
        /// </summary>
        public static IScreenController Screen { get; private set; }

        /// <summary>
        /// Gets or Sets if VSync is enabled.
        /// </summary>
        public static bool VSyncOn
        {
            // Any vSyncCount above zero reads as on. Setting true always writes 1, so a count of 2
            // becomes 1 once it is written back.
            get { return QualitySettings.vSyncCount > 0; }
            set { QualitySettings.vSyncCount = value ? 1 : 0; }
        }

        /// <summary>
        /// Gets or Sets the current quality level of the game by QualitySetting's index.
        /// </summary>
        public static int QualityLevel
        {
            get
            { return QualitySettings.GetQualityLevel(); }
            set
            {
                // Quality changes are applied right away. QualityChanged is raised on every set,
                // even when the level is unchanged.
                QualitySettings.SetQualityLevel(value, applyExpensiveChanges: true);
                if (QualityChanged != null)
                    QualityChanged();
            }
        }

        /// <summary>
        /// Gets the post-effect settings to use.
        /// </summary>
        public static IEnumerable<PostEffect> PostEffects { get { return _postEffects.Effects; } }

        /// <summary>
        /// Triggered the saving the current graphics settings.
        /// </summary>
        public static void SaveSettings()
        {
            var resolution = Screen.Resolution;

            SettingsSaver.SetEnum("SCREEN_MODE", Screen.CurrentMode);
            SettingsSaver.SetInt("SCREEN_WIDTH", resolution.width);
            SettingsSaver.SetInt("SCREEN_HEIGHT", resolution.height);
            SettingsSaver.SetBool("SCREEN_VSYNC", VSyncOn);
            SettingsSaver.SetInt("QUALITY_LEVEL", QualitySettings.GetQualityLevel());

            foreach(var effect in PostEffects)
                SettingsSaver.SetBool("EFFECT_" + effect.SaveKey, effect.IsEnabled);
        }

        /// <summary>
        /// Triggers the restoration of graphics settings from settings saved.
        /// </summary>
        public static void RestoreSettings()
        {
            // With nothing saved, the defaults are windowed mode, the current window size, the
            // current vsync state and the current quality level.
            var mode = SettingsSaver.GetEnum("SCREEN_MODE", ScreenModes.Windowed);
            var width = SettingsSaver.GetInt("SCREEN_WIDTH", UnityEngine.Screen.width);
            var height = SettingsSaver.GetInt("SCREEN_HEIGHT", UnityEngine.Screen.height);

            Screen.SetScreen(mode, width, height, 0);
            VSyncOn = SettingsSaver.GetBool("SCREEN_VSYNC", QualitySettings.vSyncCount != 0);
            // This goes through the property, so QualityChanged fires and QualityEffect objects
            // re-check their level.
            QualityLevel = SettingsSaver.GetInt("QUALITY_LEVEL", QualityLevel);

            // Unsaved effects default to enabled. Each set raises StatusChanged, so any active
            // PostEffectStatusManager toggles its components immediately.
            foreach(var effect in PostEffects)
                effect.IsEnabled =
                    SettingsSaver.GetBool("EFFECT_" + effect.SaveKey, true);
        }

        private static readonly PostEffectSettings _postEffects;

        private static void InitScreenController()
        {
            Screen = new WindowsScreenController();
        }

        private static void OnScreenChanged() { if(ScreenChanged != null) ScreenChanged(); }
    }
}
