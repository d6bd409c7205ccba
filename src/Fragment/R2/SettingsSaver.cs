/*
 * Keeps settings in Unity's PlayerPrefs and adds bools and enums to its ints, floats and strings.
 * Bools are stored as 1 or 0, enums as their names, and each getter returns its default when the
 * key is missing.
 */
using System;
using UnityEngine;

namespace Fragment.R2
{
    /// <summary>
    /// Reads and writes the player's settings in PlayerPrefs; a missing key gives the default.
    /// </summary>
    public static class SettingsSaver
    {
        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            // Any nonzero stored int reads as true.
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        /// <summary>
        /// Stored by name, so reordering the enum keeps saved values.
        /// </summary>
        public static void SetEnum<T>(string key, T value) where T : struct
        {
            PlayerPrefs.SetString(key, value.ToString());
        }

        public static T GetEnum<T>(string key, T defaultValue) where T : struct
        {
            T value;
            // A missing key reads as an empty string, which fails to parse, as does a name no
            // longer in the enum; both return defaultValue.
            return Enum.TryParse(PlayerPrefs.GetString(key, string.Empty), out value) ? value : defaultValue;
        }
    }
}
