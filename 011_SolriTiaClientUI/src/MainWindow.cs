/*
 * Turns a catalogue alternative into a file on disk and then hands that file to the user by
 * drag-and-drop or shell launch, or inserts the alternative into the CAD model.
 * getFilePathFromAlternative chooses by alternative type: it uses the stored path as is, copies
 * storage files into the temp folder and stamps text into DXF copies, or generates a PDF, DXF or
 * product card from the item's modified property values. dragAlternative and openAlternative both
 * resolve the path through it and log the item with the CAD software and version before acting.
 * The insertAlternative overloads skip path resolution and pass property values to InsertObject.
 */
using ElreRia;
using VeldeVo;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SolriTia.ClientUI
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Returns "" when the resolved path does not exist on disk. With returnEmmptyIfExtension
        /// true, it also returns "" for script alternatives of the steel hole, clip and macro
        /// structural types, and for FilePropertyDxf and FilePropertyDrawing alternatives.
        /// </summary>
        private string getFilePathFromAlternative(SupplierDataset supplierDataset, Alternative alternative, bool returnEmmptyIfExtension = true)
        {
            string path = "";
            // These file-backed types use the stored FilePath unchanged, with no copy or
            // generation step.
            if (alternative.AlternativeType == Alternative.AlternativeTypes.PropertyPdf ||
                alternative.AlternativeType == Alternative.AlternativeTypes.File ||
                alternative.AlternativeType == Alternative.AlternativeTypes.ObjectMill ||
                alternative.AlternativeType == Alternative.AlternativeTypes.FileBelowM30 ||
                alternative.AlternativeType == Alternative.AlternativeTypes.FileBelowAboveM30 ||
                alternative.AlternativeType == Alternative.AlternativeTypes.PDFFileMillDrawing ||
                alternative.AlternativeType == Alternative.AlternativeTypes.PDFFile ||
                alternative.AlternativeType == Alternative.AlternativeTypes.Dxf ||
                alternative.AlternativeType == Alternative.AlternativeTypes.Dstv ||
                alternative.AlternativeType == Alternative.AlternativeTypes.Ifc ||
                alternative.AlternativeType == Alternative.AlternativeTypes.DrawingImage)
            {
                path = alternative.FilePath;
            }
            else if (alternative.AlternativeType == Alternative.AlternativeTypes.Script)
            {
                if (returnEmmptyIfExtension)
                {
                    // Only these three structural types are suppressed. Any other script falls
                    // through to its FilePath.
                    switch (alternative.StructuralType)
                    {
                        case ConstsAndEnums.StructuralTypes.SteelHoleFunctions:
                        case ConstsAndEnums.StructuralTypes.SteelClipFunctions:
                        case ConstsAndEnums.StructuralTypes.SteelMacroFunctions:
                            return "";

                    }
                }
                path = alternative.FilePath;
            }
            else if (alternative.AlternativeType == Alternative.AlternativeTypes.StorageFile)
            {
                path = alternative.FilePath;
                // The target is the temp folder plus the source file name, so a source ending in
                // \parts\plate.dxf becomes <temp>\plate.dxf.
                string filePath = FileHelpers.PathCombine(Helpers.GetSolriTiaTempFolder(), Path.GetFileName(path));
                try
                {
                    // The old copy is deleted first because File.Copy without overwrite throws
                    // when the target exists. Copy errors are swallowed, and the existence check
                    // at the end decides whether a usable file came out.
                    if (File.Exists(filePath)) File.Delete(filePath);
                    File.Copy(path, filePath);
                }
                catch { }

                path = filePath;

                // The extension includes the dot, so ".dxf" matches. The check is case-sensitive,
                // so ".DXF" gets no text.
                if (Path.GetExtension(path).EndsWith("dxf"))
                {
                    Dictionary<string, PropertyValueInfo> modifiedpropertyvalues = GetModifiedPropertyValues(alternative.ItemGUID, alternative.SupplierGUID);
                    string text = "";
                    // The text is the item's name, or the name of a category with the same GUID,
                    // falling back to alternative.Text when that name is null. It stays "" when
                    // neither an item nor a category is found.
                    var item = supplierDataset.Items.FindByGUID(alternative.ItemGUID);
                    if (item == null)
                    {
                        var category = supplierDataset.Categories.FindByGUID(alternative.ItemGUID);
                        if (category != null) text = category.IsNameNull() ? alternative.Text : category.Name;
                    }
                    else text = item.IsNameNull() ? alternative.Text : item.Name;
                    // path is passed by ref, so AddTextToDXF can replace it with a different file.
                    AddTextToDXF(ref path, alternative.ItemGUID, text, alternative.TextInDXF, alternative.TextPositionInDXF, modifiedpropertyvalues, supplierDataset);
                }
            }
            else if (alternative.AlternativeType == Alternative.AlternativeTypes.FilePropertyDxf ||
                alternative.AlternativeType == Alternative.AlternativeTypes.Ifc ||
                alternative.AlternativeType == Alternative.AlternativeTypes.DrawingImage ||
                alternative.AlternativeType == Alternative.AlternativeTypes.FilePropertyDrawing)
            {
                if (returnEmmptyIfExtension)
                {
                    return "";
                }
                path = alternative.FilePath;
            }
            else if (alternative.AlternativeType == Alternative.AlternativeTypes.ExportedArchicadListing)
            {
                Dictionary<string, PropertyValueInfo> propertyvalues = GetModifiedPropertyValues(alternative.ItemGUID, alternative.SupplierGUID);


                path = writeProductCard(alternative.ItemGUID, propertyvalues, alternative.FilePath, supplierDataset);

            }
            else
            {
                Dictionary<string, PropertyValueInfo> propertyvalues = GetModifiedPropertyValues(alternative.ItemGUID, alternative.SupplierGUID);

                // Only a Filetype of exactly "pdf" produces a PDF. Every other value, including
                // null, produces a DXF.
                if (alternative.Filetype == "pdf")
                {
                    path = writePdfFile(alternative.ItemGUID, propertyvalues, alternative.FilePath, supplierDataset);
                }
                else
                {
                    path = writeDxfFile(alternative.ItemGUID, propertyvalues, alternative.FilePath, supplierDataset);
                }

            }

            // This guard covers all branches, including failed copies and generators that wrote
            // nothing.
            if (!File.Exists(path))
            {
                return "";
            }
            return path;

        }


        public void dragAlternative(SupplierDataset supplierDataset, Alternative alternative)
        {
            string path = getFilePathFromAlternative(supplierDataset, alternative);

            if (path == null || path == "" || !File.Exists(path)) return;
            // Keeps the text after the last backslash or slash. For example, "C:\a/b\c.dxf" gives
            // "c.dxf".
            string originalNameEscaped = System.Linq.Enumerable.Last(System.Linq.Enumerable.Last(path.Split('\\')).Split('/'));
            string newPath = Helpers.GetSolriTiaTempFolder() + "\\" + originalNameEscaped;

            // Storage-file results already sit in the temp folder and skip the copy. A failed copy
            // only shows a message, and the drag still offers newPath, which may be an older file
            // with that name.
            if (path != newPath)
            {
                try
                {
                    File.Copy(path, newPath, true);
                }
                catch (Exception excp)
                {
                    CommonHelpers.WriteLogLine(excp.Message, true);
                    System.Windows.MessageBox.Show("Could not copy file. Do you already have a file with the same name open?");
                }
            }
            string[] filesToDrag = new string[1] { newPath };
            var dropObject = new System.Windows.DataObject(System.Windows.DataFormats.FileDrop, filesToDrag);
            // Logs the resolved source path, not the temp copy being dragged.
            Logger.Logger.Log(alternative.ItemGUID, CadSoftware.ToString() + " " + SoftwareVersion.ToString(), path);
            // A fresh Border serves as the drag source. DoDragDrop blocks until the drop completes
            // or is cancelled.
            System.Windows.DragDrop.DoDragDrop(new Border(), dropObject, System.Windows.DragDropEffects.All);
        }

        public void openAlternative(SupplierDataset supplierDataset, Alternative alternative)
        {
            string path = getFilePathFromAlternative(supplierDataset, alternative, true);
            if (path == null || path == "") return;
            Logger.Logger.Log(alternative.ItemGUID, CadSoftware.ToString() + " " + SoftwareVersion.ToString(), path);

            try
            {
                Process p = new Process();
                p.StartInfo = new ProcessStartInfo(path);
                p.StartInfo.CreateNoWindow = false;
                // Shell execution opens the file with the application associated with its
                // extension, not as an executable path.
                p.StartInfo.UseShellExecute = true;
                p.Start();
            }
            catch (Exception excp)
            {
                System.Windows.MessageBox.Show("Unable to launch file: " + excp.Message, "Launch error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }


        public void insertAlternative(Alternative alternative)
        {
            // This empty dictionary is replaced on the next line by the looked-up modified values.
            Dictionary<string, PropertyValueInfo> propvalues = new Dictionary<string, PropertyValueInfo>();
            propvalues = GetModifiedPropertyValues(alternative.ItemGUID, alternative.SupplierGUID);
            InsertObject(alternative, propvalues, "", SelectedUITab2, reopenafterinsert: _reopenUI);
        }

        /// <summary>
        /// Lets the caller supply property values instead of looking them up by item and supplier
        /// GUID.
        /// </summary>
        public void insertAlternative(Alternative alternative, Dictionary<string, PropertyValueInfo> propvalues)
        {
            InsertObject(alternative, propvalues, "", SelectedUITab2, reopenafterinsert: _reopenUI);
        }
    }
}
