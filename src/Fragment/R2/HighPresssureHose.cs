namespace Fragment.R2
{
    /// <summary>
    /// Narrow hose under high pressure.
    /// </summary>
    public class HighPresssureHose : Hose
    {
    }
}
