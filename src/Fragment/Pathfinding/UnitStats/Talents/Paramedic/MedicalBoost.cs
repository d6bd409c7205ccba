/*
 * Paramedic talent whose multiply-type block scales setup speed and carry speed by 1.2 when
 * merged, e.g. a carry speed of 2 becomes 2.4, while the other stats stay unchanged.
 */
namespace Fragment.Pathfinding.UnitStats.Talents.Paramedic
{
    public class MedicalBoost : Talent
    {
        public MedicalBoost()
            : base("PARAMEDIC_TALENT_RANK_5_A", "PARAMEDIC_TALENT_INFO_5_A",
                    new ParamedicStats[]
                    {
                        new ParamedicStats(1f, 1, 1.2f, 1.2f, 1f, 1f, 1f, StatsMergeType.multiply)                        
                    })
        { }

        public override string SpriteName
        {
            get
            {
                return "talent_paramedic9";
            }
        }
    }
}
