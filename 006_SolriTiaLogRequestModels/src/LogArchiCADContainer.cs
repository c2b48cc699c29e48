namespace SolriTia.LogRequestModels
{
    /// <summary>
    /// Model passed to the Logger service when a user uses the ArchiCAD plugin
    /// </summary>
    public class LogArchiCADContainer
    {
        /// <summary>
        /// Email of the person who is using the plugin
        /// </summary>
        public string UserEmail { get; set; }
        /// <summary>
        /// GUID of their company
        /// </summary>
        public string SupplierGUID { get; set; }
    }

}
