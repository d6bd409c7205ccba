/*
 * Paramedic stat block that extends the shared staff stats with carry speed, healing power,
 * transfer speed and revival chance. Merge lets the base combine health, salary and setup speed
 * using the incoming block's merge type. It then applies that same type to the four extra fields,
 * but only when the incoming block is also a ParamedicStats. Equals and GetHashCode extend the
 * base versions with those four fields.
 */
namespace Fragment.Pathfinding.UnitStats
{
    public class ParamedicStats : StaffStats
    {
        /// <summary>
        /// Health, salary and setupSpeed go to the base; the remaining four values are stored here.
        /// </summary>
        public ParamedicStats(float health, int salary, float setupSpeed, float carrySpeed,
                            float healingPower, float transferSpeed, float revivalChance,
                            StatsMergeType mergeType = StatsMergeType.overwrite)
            : base(health, salary, setupSpeed, mergeType)
        {
            CarrySpeed = carrySpeed;
            HealingPower = healingPower;
            TransferSpeed = transferSpeed;
            RevivalChance = revivalChance;
        }

        /// <summary>
        /// The implicit base constructor sets the add merge type and zero shared stats, so adding
        /// this all-zero block to another changes nothing.
        /// </summary>
        public ParamedicStats()
        {
            CarrySpeed = 0f;
            HealingPower = 0f;
            TransferSpeed = 0f;
            RevivalChance = 0f;
        }

        public float CarrySpeed
        {
            get; private set;
        }

        public float HealingPower
        {
            get; private set;
        }

        public float TransferSpeed
        {
            get; private set;
        }

        public float RevivalChance
        {
            get; private set;
        }

        public override void Merge(StaffStats stats)
        {
            base.Merge(stats);

            // A plain StaffStats, or null, stops here, after only the shared fields have been
            // merged.
            if (!(stats is ParamedicStats))
            {
                return;
            }

            switch (stats.MergeType)
            {
                case StatsMergeType.overwrite:
                    OverwriteStats(stats as ParamedicStats);
                    break;
                case StatsMergeType.add:
                    AddStats(stats as ParamedicStats);
                    break;
                // Talents use this case with factors near 1: a revival factor of 1.5 turns a
                // revival chance of 0.2 into 0.3.
                case StatsMergeType.multiply:
                    MultiplyStats(stats as ParamedicStats);
                    break;
                default:
                    break;
            }
        }

        private void OverwriteStats(ParamedicStats stats)
        {
            CarrySpeed = stats.CarrySpeed;
            HealingPower = stats.HealingPower;
            TransferSpeed = stats.TransferSpeed;
            RevivalChance = stats.RevivalChance;
        }

        private void AddStats(ParamedicStats stats)
        {
            CarrySpeed += stats.CarrySpeed;
            HealingPower += stats.HealingPower;
            TransferSpeed += stats.TransferSpeed;
            RevivalChance += stats.RevivalChance;
        }

        private void MultiplyStats(ParamedicStats stats)
        {
            CarrySpeed *= stats.CarrySpeed;
            HealingPower *= stats.HealingPower;
            TransferSpeed *= stats.TransferSpeed;
            RevivalChance *= stats.RevivalChance;
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }

            ParamedicStats pStats = obj as ParamedicStats;

            // Also rejects a plain StaffStats even when its shared fields match.
            if (pStats == null ||
               CarrySpeed != pStats.CarrySpeed ||
               HealingPower != pStats.HealingPower ||
               TransferSpeed != pStats.TransferSpeed ||
               RevivalChance != pStats.RevivalChance)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Truncation makes values below 1, such as a revival chance of 0.3, add 0 to the hash;
            // stats that Equals treats as equal still hash alike.
            return base.GetHashCode() ^
                   (int)CarrySpeed ^
                   (int)HealingPower ^
                   (int)TransferSpeed ^
                   (int)RevivalChance;
        }
    }
}
