/*
 * Paramedic talent with no stat block and no commands; it shares its text keys and sprite with
 * MedicalBoost.
 */
namespace Fragment.Pathfinding.UnitStats.Talents.Paramedic
{
    public class MMMSSpecialist : Talent
    {
        public MMMSSpecialist()
            : base("PARAMEDIC_TALENT_RANK_5_A", "PARAMEDIC_TALENT_INFO_5_A", null)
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
