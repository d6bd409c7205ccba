/*
 * Paramedic talent whose multiply-type block has every factor at 1, so merging it leaves every
 * stat exactly as it was and the talent changes no numbers.
 */
namespace Fragment.Pathfinding.UnitStats.Talents.Paramedic
{
    public class SARTraining : Talent
    {
        public SARTraining()
            : base("PARAMEDIC_TALENT_RANK_1_B", "PARAMEDIC_TALENT_INFO_1_B",
                    new ParamedicStats[]
                    {
                        new ParamedicStats(1f, 1, 1f, 1f, 1f, 1f, 1f, StatsMergeType.multiply)                       
                    })
        { }

        public override string SpriteName
        {
            get
            {
                return "talent_paramedic2";
            }
        }
    }
}
