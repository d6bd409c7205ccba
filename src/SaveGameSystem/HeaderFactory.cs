namespace SaveGameSystem
{
    /// <summary>
    /// Makes a plain SaveHeader stamped with the current time.
    /// </summary>
    public class HeaderFactory : IHeaderFactory
    {
        public SaveHeader GetHeaderInstance(string description)
        {
            return new SaveHeader(description);
        }
    }
}
