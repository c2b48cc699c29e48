/*
 * Bundles an array of LogMaterialData entries with a single user identifier string.
 */
namespace SolriTia.LogRequestModels {
    public class LogMaterialContainer {
        /// <summary>
        /// No initializer, so this stays null until a caller assigns it.
        /// </summary>
        public LogMaterialData[] Logs { get; set; }

        public string UserGUID { get; set; }
    }
}
