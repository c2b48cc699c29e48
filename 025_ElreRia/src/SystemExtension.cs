using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.IO;

using ElreRia;
using VeldeVo;

namespace ElreRia
{
    public abstract class ISystemExtension
    {
        public enum FolderType 
        { 
            BuildUpUserDataset,
            BuildUpGlobalSettingsDataset
        }

        public class RepresentorInfo
        {
            public bool _showBuildUpUI;
            public bool _addBuildUpAttachments = true;
        }

        public virtual ISystemExtension SetSupplierContext(string supplierGUID)
        {
            return this;
        }

        public virtual string GetRepresentorGuid(string catOrItemGuid, RepresentorInfo ri)
        {
            return null;
        }

        public virtual List<PropertyValueInfo> GetPropertyValues(string catOrItemGuid)
        {
            return null;
        }

        public virtual HashSet<string> GetRepresentedGuids(string supplierGuid)
        {
            return null;
        }

        public virtual HashSet<string> GetRelatedGuids(string supplierGuid)
        {
            return null;
        }
        public virtual List<string> GetRelatedSuppliers()
        {
            return null;
        }

        public virtual ConstsAndEnums.StructuralTypes GetStructuralType(string catOrItemGuid)
        {
            return ConstsAndEnums.StructuralTypes.Unclassified;
        }

        public virtual string GetFolderPath(FolderType folderType)
        {
            return null;
        }
    }

    public class SystemExtension : ISystemExtension
    {
        public static string BuildUpSupplierGUID = "Supplier_BuildUp";
        public static string BuildUpAnyWallGUID = "BuildUpAnyWall";
        public static string BuildUpAnyFloorGUID = "BuildUpAnyFloor";
        public static string BuildUpAnyRoofGUID = "BuildUpAnyRoof";

        public static bool IsBuildUpInstaled()
        {
            return true;
        }


        static Dictionary<string, SystemExtension> _cacheSystemExtensionBySupplierGuid = new Dictionary<string, SystemExtension>();
        public static Dictionary<string, SystemExtension> _cacheSystemExtensionByFileGuid = new Dictionary<string, SystemExtension>();

        public static SystemExtension Get(string supplierGuid)
        {
            SystemExtension systemExtension;
            if (_cacheSystemExtensionBySupplierGuid.TryGetValue(supplierGuid, out systemExtension))
                return systemExtension;

            string supDSPath = Helpers.GetSupplierDatasetPath(supplierGuid);

            if (File.Exists(supDSPath))
            {
                SupplierDataset supplierDataset = new SupplierDataset();
                supplierDataset.SafeReadXml(supDSPath, ReadXmlExtension.Mode.CATCH_SILENT);

                systemExtension = Get(supplierDataset);
                _cacheSystemExtensionBySupplierGuid[supplierGuid] = systemExtension;
                return systemExtension;
            }
            return null;
        }

        public static SystemExtension Get(SupplierDataset supplierDataset)
        {
            var te = supplierDataset.CADExtensions.FirstOrDefault(x => x.Name == "SystemExtension");
            string fileGuid = te != null ? te.FileGUID : null;


            if (fileGuid != null)
            {
                if (_cacheSystemExtensionByFileGuid.ContainsKey(fileGuid))
                    return _cacheSystemExtensionByFileGuid[fileGuid];

                SystemExtension systemExtension = new SystemExtension(supplierDataset, fileGuid);
                _cacheSystemExtensionByFileGuid[fileGuid] = systemExtension;
                return systemExtension;
            }

            return null;
        }

        public static bool MapExternalGuid(string supplierGuid, ref string itemOrCatGuid)
        {
            // Prepare CAD extension of supplier set in PortalInterface
            SystemExtension se = SystemExtension.Get(supplierGuid);
            if (se != null)
            {
                se.SetSupplierContext(supplierGuid);
                if (se.IsExternalGuid(itemOrCatGuid))
                {
                    // This GUID is external (registered by BuildUpCategoryCAD)
                    var guidNew = se.GetRepresentorGuid(itemOrCatGuid, null);
                    if (guidNew != null)
                    {
                        itemOrCatGuid = guidNew;
                        return true;
                    }
                }
            }
            return false;
        }

        public static bool MapExternalGuid(string mainSupplierGuid, SupplierDataset supplierDataset, ref string itemOrCatGuid)
        {
            // Prepare CAD extension
            SystemExtension se = SystemExtension.Get(supplierDataset);
            if (se != null && se.IsExternalGuid(itemOrCatGuid))
            {
                // Prepare CAD extension of supplier set in PortalInterface
                se.SetSupplierContext(mainSupplierGuid);
                if (se.IsExternalGuid(itemOrCatGuid))
                {
                    // This GUID is external (registered by BuildUpCategoryCAD)
                    var guidNew = se.GetRepresentorGuid(itemOrCatGuid, null);
                    if (guidNew != null)
                    {
                        itemOrCatGuid = guidNew;
                        return true;
                    }
                }
            }
            return false;
        }

        public bool IsExternalGuid(string catOrItemGuid)
        {
            if (_supplierDataset != null && 
                _supplierDataset.Items.FirstOrDefault(x => x.GUID == catOrItemGuid) == null && 
                _supplierDataset.Categories.FirstOrDefault(x => x.GUID == catOrItemGuid) == null)
                return true;
            
            return false;
        }

        public override string GetFolderPath(FolderType folderType)
        {
            Init();
            return _object != null ? _object.GetFolderPath(folderType) : null;
        }

        public override ConstsAndEnums.StructuralTypes GetStructuralType(string catOrItemGuid)
        {
            Init();
            if (_object != null)
                return _object.GetStructuralType(catOrItemGuid);

            return base.GetStructuralType(catOrItemGuid);
        }

        public override List<PropertyValueInfo> GetPropertyValues(string catOrItemGuid)
        {
            Init();
            return (_object != null) ? _object.GetPropertyValues(catOrItemGuid) : null;
        }

        public override string GetRepresentorGuid(string catOrItemGuid, RepresentorInfo ri)
        {
            Init();
            return _object != null ? _object.GetRepresentorGuid(catOrItemGuid, ri) : null;
        }

        public override HashSet<string> GetRepresentedGuids(string supplierGuid)
        {
            Init();
            return _object != null ? _object.GetRepresentedGuids(supplierGuid) : null;
        }

        public override HashSet<string> GetRelatedGuids(string supplierGuid)
        {
            Init();
            return _object != null ? _object.GetRelatedGuids(supplierGuid) : null;
        }

        public override List<string> GetRelatedSuppliers()
        {
            Init();
            return _object != null ? _object.GetRelatedSuppliers() : null;
        }

        public override ISystemExtension SetSupplierContext(string supplierGUID)
        {
            Init();
            if (_object != null)
            {
                _object.SetSupplierContext(supplierGUID);
            }
            return this;
        }

        public string Error { private set; get; }

        private SupplierDataset _supplierDataset;
        private string _fileGuid;

        Assembly _assembly;
        Type _type;
        ISystemExtension _object;

        private SystemExtension(SupplierDataset supplierDataSet, string fileGuid)
        {
            _supplierDataset = supplierDataSet;
            _fileGuid = fileGuid;
        }

        private void Init()
        {
            // Load dll if neccessary

            try
            {
                Error = null;
                if (_object == null)
                {
                    if (_type == null)
                    {
                        if (_assembly == null)
                        {
                            string fileName = Helpers.GetFullFilePathOnDisk(_supplierDataset, _fileGuid);

                            bool isApproved = true;
                            if (isApproved)
                                _assembly = Assembly.UnsafeLoadFrom(fileName);
                            else
                                Error = "Error while verifying. File: " + fileName + ", Message: \nThis file may be corrupted or infected by Charlie";
                        }

                        // pick the class with correct base class
                        foreach (Type it in _assembly.GetTypes())
                        {
                            if (it.IsSubclassOf(typeof(ISystemExtension)))
                            {
                                _type = it;
                                break;
                            }
                        }  
                    }

                     _object = _assembly.CreateInstance(_type.FullName) as ISystemExtension;
                }
            }
            catch (Exception ex)
            {
                Error = ex.Message;
            }

            if (Error != null)
            {
                MessageBox.Show(Error);
            }
        }
    }
}
