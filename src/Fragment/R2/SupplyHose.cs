namespace Fragment.R2
{
    /// <summary>
    /// Hose bringing water from a source to a pump.
    /// </summary>
    public class SupplyHose : Hose
    {
    }
}
