/// <summary>
/// What the GUI views share: portrait sizes.
/// </summary>
public static class GUIHelper
{
    /// <summary>
    /// Each size has its own portrait sprite, named after the picture with the size as suffix.
    /// </summary>
    public enum PortraitSize
    {
        Small,
        Medium,
        Huge
    }
}
