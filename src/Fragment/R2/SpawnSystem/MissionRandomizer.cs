/*
 * Picks a mission in two weighted stages: first a pool by its configured weight, then a mission
 * from that pool's own weighted draw. Init builds the outer pool from the serialized settings, and
 * GetRandomMission runs Init itself on first use if it has not been called.
 */
using System;
using Fragment;
using UnityEngine;

namespace Fragment.R2.SpawnSystem
{
    [Serializable]
    public class MissionRandomizer
    {
        public PoolSettings[] MissionPools;

        private WeightedRandomPool<RandomMissionPool> _missionPools;

        public void Init()
        {
            _missionPools = new WeightedRandomPool<RandomMissionPool>();

            foreach (PoolSettings settings in MissionPools)
            {
                _missionPools.AddElement(new RandomMissionPool(settings.Pool), settings.Weight);
            }
        }

        public MissionData GetRandomMission()
        {
            if (_missionPools == null)
            {
                Init();
            }

            // Returns null when no pool has a positive weight, which includes an empty
            // MissionPools array.
            if (!_missionPools.HasAvailableElements())
            {
                return null;
            }

            RandomMissionPool pool = _missionPools.GetRandomElement();
            return pool.GetRandomMission();
        }

        [Serializable]
        public class PoolSettings
        {
            public MissionPool Pool;
            /// <summary>
            /// Defaults to 1; a weight of zero or below keeps the pool from ever being picked.
            /// </summary>
            public int Weight = 1;
        }
    }
}
