namespace Fragment.R2.PlayerProgression
{
    /// <summary>
    /// Something the progression unlocks, as the unlock UI lists it.
    /// </summary>
    public interface IUnlockable
    {
        string Name { get; }

        string Description { get; }

        string GUIPicture { get; }
    }
}
