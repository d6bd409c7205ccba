using UnityEngine;

namespace Assets.Scripts.Interfaces
{
    /// <summary>
    /// Something the player can have highlighted; InitTargetHighlight readies Highlight.
    /// </summary>
    public interface IHighlightTarget
    {
        Color HighlightColor { get; }

        TargetHighlight Highlight { get; }

        void InitTargetHighlight();
    }
}
