namespace VeldeVo
{
    /// <summary>
    /// Gives the library the language the client currently runs in.
    /// </summary>
    public interface IRuntimeLanguage
    {
        string CurrentLanguageCode { get; }
    }
}
