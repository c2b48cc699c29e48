/*
 * Plain data holder with one settable string identifier for each log material entry.
 */
namespace SolriTia.LogRequestModels {
    public class LogMaterialData {
        public string GUID { get; set; }
    }
}
