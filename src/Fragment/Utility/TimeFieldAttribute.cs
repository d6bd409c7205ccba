using UnityEngine;

namespace Fragment.Utility
{
    /// <summary>
    /// Marks a whole number of seconds, for the inspector to show as minutes and seconds.
    /// </summary>
    public class TimeFieldAttribute : PropertyAttribute
    {
    }
}
