/// <summary>
/// The place from which staff act on the door of an access point; its indicator marks it.
/// </summary>
public class AccessPointTarget : ActionTarget
{
    public Door RelatedDoor;
    public AccessPointIndicator Indicator;
}
