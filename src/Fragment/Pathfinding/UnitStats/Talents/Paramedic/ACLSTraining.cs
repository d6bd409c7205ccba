/*
 * Paramedic talent granting a resuscitate command; its single zero-valued add-type StaffStats
 * block leaves every stat unchanged when merged.
 */
namespace Fragment.Pathfinding.UnitStats.Talents.Paramedic
{
    public class ACLSTraining : Talent
    {
        public ACLSTraining()
            : base("PARAMEDIC_TALENT_RANK_3_B", "PARAMEDIC_TALENT_INFO_3_B",
                    new StaffStats[] { new StaffStats() },
                    new UnitCommand[] { new ResuscitateCommand() })
        { }

        public override string SpriteName
        {
            get
            {
                return "talent_paramedic6";
            }
        }
    }
}
