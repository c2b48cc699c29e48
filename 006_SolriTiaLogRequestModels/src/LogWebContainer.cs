using System.Linq;

namespace SolriTia.LogRequestModels
{
    /// <summary>
    /// Model passed to the Logger service when a manufacturer downloads their content from the web interface
    /// </summary>
    public class LogWebContainer
    {
        /// <summary>
        /// GUID of the person who has downloaded
        /// </summary>
        public string UserGUID { get; set; }
        /// <summary>
        /// GUID of their company
        /// </summary>
        public string GUID { get; set; }
        /// <summary>
        /// Platform where the content has been downloaded: Either "GSM" or "LCF"
        /// </summary>
        public string Extension { get; set; }
    }

}
