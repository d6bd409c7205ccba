/*
 * Wraps a weighted pool of mission ids, each added at weight 1. After every draw it shifts all
 * weights by OnRandomWeightDelta and then resets the drawn id to NewWeightForSelected. With the
 * defaults (delta 1, reset 0), a mission that was just drawn is excluded from the next draw, and
 * missions not drawn recently become more likely. The chosen id is turned into mission data
 * through MissionContainer.Instance.
 */
namespace Fragment.R2.SpawnSystem
{
    public class RandomMissionPool
    {
        private readonly WeightedRandomPool<int> _randomPool = new WeightedRandomPool<int>();
        private int _newWeightForSelected;
        private int _onRandomWeightDelta = 1;


        public RandomMissionPool(MissionPool missions)
        {
            foreach (int missionId in missions.Missions)
            {
                _randomPool.AddElement(missionId);
            }
        }

        public int NewWeightForSelected
        {
            get { return _newWeightForSelected; }
            set { _newWeightForSelected = value; }
        }

        public int OnRandomWeightDelta
        {
            get { return _onRandomWeightDelta; }
            set { _onRandomWeightDelta = value; }
        }

        private MissionContainer MissionContainer
        {
            get { return MissionContainer.Instance; }
        }

        public bool HasAvailableMissions
        {
            get { return _randomPool.HasAvailableElements(); }
        }


        public void AdjustWeights(int delta)
        {
            _randomPool.AdjustAllWeights(delta);
        }

        public MissionData GetRandomMission()
        {
            if (!_randomPool.HasAvailableElements())
                return null;

            int missionId = _randomPool.GetRandomElement();

            // Adjusting before SetWeight makes the chosen id end at exactly NewWeightForSelected
            // rather than that value plus the delta. Example: weights {1,1,1} with the second id
            // drawn become {2,2,2}, then {2,0,2}.
            _randomPool.AdjustAllWeights(OnRandomWeightDelta);
            _randomPool.SetWeight(missionId, NewWeightForSelected);

            return MissionContainer.GetMissionInstanceData(missionId);
        }
    }
}
