namespace Fragment.R2.Tutorials
{
    /// <summary>
    /// What a tutorial mission highlights for the player.
    /// </summary>
    public class TutorialHighlightManager : IManager
    {
        public void CleanUp()
        {
        }
    }
}
