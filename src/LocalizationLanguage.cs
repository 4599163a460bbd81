/// <summary>
/// Language options for localization, listed as English and China.
/// </summary>
public enum LocalizationLanguage
{
    English,
    China
}
