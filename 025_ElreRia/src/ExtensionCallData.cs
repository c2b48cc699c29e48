using VeldeVo;

namespace ElreRia
{
    //This type should be passed to the CAD_EXTENSION_INTERFACE which is in the CAD extension project
    public class ExtensionCallData
    {
        /// <summary>
        /// Public fields, with defaults so a new instance is usable without setup. CADSoftware
        /// defaults to Revit.
        /// </summary>
        public bool HasFinished=false;
        public string ResultValue = "";
        public string SupplierGuid = "";
        public ConstsAndEnums.CADSoftware CADSoftware = ConstsAndEnums.CADSoftware.Revit;
        public string Parameters = "";
        public string DllFilePath = "";
    }
}
