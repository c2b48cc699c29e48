/*
 * Event arguments describing one insertion request: the file to insert, its alternative and
 * structural type, the supplier and item it comes from, and property values to apply. Flags
 * control unique type naming, update mode, and reopening the UI afterwards.
 */
using System;
using System.Collections.Generic;
using VeldeVo;

namespace ElreRia
{
    public class InsertRequestEventArgs : EventArgs
    {
        public InsertRequestEventArgs()
        {
            // Only this flag is assigned, and false is already its default. All other properties
            // keep their type defaults: null, 0, false, or the enum's zero value.
            GenerateUniqueTypeName = false;
        }

        public string FullFilename { get; set; }
        public Alternative.AlternativeTypes AlternativeType { get; set; }
        public string TypeName { get; set; }
        public string SupplierGUID { get; set; }
        public string SupplierName { get; set; }
        public string ItemGUID { get; set; }
        public Dictionary<string, PropertyValueInfo> PropertyValueInfos { get; set; }
        public bool SetProperties { get; set; }
        public ConstsAndEnums.StructuralTypes StructuralType { get; set; }
        public bool GenerateUniqueTypeName { get; set; }
        public string SolriTiaID { get; set; }
        public string SolriTiaLink { get; set; }
        public int SelectedObjectId { get; set; }
        public bool UpdateMode { get; set; }
        public bool UpdateModeEnabled { get; set; }
        public string ExternalApplicationName { get; set; }
        public UITab UItab { get; set; }
        public bool ReOpenUIAfterInsert { get; set; }

        #region RevitAlternativeInsert
        public bool EnableDoNotSetCADParametersForAttachment { get; set; } 
        #endregion

        public string AttachementName { get; set; }
        public string Lang { get; set; }
    }
}
