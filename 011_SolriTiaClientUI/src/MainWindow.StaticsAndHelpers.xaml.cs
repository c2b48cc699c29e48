/*
 * Holds MainWindow's process-wide static state (the window references, the localization
 * dictionary, feature flags and a list of supplier windows) and its small nested helpers.
 * ClientDataProvider answers a client context's queries for attachment paths, localized text and
 * property values by reading this window's scripting alternatives and the supplier data looked up
 * by the context's supplier GUID. The comparers order value-list and attachment rows. Two of them
 * write 0 into null Index or SoftwareVersion fields on the rows themselves before comparing, so
 * sorting changes the dataset.
 */
using CefSharp;
using log4net;
using MyLibrary;
using ElreRia;
using VeldeVo;
using DaldeVo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Threading;


namespace SolriTia.ClientUI
{
    public partial class MainWindow : Window
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static string MainSupplierGUID = "";
        public static MainWindow lastInstance = null;
        public static bool windowRunning = false;
        public static bool IsUpdatingFamily = false;
        public static string _selectedlocalization = "";
        public static Dictionary<string, Dictionary<string, string>> _languagedictionary = null;
        public static bool IsDDESoftwareAvailable = false;
        public static bool UseCentralizedDataStorage = false;

        /// <summary>
        /// Static, so one list is shared by every MainWindow instance.
        /// </summary>
        private static List<SupplierWindow> _suppliersWindows = new List<SupplierWindow>();

        private static MainWindow _mainWindow = null;

        private void PushUnsupportedAlternativeToEnd(Alternative a)
        {
            // Moves an unsupported alternative behind supported ones when alternatives are ordered
            // by Index, assuming supported indexes stay below 100000. For example, index 3 becomes
            // 100003.
            if (!a.IsAlternativeSupportedBy(this.CadSoftware, this.SoftwareVersion))
                a.Index += 100000;
        }

        private class ClientDataProvider : IClientDataProvider
        {
            private MainWindow _mainWindow;
            private SupplierDataset _supplierDataset;

            public ClientDataProvider(MainWindow mainWindow, SupplierDataset supplierDataset)
            {
                _mainWindow = mainWindow;                
                _supplierDataset = supplierDataset;
            }

            public string GetAttachmentPath(ClientContext ctx, string attachmentGuid)
            {
                // Visible alternatives are checked first. On a match the path is built from the
                // supplier window for ctx's supplier GUID, not from this provider's own dataset.
                var attachment = _mainWindow._objectForScripting.alternatives.FirstOrDefault(x => x.AttachmentGUID == attachmentGuid);
                if (attachment != null)
                {
                    var supplier = MainWindow.GetSupplierWindow(ctx._supplierGuid)._supplierdataset;
                    return _mainWindow.getFilePathFromAlternative(supplier, attachment, true);
                }
                else
                {
                    // Falls back to this provider's dataset. A row without a FileGUID yields no
                    // path.
                    var attachmentrow = _supplierDataset.Attachments.FirstOrDefault(x => x.GUID == attachmentGuid);
                    if (attachmentrow != null && !attachmentrow.IsFileGUIDNull())
                        return Helpers.GetFullFilePathOnDisk(_supplierDataset, attachmentrow.FileGUID);
                }
                // Reached when neither lookup yields a path, so callers get an empty string rather
                // than null.
                return "";
            }

            public string GetLocalizedText(ClientContext ctx, string text)
            {
                return MainWindow.getLocalizedText(text);
            }

            public Dictionary<string, string> GetLocalizedTranslations(ClientContext ctx)
            {
                return MainWindow.getLocalizedTranslations();
            }

            public List<List<PropertyValueInfo>> GetPropertyValuesWithInfo(ClientContext ctx)
            {
                return MainWindow.GetSupplierWindow(ctx._supplierGuid)._propertyValuesWithInfos;
            }

            public List<string> GetVisibleAttachments(ClientContext ctx)
            {
                var ret = new List<string>();
                // Adds one GUID per alternative in list order, so duplicates are kept.
                _mainWindow._objectForScripting.alternatives.ForEach(x => ret.Add(x.AttachmentGUID));
                return ret;
            }
        }

        private class ValueListValuesRowEqualityComparer : IEqualityComparer<SupplierDataset.ValueListValuesRow>
        {
            public bool Equals(SupplierDataset.ValueListValuesRow x, SupplierDataset.ValueListValuesRow y)
            {
                // Rows count as equal when their Value matches, whatever their other columns hold.
                return x.Value == y.Value;
            }

            public int GetHashCode(SupplierDataset.ValueListValuesRow obj)
            {
                // A constant hash puts every row in one bucket, so equality rests on Equals alone.
                // This stays consistent with Equals because equal values always share the hash.
                return 0;
            }
        }

        private class AlternativeInfo
        {
            public ConstsAndEnums.StructuralTypes StructuralType = ConstsAndEnums.StructuralTypes.Common;
            public List<SupplierDataset.AttachmentsRow> ParameterAttachments;

            public AlternativeInfo(ConstsAndEnums.StructuralTypes structuraltype, List<SupplierDataset.AttachmentsRow> parameterattachments)
            {
                StructuralType = structuraltype;
                ParameterAttachments = parameterattachments;
            }
        }

        private class ValueListValuesRowComparer : IComparer<SupplierDataset.ValueListValuesRow>
        {
            public int Compare(SupplierDataset.ValueListValuesRow x, SupplierDataset.ValueListValuesRow y)
            {
                // Writes 0 into the row itself, so a null Index stays 0 in the dataset after
                // sorting.
                if (x.IsIndexNull())
                    x.Index = 0;
                if (y.IsIndexNull())
                    y.Index = 0;
                return x.Index.CompareTo(y.Index);
            }
        }

        private class AttachmentRowSoftwareVersionComparer : IComparer<SupplierDataset.AttachmentsRow>
        {
            public int Compare(SupplierDataset.AttachmentsRow x, SupplierDataset.AttachmentsRow y)
            {
                if (y.IsSoftwareVersionNull())
                    y.SoftwareVersion = 0m;
                if (x.IsSoftwareVersionNull())
                    x.SoftwareVersion = 0m;
                // Compares y to x, giving descending order. Null versions count as 0, so versions
                // 2, null and 5 sort as 5, 2, then the null row (now 0).
                return y.SoftwareVersion.CompareTo(x.SoftwareVersion);
            }
        }

        private class AttachmentRowIndexComparer : IComparer<SupplierDataset.AttachmentsRow>
        {
            public int Compare(SupplierDataset.AttachmentsRow x, SupplierDataset.AttachmentsRow y)
            {
                // Ascending by Index. Unlike the value-list comparer, it does not check Index for
                // null first.
                return x.Index.CompareTo(y.Index);
            }
        }

        public delegate void OnCADExtensionRequestedEventHandler(object sender, CADRequestEventArgs e);
        public delegate void OnInsertRequestedEventHandler(object sender, InsertRequestEventArgs e);

    }
}
