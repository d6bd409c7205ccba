namespace Fragment
{
    /// <summary>
    /// Asks the music to be muted or unmuted, whichever it is not.
    /// </summary>
    public class ToggleMusicMessage
    {
    }
}
