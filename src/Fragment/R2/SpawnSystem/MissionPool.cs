/*
 * Asset holding a list of mission ids; OnEnable turns a null array into an empty one so readers
 * can enumerate it without a null check.
 */
using UnityEngine;

namespace Fragment.R2.SpawnSystem
{
    public class MissionPool : ScriptableObject
    {
        [MissionIdField]
        public int[] Missions;

        protected void OnEnable()
        {
            Missions = Missions ?? new int[0];
        }
    }
}
