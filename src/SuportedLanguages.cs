/// <summary>
/// Language codes, with UNDETECTED listed first so it is the default value zero.
/// </summary>
public enum SuportedLanguages
    {
        UNDETECTED,EN,FR,ES,DE,IT,RU,ZH,AR
    }
