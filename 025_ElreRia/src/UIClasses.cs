/*
 * Names the UI tab values; None is the default zero value.
 */
namespace ElreRia
{
    public enum UITab
    {
        None,
        Documents,
        SavedConfigurations,
        Configurator,
        NotDefined,
        /// <summary>
        /// As the last member, Size equals 5, the count of the members above it.
        /// </summary>
        Size
    }
}
