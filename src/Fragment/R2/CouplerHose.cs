namespace Fragment.R2
{
    /// <summary>
    /// Hose from a coupler on to the next point.
    /// </summary>
    public class CouplerHose : Hose
    {
    }
}
