using UnityEngine;

/// <summary>
/// Marks a field shown as a choice among the values of the given enum.
/// </summary>
public class EnumAttribute : PropertyAttribute
{
    public readonly System.Type EnumType;

    public EnumAttribute(System.Type enumType)
    {
        EnumType = enumType;
    }
}
