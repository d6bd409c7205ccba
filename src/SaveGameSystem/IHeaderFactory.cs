namespace SaveGameSystem
{
    /// <summary>
    /// Makes the header of a new save.
    /// </summary>
    public interface IHeaderFactory
    {
        SaveHeader GetHeaderInstance(string description);
    }
}
