/// <summary>
/// Whether a target is being acted on.
/// </summary>
public enum TargetState
{
    Off,
    On
}
