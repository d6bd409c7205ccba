using System;

namespace SaveGameSystem
{
    /// <summary>
    /// Marks a field that is never saved: a restored object keeps the value its constructor gave it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ExcludeFromSaveAttribute : Attribute
    {
    }
}
