using System;

/// <summary>
/// The language of the texts; views listen for its change.
/// </summary>
public static class Language
{
    public static event Action<LanguageCode> LanguageChanged;
}
