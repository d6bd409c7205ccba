namespace Fragment
{
    /// <summary>
    /// A unit, tool or other piece of game data that a mediator can show.
    /// </summary>
    public interface IModel
    {
        void Reset();
    }
}
