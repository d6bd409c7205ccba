/// <summary>
/// Offer of two talents for reaching a staff rank at a set experience, with an optional receiving
/// staff member. An upgrade counts as taken once TakenTalent is non-null. IsAvailable requires the
/// upgrade to be untaken and the given staff's experience to be at or above RequiredExperience,
/// e.g. 150 against 150 qualifies.
/// </summary>
public class RankUpgrade
{
    public Talent Talent1;
    public Talent Talent2;
    public Staff ReceivingStaff;

    public Staff.Rank StaffRank;
    public float RequiredExperience;

    private Talent _takenTalent;

    public RankUpgrade(Talent talent1, Talent talent2, 
        Staff.Rank staffRank, float requiredExperience, Staff receivingStaff = null)
    {
        Talent1 = talent1;
        Talent2 = talent2;
        StaffRank = staffRank;
        RequiredExperience = requiredExperience;
        ReceivingStaff = receivingStaff;

        _takenTalent = null;
    }

    public Talent TakenTalent
    {
        get
        {
            return _takenTalent;
        }

        set
        {
            _takenTalent = value;
        }
    }

    public bool IsRankTaken()
    {
        return _takenTalent != null;
    }

    public bool IsAvailable(Staff staff)
    {
        return !IsRankTaken() && staff.Experience >= RequiredExperience;
    }
};
