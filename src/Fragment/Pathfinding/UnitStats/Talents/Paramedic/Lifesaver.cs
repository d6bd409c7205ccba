/*
 * Paramedic talent whose multiply-type block, when merged, scales carry speed and transfer speed
 * by 1.2 and revival chance by 1.5, e.g. a revival chance of 0.2 becomes 0.3.
 */
namespace Fragment.Pathfinding.UnitStats.Talents.Paramedic
{
    public class Lifesaver : Talent
    {
        public Lifesaver()
            : base("PARAMEDIC_TALENT_RANK_5_B", "PARAMEDIC_TALENT_INFO_5_B",
                    new ParamedicStats[]
                    {
                        new ParamedicStats(1f, 1, 1f, 1.2f, 1f, 1.2f, 1.5f, StatsMergeType.multiply)
                    })
        { }

        public override string SpriteName
        {
            get
            {
                return "talent_paramedic10";
            }
        }
    }
}
