using Fragment.R2.PlayerProgression;
using UnityEngine;

/// <summary>
/// What the GUI views share: portrait sizes, staff type sprites and the one tooltip.
/// </summary>
public static class GUIHelper
{
    /// <summary>
    /// Seconds the pointer rests on a widget before its tooltip shows.
    /// </summary>
    public const float TooltipDelay = 0.5f;

    private static UILabel _tooltip;

    /// <summary>
    /// Each size has its own portrait sprite, named after the picture with the size as suffix.
    /// </summary>
    public enum PortraitSize
    {
        Small,
        Medium,
        Huge
    }

    public static string GetLargeTypeSprite(StaffTemplate.Type type)
    {
        return GetTypeSprite(type, "large");
    }

    public static string GetSmallTypeSprite(StaffTemplate.Type type)
    {
        return GetTypeSprite(type, "small");
    }

    /// <summary>
    /// Shows the text in the tooltip label, made under the system objects the first time. A max
    /// width of 0 leaves the label's width as it is.
    /// </summary>
    public static void ShowTooltip(string text, int maxWidth, int lineCount)
    {
        if (_tooltip == null)
        {
            _tooltip = new GameObject("Tooltip").AddComponent<UILabel>();
            _tooltip.transform.parent = Config.GetSystemObjectsParent();
        }

        _tooltip.text = text;
        if (maxWidth > 0)
        {
            _tooltip.width = maxWidth;
        }

        _tooltip.maxLineCount = lineCount;
        _tooltip.enabled = true;
    }

    public static void HideTooltip()
    {
        if (_tooltip != null)
        {
            _tooltip.enabled = false;
        }
    }

    /// <summary>
    /// The type icons are named after the staff type with the size as suffix.
    /// </summary>
    private static string GetTypeSprite(StaffTemplate.Type type, string size)
    {
        return "type_" + type.ToString().ToLowerInvariant() + "_" + size;
    }
}
