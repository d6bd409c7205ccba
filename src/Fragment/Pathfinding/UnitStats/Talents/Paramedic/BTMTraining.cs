/*
 * Paramedic talent whose multiply-type block scales setup speed by 1.2 when merged; all other
 * factors are 1, so health, salary and the paramedic stats stay unchanged.
 */
namespace Fragment.Pathfinding.UnitStats.Talents.Paramedic
{
    public class BTMTraining : Talent
    {
        public BTMTraining()
            : base("PARAMEDIC_TALENT_RANK_2_B", "PARAMEDIC_TALENT_INFO_2_B",
                    new ParamedicStats[]
                    {
                        new ParamedicStats(1f, 1, 1.2f, 1f, 1f, 1f, 1f, StatsMergeType.multiply)
                    })
        { }

        public override string SpriteName
        {
            get
            {
                return "talent_paramedic4";
            }
        }
    }
}
