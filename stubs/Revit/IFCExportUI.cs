// Plain stand-in for the Revit IFC exporter's UI assembly, written from the calls of this project's
// Revit plug-in (002): the session's export configuration keeps the values set on it.
namespace BIM.IFC.Export.UI
{
    public class IFCExportConfiguration
    {
        private static readonly IFCExportConfiguration _inSession = new IFCExportConfiguration();

        private IFCExportConfiguration() { }

        public static IFCExportConfiguration GetInSession() { return _inSession; }

        public bool ExportUserDefinedPsets { get; set; }
        public string ExportUserDefinedPsetsFileName { get; set; } = "";
    }
}
