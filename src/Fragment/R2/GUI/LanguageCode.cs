/// <summary>
/// The languages the texts are written in.
/// </summary>
public enum LanguageCode
{
    English
}
