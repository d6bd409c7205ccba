/*
 * Defines injury levels, each with an upper health limit, and loads them from a Resources asset.
 * GetInjuryLevel returns the level with the smallest limit that is still at least the given
 * health, or null if none qualifies.
 */
using System;
using System.Collections.Generic;
using Fragment.Utility;
using JetBrains.Annotations;
using UnityEngine;

namespace Fragment.R2
{
    [Serializable]
    public class StaffInjuryLevel
    {
        public string Description;
        /// <summary>
        /// Upper bound of health for this level; GetInjuryLevel compares against it with &lt;=.
        /// </summary>
        public float HealthLimit;

        [TimeField] public int InjuryTime;
        public float ChanceOfDeath;
    }

    public class StaffInjurySettings : ScriptableObject
    {
        public const string AssetPath = "Scriptable Objects/StaffInjurySettings";

        [SerializeField] private List<StaffInjuryLevel> _injuryLevels;

        private static StaffInjurySettings _instance;


        private void OnEnable()
        {
            _injuryLevels = _injuryLevels ?? new List<StaffInjuryLevel>();
        }

        [CanBeNull]
        public static StaffInjuryLevel GetInjuryLevel(float health)
        {
            if (_instance == null)
            {
                // The asset is loaded on the first call and cached in the static field for later
                // calls.
                _instance = Resources.Load<StaffInjurySettings>(AssetPath);
            }

            var list = _instance._injuryLevels;

            StaffInjuryLevel result = null;
            var minLimit = float.PositiveInfinity;

            // Example: limits 100, 50 and 20 with health 30 give the level with limit 50, and
            // health 120 matches none, so the result is null. With equal limits the first one in
            // list order wins, because the second comparison is strict.
            for (int i = 0; i < list.Count; i++)
            {
                var level = list[i];
                if (health <= level.HealthLimit && level.HealthLimit < minLimit) //find level with minimal suitable health limit
                {
                    minLimit = level.HealthLimit;
                    result = level;
                }
            }

            return result;
        }
    }
}
