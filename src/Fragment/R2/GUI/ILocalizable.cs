/// <summary>
/// A view whose texts are rebuilt when the language changes.
/// </summary>
public interface ILocalizable
{
    void OnLanguageChanged(LanguageCode code);
}
