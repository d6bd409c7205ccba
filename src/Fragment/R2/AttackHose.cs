namespace Fragment.R2
{
    /// <summary>
    /// Hose from a pump to a nozzle at the fire.
    /// </summary>
    public class AttackHose : Hose
    {
    }
}
