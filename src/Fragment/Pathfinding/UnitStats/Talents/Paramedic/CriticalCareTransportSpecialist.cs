/*
 * Paramedic talent whose multiply-type block scales transfer speed by 1.2 when merged; all other
 * factors are 1, so health, salary, setup, carry, healing and revival stay unchanged.
 */
namespace Fragment.Pathfinding.UnitStats.Talents.Paramedic
{
    public class CriticalCareTransportSpecialist : Talent
    {
        public CriticalCareTransportSpecialist()
            : base("PARAMEDIC_TALENT_RANK_4_B", "PARAMEDIC_TALENT_INFO_4_B",
                    new ParamedicStats[]
                    {
                        new ParamedicStats(1f, 1, 1f, 1f, 1f, 1.2f, 1f, StatsMergeType.multiply)
                    })
        { }

        public override string SpriteName
        {
            get
            {
                return "talent_paramedic8";
            }
        }
    }
}
