/// <summary>
/// The languages of the localization table; each member's name is its column.
/// </summary>
public class LocalizationLanguage
{
    public enum ELanguage
    {
        en,
        fr,
        de,
        es,
        jp,
        cn,
        kr,
    }

    public static void SwitchLanguage(ELanguage language)
    {
        Localization.language = language.ToString();
    }
}
