/*
 * Paramedic talent whose multiply-type block scales healing power by 1.2 when merged; all other
 * factors are 1, so health, salary, setup, carry, transfer and revival stay unchanged.
 */
namespace Fragment.Pathfinding.UnitStats.Talents.Paramedic
{
    public class EMSBTraining : Talent
    {
        public EMSBTraining()
            : base("PARAMEDIC_TALENT_RANK_3_A", "PARAMEDIC_TALENT_INFO_3_A",
                    new ParamedicStats[]
                    {
                        new ParamedicStats(1f, 1, 1f, 1f, 1.2f, 1f, 1f, StatsMergeType.multiply)
                    })
        { }

        public override string SpriteName
        {
            get
            {
                return "talent_paramedic5";
            }
        }
    }
}
