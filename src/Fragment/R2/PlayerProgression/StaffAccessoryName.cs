/// <summary>
/// An accessory of a staff member's look (beard, hairstyle, moustache, glasses).
/// </summary>
public enum StaffAccessoryName
{
    None
}
