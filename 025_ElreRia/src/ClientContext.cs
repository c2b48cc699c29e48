using VeldeVo;

namespace ElreRia
{
    /// <summary>
    /// Context information about the current client and product version
    /// Implements IRuntimeLanguage to provide current language to the library
    /// </summary>
    public class ClientContext : IRuntimeLanguage
    {
        /// <summary>
        /// Public fields with no defaults, so each is null until assigned.
        /// </summary>
        public string _supplierGuid;
        public string _itemGuid;
        public string _localization;

        /// <summary>
        /// Every string property starts non-null, so a bare instance has empty names, language "en"
        /// and strategy "release" without any further setup.
        /// </summary>
        public ClientContext() { }

        /// <summary>
        /// Name of the client application
        /// </summary>
        public string ClientApplicationName { get; set; } = "";

        /// <summary>
        /// Product version currently being used
        /// </summary>
        public string ProductVersionName { get; set; } = "";

        /// <summary>
        /// Market package
        /// </summary>
        public string Package { get; set; } = "";

        /// <summary>
        /// Current language code (IRuntimeLanguage implementation)
        /// </summary>
        public string CurrentLanguageCode { get; set; } = "en";

        /// <summary>
        /// Export date (will be converted to dd.mm.yyyy)
        /// </summary>
        public string ExportDate { get; set; } = "";
        
        /// <summary>
        /// Strategy version for documents ("release" or "testing")
        /// </summary>
        public string StrategyVersion { get; set; } = "release";
    }
}
