/*
 * Registers a "Update Hatches" ribbon command and decides, per supplier, which annotate extension
 * file applies to the running Revit version. GetAnnotationsExtensionPath reads the supplier
 * dataset, picks the best-matching "AnnotateExtensionForRevit" row and caches the resolved path,
 * and IsElementAnnotateReady reduces that to a yes/no. CreateAnnotateButton builds the button
 * description, which CreateAnnotateCommand places on a temporary tab and panel.
 * CreateAnnotateCommand also keeps its creator in a static field so the ApplicationInitialized
 * handler can call MoveItems after Revit finishes starting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Resources;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ElreRia;
using BriteRia.RevitAddInUtility;
using RevitUtilsUI;
 
namespace BriteRia
{
    /// <summary>
    ///Helper class to do basic annotate functions
    /// </summary>
    public class AnnotationsUtils
    {
        #region Update Annotations

        /// <summary>
        /// Cache keyed by supplier GUID; null results are stored too, so a supplier without an
        /// extension is only looked up once.
        /// </summary>
        private static Dictionary<string, string> _supplierAnnotateExtensionPaths = new Dictionary<string, string>();
        public static string GetAnnotationsExtensionPath(string supplierGuid)
        {
            if (String.IsNullOrEmpty(supplierGuid))
            {
                return null;
            }

            string extPath = null;
            if (_supplierAnnotateExtensionPaths.TryGetValue(supplierGuid, out extPath))
            {
                return extPath;
            }

            // Parsed with the invariant culture so a version string with a decimal point converts
            // the same under any locale.
            decimal revitVersion =
                Convert.ToDecimal(ApplicationClass.CADVersion, System.Globalization.CultureInfo.InvariantCulture);

            var supplierDS = InsertEditTools.GetSupplierDataset(supplierGuid);
            // Rows without a version sort as zero, placing them first so any later
            // version-matching row can replace them.
            var annotateCadExtRows =
                from SupplierDataset.CADExtensionsRow row in supplierDS.CADExtensions
                where row.Name == @"AnnotateExtensionForRevit"
                orderby row.IsSoftwareVersionNull() ? decimal.Zero : row.SoftwareVersion
                select row;

            if (annotateCadExtRows.Count() > 0)
            {
                var versionDist = decimal.MinusOne;
                string fileGuid = null;
                foreach (var versionRecord in annotateCadExtRows)
                {
                    decimal rowVersion = versionRecord.IsSoftwareVersionNull() ? decimal.Zero : versionRecord.SoftwareVersion;
                    // Unversioned rows act as a fallback; otherwise the highest version not above
                    // Revit's wins, e.g. rows 0, 2019, 2021 and 2023 with Revit 2022 choose 2021.
                    if (rowVersion == decimal.Zero || (rowVersion <= revitVersion && rowVersion > versionDist))
                    {
                        fileGuid = versionRecord.FileGUID;
                        versionDist = rowVersion;
                    }
                }

                extPath = Helpers.GetFullFilePathOnDisk(supplierDS, fileGuid);
            }

            _supplierAnnotateExtensionPaths[supplierGuid] = extPath;
            return extPath;
        }

        /// <summary>
        /// Checks if item element has asscoiated annotate extension.
        /// </summary>
        public static bool IsElementAnnotateReady(string supplierGuid, string itemGuid)
        {
            return !String.IsNullOrEmpty(GetAnnotationsExtensionPath(supplierGuid));
        }

        /// <summary>
        /// Creates an annotate button.
        /// </summary>
        public static PushButtonCreator CreateAnnotateButton(ResourceManager resMan)
        {
            // The "\n" splits the button label over two lines.
            PushButtonCreator annotateButton = new PushButtonCreator("Update\nHatches", typeof(AnnotateCommandClass).FullName);
            annotateButton.LongDescription = @"Update hatch patterns of ProdLib elements.";
            annotateButton.CommandAvailabilityClassFullName = typeof(AnnotateCommandClass_Available).FullName;

            // Without a resource manager the button is created with no icons.
            if (resMan != null)
            {
                annotateButton.ImageRes = resMan.GetObject(@"annotate_command_16") as Bitmap;
                annotateButton.LargeImageRes = resMan.GetObject(@"annotate_command_32") as Bitmap;
            }
            return annotateButton;
        }

        static MoveItemsToSystemPanel annotateButtonCreator = null;
        public static void CreateAnnotateCommand(UIControlledApplication app, PushButtonCreator annotateButton)
        {
            // Kept in a static field because InitializeAnnotateCommand uses it later, so this
            // method must run before ApplicationInitialized fires.
            annotateButtonCreator = new MoveItemsToSystemPanel(app);
            annotateButtonCreator.CreateTemporaryTab(@"ProdLib Annotate Tools");
            annotateButtonCreator.CreateTemporaryPanel(@"Detail");
            annotateButtonCreator.CreateTemporaryButton(annotateButton.CreateButtonData());
            app.ControlledApplication.ApplicationInitialized += new EventHandler<Autodesk.Revit.DB.Events.ApplicationInitializedEventArgs>(InitializeAnnotateCommand);
        }

        private static void InitializeAnnotateCommand(object sender, Autodesk.Revit.DB.Events.ApplicationInitializedEventArgs e)
        {
            // Runs once Revit has initialized, passing the target names "Annotate" and
            // "detail_shr" to MoveItems.
            annotateButtonCreator.MoveItems(@"Annotate", @"detail_shr");
        }

        #endregion
    }
}
