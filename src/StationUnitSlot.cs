/// <summary>
/// A place in the station scene where a unit's view stands; its camera values are those the
/// camera takes when the unit there is selected.
/// </summary>
public class StationUnitSlot : StationCameraTarget
{
}
