/*
 * Paramedic talent whose multiply-type block scales setup speed by 1.2 when merged, the same
 * factors as BTMTraining; all other factors are 1, so those stats stay unchanged.
 */
namespace Fragment.Pathfinding.UnitStats.Talents.Paramedic
{
    public class FirstResponderTraining : Talent
    {
        public FirstResponderTraining()
            : base("PARAMEDIC_TALENT_RANK_1_A", "PARAMEDIC_TALENT_INFO_1_A",
                    new ParamedicStats[]
                    {
                        new ParamedicStats(1f, 1, 1.2f, 1f, 1f, 1f, 1f, StatsMergeType.multiply)
                    })
        { }

        public override string SpriteName
        {
            get
            {
                return "talent_paramedic1";
            }
        }
    }
}
