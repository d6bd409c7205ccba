namespace Fragment.R2.Map
{
    /// <summary>
    /// Published on the map when back from a mission that has ended.
    /// </summary>
    public class ResetMissionMessage
    {
    }
}
