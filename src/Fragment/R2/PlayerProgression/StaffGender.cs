/// <summary>
/// The two genders a staff member can have.
/// </summary>
public enum StaffGender
{
    Male,
    Female
}
