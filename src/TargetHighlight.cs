using UnityEngine;

/// <summary>
/// The highlight drawn round a target object; it keeps whether it is on and in which colour.
/// </summary>
public class TargetHighlight : MonoBehaviour
{
    public bool IsHighlighted { get; private set; }

    public Color Color { get; private set; }

    public void StartHighlight(Color color)
    {
        Color = color;
        IsHighlighted = true;
    }

    public void StopHighlight()
    {
        IsHighlighted = false;
    }
}
