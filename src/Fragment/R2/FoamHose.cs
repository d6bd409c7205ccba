namespace Fragment.R2
{
    /// <summary>
    /// Hose carrying foam mixed into the water.
    /// </summary>
    public class FoamHose : Hose
    {
    }
}
