/*
 * Serves the main window's attachment files and value lists. An attachment is copied to the temp
 * folder and dragged out, or it is launched through the shell, and each use is logged first. For a
 * DMD attachment, the selected item's modified properties become "Name=value" parameters. A Python
 * script is rerun through FreeCADHelper when those parameters differ from the properties stored in
 * the current DXF output, and then tiles are added for the exported and DXF files; a 3D attachment
 * gets an HTML viewer page filled from a template. Nested value lists are walked recursively and
 * rendered as a JavaScript object of HTML select elements, while other helpers group items by
 * subcategory, translate property type names and pick a product image, each filtered by the shared
 * _selectedlocalization field. setSelectedItemGUID resets the DMDNotInitialized and updateEnabled
 * fields, and DetermineDMDAlternatives sets DMDNotInitialized again when it regenerates output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Linq;
using SolriTia.Logger;
using ElreRia;
using VeldeVo;
using static VeldeVo.ConstsAndEnums;


namespace SolriTia.ClientUI
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Civil3d

        /// <summary>
        /// Copies the file into the temp folder under its bare file name, logs the use, and starts
        /// a drag whose payload is the temp copy's path. A null, empty or missing path does nothing
        /// at all, not even logging.
        /// </summary>
        public static void dragAndDropAttachment(string filepath, string itemGUID)
        {
            string filepathNetwork = filepath;
            if (!(filepathNetwork == null || filepathNetwork == "") && File.Exists(filepathNetwork))
            {
                // The name is cut at backslashes and then at forward slashes, so a mixed path such
                // as "C:\a\b/c.dwg" yields "c.dwg".
                var filesplit = filepathNetwork.Split('\\');
                var filename = filesplit.Last().Split('/').Last();
                var newpath = Helpers.GetSolriTiaTempFolder() + "\\" + filename;
                // A file that already sits in the temp folder is not copied onto itself.
                if (filepathNetwork != newpath)
                {
                    try
                    {
                        // Overwriting replaces an earlier temp copy with the same name; if that
                        // copy is held open, the copy throws and the user is told.
                        File.Copy(filepathNetwork, newpath, true);
                    }
                    catch (Exception ex)
                    {
                        CommonHelpers.WriteLogLine(ex.Message, true, "");
                        MessageBox.Show("Could not copy file. Do you already have a file with the same name open?");
                    }
                }
                string[] files = { newpath };
                // The FileDrop format with a string array is what Windows drop targets read as a
                // list of file paths.
                var fileDragData = new DataObject(DataFormats.FileDrop, files);

                var mw = GetMainWindow();
                // Without a main window the log records the "Other" platform instead of
                // "<software> <version>".
                string mwCadSoftware = mw is not null ? $"{mw.CadSoftware} {mw.SoftwareVersion}" : ConstsAndEnums.CADSoftware.Other.ToString();
                // The original path is logged, not the temp copy.
                SolriTia.Logger.Logger.Log(itemGUID, mwCadSoftware, filepathNetwork, StructuralTypes.Attachment);


                // DoDragDrop has to run on the UI thread; Invoke marshals the call there and waits
                // until the drop ends. A throwaway Border serves as the drag source.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    DragDrop.DoDragDrop(new Border(), fileDragData, DragDropEffects.All);

                }));
            }
        }

        /// <summary>
        /// Maps each non-empty entry under the root's "Templates" elements to its full path on
        /// disk, resolved through MainSupplierDataset. Any exception ends the scan, for example a
        /// missing or malformed file, a root child that is not an element (the cast throws), or a
        /// repeated value (Add throws). The entries gathered up to that point are still returned.
        /// </summary>
        public static Dictionary<string, string> getProductCardFiles(string productCardXMLPath)
        {
            Dictionary<string, string> templateDictionary = new Dictionary<string, string>();
            try
            {
                XDocument doc = XDocument.Load(productCardXMLPath);
                if (doc.Root != null)
                {
                    foreach (var n in doc.Root.Nodes())
                    {
                        if (((XElement)n).Name.LocalName == "Templates" && ((XElement)n).HasElements)
                        {
                            foreach (var element in ((XElement)n).Elements())
                            {
                                var v = element.Value;
                                if (v != "")
                                {
                                    string fullpath = Helpers.GetFullFilePathOnDisk(MainSupplierDataset, v);
                                    // An empty resolved path leaves the entry out, so only values
                                    // that resolve to a path are returned.
                                    if (fullpath != "")
                                    {
                                        templateDictionary.Add(v, fullpath);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { }
            return templateDictionary;
        }
        /// <summary>
        /// Logs the attachment and then asks the shell to open it; a null or empty path returns
        /// before logging.
        /// </summary>
        public static void openAttachment(string filepath, string itemGUID)
        {

            if (filepath == null || filepath == "") return;

            var mw = GetMainWindow();
            string mwCadSoftware = mw is not null ? $"{mw.CadSoftware} {mw.SoftwareVersion}" : ConstsAndEnums.CADSoftware.Other.ToString();
            SolriTia.Logger.Logger.Log(itemGUID, mwCadSoftware, filepath, StructuralTypes.Attachment);



            try
            {
                Process p = new Process();
                p.StartInfo = new ProcessStartInfo(filepath);
                p.StartInfo.CreateNoWindow = false;
                // With shell execute, a document path opens in the program associated with its
                // extension instead of being run as an executable.
                p.StartInfo.UseShellExecute = true;
                p.Start();
            }
            catch (Exception e)
            {
                // A launch failure, such as no associated program, is reported in a dialog rather
                // than thrown.
                System.Windows.MessageBox.Show("Unable to launch file: " + e.Message, "Launch error", MessageBoxButton.OK, MessageBoxImage.Error);
            }


        }

        /// <summary>
        /// Records the selection on the supplier window, resets the DMD and update flags, and then
        /// turns updateEnabled back on when the matching category or item allows updates for the
        /// current CAD software. Any exception is swallowed, leaving whatever flag values were set
        /// before it.
        /// </summary>
        public void setSelectedItemGUID(string supplierGUID, string itemOrCatGUID)
        {
            try
            {
                var supplierWindow = GetSupplierWindow(supplierGUID);
                if (supplierWindow == null) return;
                // The GUID is stored before mapping, so SelectedItemGUID keeps the caller's value
                // even when the mapping below rewrites the local copy.
                supplierWindow.SelectedItemGUID = itemOrCatGUID;
                DMDNotInitialized = true;
                updateEnabled = false;



                // The mapped GUID, passed by ref, is the one used for the category and item
                // lookups.
                SystemExtension.MapExternalGuid(supplierWindow.SupplierGUID, supplierWindow._supplierdataset, ref itemOrCatGUID);

                var categoryrow = supplierWindow._supplierdataset.Categories.FindByGUID(itemOrCatGUID);
                // CADPlatformsUpdateEnabled is a bit mask tested against the CadSoftware value;
                // for example, a mask of 6 and a software value of 4 give 6 & 4 = 4, so updates
                // are enabled.
                if (categoryrow != null && !categoryrow.IsCADPlatformsUpdateEnabledNull() && (categoryrow.CADPlatformsUpdateEnabled & (int)this.CadSoftware) != 0)
                    updateEnabled = true;

                // The item row is consulted only when the category did not already enable updates.
                if (!updateEnabled)
                {
                    var itemrow = supplierWindow._supplierdataset.Items.FindByGUID(itemOrCatGUID);
                    if (itemrow != null && !itemrow.IsCADPlatformsUpdateEnabledNull() && (itemrow.CADPlatformsUpdateEnabled & (int)this.CadSoftware) != 0)
                        updateEnabled = true;
                }
            }
            catch (Exception e)
            {
            }


        }

        /// <summary>
        /// For a DMD attachment, compares the wanted parameters with those saved in the existing
        /// DXF output, reruns the generator script when they differ, and adds tiles for the
        /// exported and DXF files. For a 3D attachment, it copies the OBJ/MTL pair next to the DXF
        /// output and writes an HTML page for it. Other file types do nothing beyond the supplier
        /// window lookup.
        /// </summary>
        private void DetermineDMDAlternatives(string supplierGUID, SupplierDataset.AttachmentsRow row, StackPanel targetpanel, bool isInitialShow, string itemGUID, AlternativeItem alternativeitem, bool isGenericAttachment)
        {
            var supplierWindow = GetSupplierWindow(supplierGUID);
            if (supplierWindow == null) return;
            if (row.FileTypeGUID == "Filetype_dmd")
            {
                // Maps each value-list Value to its Data, or to the text "DBNull". Rows go through
                // the comparer before ToDictionary, which throws on a repeated key.
                var dataDict = supplierWindow._supplierdataset.ValueListValues
                    .Distinct(new ValueListValuesRowEqualityComparer())
                    .ToDictionary(x => x.Value, x => x.IsDataNull() ? "DBNull" : x.Data);

                // Properties whose type name is "Other" or null are never passed to the script.
                List<KeyValuePair<string, PropertyValueInfo>> properties = GetModifiedPropertyValues(supplierWindow.SelectedItemGUID, supplierWindow.SupplierGUID).Where(x => x.Value.PropertyTypeName != "Other" && x.Value.PropertyTypeName != null).ToList();
                var visibleProperties = properties
                    .Where(x => x.Value.PropertyValueRow.UIEditingMode == (int)SupplierWindow.PropertyModificationType.Modify);

                // Each visible property becomes "Name_with_underscores=value", with the Data of a
                // matching value-list value put in place of the raw value; for example "Pipe size"
                // with "DN100" whose Data is "100" gives "Pipe_size=100".
                var visiblePropertiesList = visibleProperties
                    .Select(x => x.Key.Replace(" ", "_") + "=" + (dataDict.ContainsKey(x.Value.FinalValue) ? dataDict[x.Value.FinalValue] : x.Value.FinalValue)).ToList();

                var hiddenPropertiesList = properties
                    .Where(x => x.Value.PropertyValueRow.UIEditingMode == (int)SupplierWindow.PropertyModificationType.Hide)
                    .Select(x => x.Key.Replace(" ", "_") + "=" + (dataDict.ContainsKey(x.Value.FinalValue) ? dataDict[x.Value.FinalValue] : x.Value.FinalValue)).ToList();


                string DMDfilepath = Helpers.GetFullFilePathOnDisk(supplierWindow._supplierdataset, row.FileGUID);

                List<string> currentDxfProperties = FreeCADHelper.getCurrentDxfProperties(DMDfilepath);

                // On the first showing, the properties already stored in the DXF output are taken
                // as wanted, so nothing is regenerated.
                if (isInitialShow && currentDxfProperties != null)
                {
                    visiblePropertiesList = currentDxfProperties;
                }

                // True when the DXF properties are known and match the visible list item by item
                // in order, or on the first showing with known properties. An unreadable property
                // list forces regeneration.
                bool compareParamsEqualsToDxfProps = currentDxfProperties != null && (visiblePropertiesList.SequenceEqual(currentDxfProperties) || isInitialShow);

                List<string> thumbnails = FreeCADHelper.getExportFilePaths(DMDfilepath);


                Grid_CADAlternatives.Visibility = Visibility.Visible;
                StackPanel_OtherAttachments.Visibility = Visibility.Visible;
                StackPanel_CommonAlternatives.Visibility = Visibility.Visible;
                StackPanel_Alternatives.Visibility = Visibility.Visible;
                var tempFiles = new List<AlternativeItem>();

                foreach (string thumbnail in thumbnails)
                {
                    // Every exported file gets a tile wired to the generic click handler. It is
                    // typed dmd_common when the output is current and dmd otherwise, and its file
                    // path is kept in CADFileGUID.
                    alternativeitem = new AlternativeItem(supplierWindow._supplierdataset, this, supplierWindow.SupplierGUID, itemGUID, "", false, "", "");
                    alternativeitem.OnAlternativeClicked += this.genericalternativeitem_OnAlternativeClicked;
                    alternativeitem.AlternativeType = compareParamsEqualsToDxfProps ? AlternativeItem.AlternativeTypes.dmd_common : AlternativeItem.AlternativeTypes.dmd;
                    alternativeitem.Text = thumbnail.Split('/').Last();
                    // The extension is the text after the last dot, uppercased, so "view.png"
                    // gives "PNG".
                    alternativeitem.FileExtension = thumbnail.Split('.').Last().ToUpper();


                    alternativeitem.ThumbnailSourcePath = thumbnail;
                    alternativeitem.CADFileGUID = thumbnail;
                    alternativeitem.isDMD = true;

                    tempFiles.Add(alternativeitem);
                }


                // Stale output: the export tiles are added first, the DMD flag is set, and the
                // script is run with visible parameters, then the localization parameter, then
                // hidden parameters.
                if (!compareParamsEqualsToDxfProps)
                {

                    DMDNotInitialized = true;

                    foreach (var item in tempFiles)
                    {
                        StackPanel_CommonAlternatives.Children.Add(item);
                    }

                    string localizationParam = "solritia_localization=" + _selectedlocalization;

                    // Only lowercase "ä" and "ö" are folded, giving "a" and "o"; other characters
                    // pass through unchanged.
                    var visibleParams = visiblePropertiesList
                        .Select(x => x.Replace("ä", "a").Replace("ö", "o"))
                        .ToList();
                    visibleParams.Add(localizationParam);

                    var hiddenParams = hiddenPropertiesList
                        .Select(x => x.Replace("ä", "a").Replace("ö", "o"))
                        .ToList();

                    var pbsParams = FreeCADHelper.getPythonParamsFromStringList(visibleParams.Concat(hiddenParams).ToList());

                    FreeCADHelper.runPY(FreeCADHelper.getPythonFileName(DMDfilepath), pbsParams, "");
                }

                // DXF paths are read after any script run, so the tiles list whatever files exist
                // at this point.
                List<string> dxfs = FreeCADHelper.getDxfFilePaths(DMDfilepath);



                if (dxfs != null) foreach (var dxfPath in dxfs)
                    {
                        alternativeitem = new AlternativeItem(supplierWindow._supplierdataset, this, supplierWindow.SupplierGUID, itemGUID, "", false, "", "");
                        // Generic attachments and item attachments route clicks to different
                        // handlers.
                        if (isGenericAttachment)
                            alternativeitem.OnAlternativeClicked += this.genericalternativeitem_OnAlternativeClicked;
                        else
                            alternativeitem.OnAlternativeClicked += this.alternativeitem_OnAlternativeClicked;
                        alternativeitem.AlternativeType = compareParamsEqualsToDxfProps ? AlternativeItem.AlternativeTypes.dxf : AlternativeItem.AlternativeTypes.dmd;
                        // DXF file names need at least one underscore: "part_Front_1.dxf" splits
                        // into "part", "Front", "1.dxf", and "Front" becomes the tile text.
                        var dxfTextSplit = dxfPath.Split('/').Last().Split('_');
                        alternativeitem.Text = dxfTextSplit[1];
                        alternativeitem.FileExtension = "DXF";
                        var thumbnailSourcePath = dxfPath;
                        var dxfInfo = new FileInfo(dxfPath);
                        // A sibling "<name>_THUMBNAIL.dxf" is used for the preview when present;
                        // the tile still points at the real DXF through CADFileGUID.
                        string dxfThumbnail = dxfInfo.Directory?.ToString() + "\\" + Path.GetFileNameWithoutExtension(dxfPath) + "_THUMBNAIL.dxf";
                        if (File.Exists(dxfThumbnail))
                        {
                            thumbnailSourcePath = dxfThumbnail;
                        }
                        alternativeitem.ThumbnailSourcePath = thumbnailSourcePath;
                        alternativeitem.CADFileGUID = dxfPath;
                        alternativeitem.isDMD = true;
                        targetpanel.Children.Add(alternativeitem);
                    }

                // When the output was already current, the export tiles are added only now, after
                // the DXF tiles.
                if (compareParamsEqualsToDxfProps)
                {
                    foreach (var item in tempFiles)
                    {
                        StackPanel_CommonAlternatives.Children.Add(item);
                    }
                }

            }
            else if (row.FileTypeGUID == "Filetype_3D")
            {


                // The 3D branch fills a viewer template: for "chair.obj", the files chair.obj and
                // chair.mtl are copied, every "NAMENAMENAME" becomes "chair", and the page is
                // saved as chair.html in the same folder.
                string objToHtmlGenerator = FreeCADHelper.getWebGLGeneratorFile();
                var templateLines = File.ReadAllText(objToHtmlGenerator);
                var originalPath = FreeCADHelper.fixPath(Helpers.GetFullFilePathOnDisk(supplierWindow._supplierdataset, row.FileGUID));
                var fileName = originalPath.Split('/').Last();

                File.Copy(originalPath, FreeCADHelper.DxfFolder + "/" + fileName, true);
                // The MTL path is derived from the OBJ path, so the OBJ needs a same-named .mtl
                // beside it or the copy throws.
                File.Copy(originalPath.Replace(".obj", ".mtl"), FreeCADHelper.DxfFolder + "/" + fileName.Replace(".obj", ".mtl"), true);

                var newLines = templateLines.Replace("NAMENAMENAME", fileName.Replace(".obj", ""));
                File.WriteAllText(FreeCADHelper.DxfFolder + "/" + fileName.Replace(".obj", ".html"), newLines);
            }



        }
        /// <summary>
        /// Returns one entry per direct child category of startcategory, holding its own direct
        /// items, followed by a final entry with a null CategoriesRow for items placed directly in
        /// startcategory. Items excluded for the selected language are left out, and deeper levels
        /// of categories are not visited.
        /// </summary>
        private List<CategoryWithItems> getItemsInSubCategories(SupplierDataset supplierDataset, SupplierDataset.CategoriesRow startcategory)
        {
            var result = new List<CategoryWithItems>();
            foreach (var cat in supplierDataset.Categories)
            {
                if (!cat.IsParentCategoryGUIDNull() && cat.ParentCategoryGUID == startcategory.GUID)
                {
                    var subcategory = new CategoryWithItems();
                    subcategory.CategoriesRow = cat;

                    // Child categories are kept even when none of their items qualify.
                    result.Add(subcategory);

                    foreach (var item in supplierDataset.Items)
                    {
                        bool isExcludedFromThisLanguage = false;
                        if (!item.IsExcludeFromLanguagesNull())
                        {
                            // ExcludeFromLanguages is a comma list compared after lowercasing and
                            // trimming; for example "FI, sv" excludes the item for "fi" and "sv".
                            foreach (var lang in item.ExcludeFromLanguages.ToLower().Split(','))
                            {
                                if (lang.Trim() == _selectedlocalization)
                                {
                                    isExcludedFromThisLanguage = true;
                                    break;
                                }
                            }
                        }

                        if (!item.IsParentCategoryGUIDNull() &&
                            item.ParentCategoryGUID == cat.GUID &&
                            isExcludedFromThisLanguage == false)
                        {
                            subcategory.ItemsRows.Add(item);
                        }
                    }

                    subcategory.ItemsRows.Sort(new ItemsRowIndexComparer());
                }
            }
            // The list is sorted before the uncategorized entry is appended, which keeps that
            // entry last.
            result.Sort(new CategoryWithItemsCategoriesIndexComparer());

            CategoryWithItems uncategorized = new CategoryWithItems();
            uncategorized.CategoriesRow = null;

            foreach (var item in supplierDataset.Items)
            {
                bool isExcludedFromThisLanguage = false;
                if (!item.IsExcludeFromLanguagesNull())
                {
                    foreach (var lang in item.ExcludeFromLanguages.ToLower().Split(','))
                    {
                        if (lang.Trim() == _selectedlocalization)
                        {
                            isExcludedFromThisLanguage = true;
                            break;
                        }
                    }
                }

                if (!item.IsParentCategoryGUIDNull() &&
                    item.ParentCategoryGUID == startcategory.GUID &&
                    isExcludedFromThisLanguage == false)
                {
                    uncategorized.ItemsRows.Add(item);
                }
            }

            // The uncategorized entry is added only when it holds at least one item.
            if (uncategorized.ItemsRows.Count > 0)
            {
                uncategorized.ItemsRows.Sort(new ItemsRowIndexComparer());
                result.Add(uncategorized);
            }

            return result;
        }
        /// <summary>
        /// Blocks in a nested dispatcher frame until a callback queued at Render priority runs.
        /// Queued work of Render priority or higher is handled first, so pending layout and drawing
        /// take place before the caller continues.
        /// </summary>
        private void AllowUIToUpdate()
        {
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Render, new DispatcherOperationCallback(parameter =>
            {
                frame.Continue = false;
                return null;
            }), null);
            Dispatcher.PushFrame(frame);
        }
        /// <summary>
        /// Builds JavaScript text "var subvaluelists = {...};" that maps "list_&lt;guid&gt;" to the
        /// HTML of a select for every sub list reachable from the given list; the starting list
        /// itself gets no entry. Each select is named after dependingOnList at the sub list's level
        /// plus one, or at its level when the list is too short. For example, with two entries, sub
        /// lists at level 0 and at level 1 both use entry 1.
        /// </summary>
        private string getValueListHTMLOptions(SupplierDataset supplierDataset, string valuelistGUID, List<PropertyValueInfo> dependingOnList)
        {
            string result = "var subvaluelists = {";
            var valuelistguids = new Dictionary<string, LevelAndListGUIDs>();
            getValueListOptionsRecursively(supplierDataset, valuelistGUID, valuelistguids, 0);
            foreach (var valuelistguid in valuelistguids)
            {
                var outer = valuelistguid.Key;
                var level = valuelistguid.Value;

                var iv = dependingOnList[level.Level];
                if (dependingOnList.Count > level.Level + 1)
                {
                    iv = dependingOnList[level.Level + 1];
                }

                result += "\n\"list_" + outer + "\" : \"";


                // The id, data-propertyname and onchange handler name are all built from the same
                // modified property name, so the page script needs a function
                // solritia_valuelistdropdown_<name>_change.
                result += "<select id='solritia-valuelistdropdown-" +
                    Helpers.ModifyParameterName(iv.PropertyName) +
                    "' class='inputfield solritia_inputfield' data-propertyname='" +
                    Helpers.ModifyParameterName(iv.PropertyName) +
                    "' onchange='solritia_valuelistdropdown_" + 
                    Helpers.ModifyParameterName(iv.PropertyName) +
                    "_change();'>";

                // Options are written in the table's row order; only the recursive walk sorts
                // values.
                var valuelists = supplierDataset.ValueListValues
                .Cast<SupplierDataset.ValueListValuesRow>()
                .Where(valuerow => valuerow.ValueListGUID == outer);
                foreach (var valuerow in valuelists)
                {
                    string subvaluelistguid = "";
                    if (!valuerow.IsSubValueListGUIDNull() && valuerow.SubValueListGUID != "" && valuerow.SubValueListGUID != "<none>")
                    {
                        subvaluelistguid = " data-subvaluelistguid='list_" + valuerow.SubValueListGUID + "'";
                    }
                    string image = "";
                    string description = "";
                    // A description is emitted only together with an image.
                    if (!valuerow.IsImageFileGUIDNull() && valuerow.ImageFileGUID != "")
                    {
                        string imageGUID = valuerow.ImageFileGUID;

                        string fullpath = Helpers.GetFullFilePathOnDisk(supplierDataset, imageGUID);

                        image = " data-image='" + escapeForHtmlInJs(fullpath.Replace("\\", "/")) + "'";

                        if (!valuerow.IsDataNull())
                        {
                            description = " data-description='" + escapeForHtmlInJs(valuerow.Data) + "'";
                        }

                    }

                    // A value is written "tag|display text": "A1|Large" gives the option value
                    // "A1" and the text "Large", which is then localized. Without a bar, both are
                    // "A1", and parts after a second bar are ignored.
                    var vs = valuerow.Value.Split('|');
                    var valueTag = vs[0];
                    var valueDisplayText = vs[0];
                    if (vs.Length > 1)
                    {
                        valueDisplayText = vs[1];
                    }

                    // Values, paths and descriptions are escaped for single-quoted HTML inside a
                    // double-quoted JS string.
                    result += "<option value='" + escapeForHtmlInJs(valueTag) + "'" + subvaluelistguid + image + description + " >" + escapeForHtmlInJs(getLocalizedText(valueDisplayText)) + "</option>";
                }
                result += "</select>";

                // Closes the JavaScript string and adds the comma that separates it from the next
                // entry.
                result += "\",";
            }
            // Each list entry is followed by a comma, so the last character here is that trailing
            // comma and is cut off. If the recursion found no sub lists, the result is only "var
            // subvaluelists = {", and nothing is cut.
            if (result.EndsWith(",")) result = result.Substring(0, result.Length - 1);
            result += "};\n";
            return result;
        }
        /// <summary>
        /// HTML-encodes the text so quotes, angle brackets and ampersands become entities and
        /// cannot end the single-quoted attribute or the double-quoted JavaScript string. It then
        /// doubles backslashes and turns CR and LF into escape sequences; null becomes an empty
        /// string. For example, a'b\c becomes a&amp;#39;b\\c.
        /// </summary>
        private static string escapeForHtmlInJs(string s)
        {
            return System.Net.WebUtility.HtmlEncode(s ?? "").Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
        }
        /// <summary>
        /// Depth-first walk: sub lists named by the starting list's values are recorded at the
        /// given level, theirs at the next level, and so on; with A pointing to B and B to C, B is
        /// level 0 and C is level 1. Values are sorted first, so the first hit follows the
        /// comparer's order.
        /// </summary>
        private void getValueListOptionsRecursively(SupplierDataset supplierDataset, string valuelistGUID, Dictionary<string, LevelAndListGUIDs> valuelistguids, int level)
        {
            var valuelis = supplierDataset.ValueLists.FindByGUID(valuelistGUID);
            var valuerows =
                supplierDataset.ValueListValues
                .Cast<SupplierDataset.ValueListValuesRow>()
                .Where(valuesrow => valuesrow.ValueListGUID == valuelistGUID).ToList();

            valuerows.Sort(new ValueListValuesRowComparer());
            foreach (var valuerow in valuerows)
            {
                if (!valuerow.IsSubValueListGUIDNull() && valuerow.SubValueListGUID != "" && valuerow.SubValueListGUID != "<none>")
                {
                    // A sub list keeps the level where it was first reached. The recursion
                    // descends only on the first hit.
                    if (!valuelistguids.ContainsKey(valuerow.SubValueListGUID))
                    {
                        // Adding before recursing means a list that refers back to one already
                        // seen stops the walk instead of looping.
                        valuelistguids.Add(valuerow.SubValueListGUID, new LevelAndListGUIDs(level, valuerow.SubValueListGUID));
                        getValueListOptionsRecursively(supplierDataset, valuerow.SubValueListGUID, valuelistguids, level + 1);
                    }
                }

            }
        }
        /// <summary>
        /// Returns the first translation row for the selected language and this property type GUID;
        /// otherwise returns the name run through getLocalizedText.
        /// </summary>
        private string getLocalizedPropertyTypeName(SolriTiaDataset solritiadataset, string propertyTypeGUID, string propertytypename)
        {
            propertytypename = getLocalizedText(propertytypename);
            // Check localizations
            foreach (var row in solritiadataset.PropertyTypeTranslations)
            {
                if (row.LanguageName == _selectedlocalization)
                {
                    if (row.PropertyTypeGUID == propertyTypeGUID)
                    {
                        return row.Translation;
                    }
                }
            }
            return propertytypename;
        }
        /// <summary>
        /// Picks a product image path by falling back through four queries: a first image in the
        /// selected language, any first image, any image in that language, and then any image at
        /// all. With no images it returns an empty string.
        /// </summary>
        private string getProductImagePath(SupplierDataset supplierDataset, string catoritemguid)
        {
            List<SupplierDataset.ProductImagesRow> productImages = Helpers.GetAllProductImages(supplierDataset, catoritemguid);
            var productImageQuery = productImages.Cast<SupplierDataset.ProductImagesRow>()
                .Where(row => !row.IsLanguageNull() && row.Language == _selectedlocalization && !row.IsIsImage1Null() && row.IsImage1);

            if (productImageQuery.Count() > 0)
            {
                // A chosen row without an image file GUID resolves from an empty string rather
                // than falling through to the next query.
                return Helpers.GetFullFilePathOnDisk(supplierDataset, productImageQuery.First().IsImageFileGUIDNull() ? "" : productImageQuery.First().ImageFileGUID);
            }
            else
            {
                productImageQuery = productImages.Cast<SupplierDataset.ProductImagesRow>()
                    .Where(row => !row.IsIsImage1Null() && row.IsImage1);
                if (productImageQuery.Count() > 0)
                {
                    return Helpers.GetFullFilePathOnDisk(supplierDataset, productImageQuery.First().IsImageFileGUIDNull() ? "" : productImageQuery.First().ImageFileGUID);
                }
                else
                {
                    productImageQuery = productImages.Cast<SupplierDataset.ProductImagesRow>()
                        .Where(row => !row.IsLanguageNull() && row.Language == _selectedlocalization);
                    if (productImageQuery.Count() > 0)
                    {
                        return Helpers.GetFullFilePathOnDisk(supplierDataset, productImageQuery.First().IsImageFileGUIDNull() ? "" : productImageQuery.First().ImageFileGUID);
                    }
                    else
                    {
                        if (productImages.Cast<SupplierDataset.ProductImagesRow>().Count() > 0)
                        {

                            return Helpers.GetFullFilePathOnDisk(supplierDataset, productImages.Cast<SupplierDataset.ProductImagesRow>().First().IsImageFileGUIDNull() ? "" : productImages.Cast<SupplierDataset.ProductImagesRow>().First().ImageFileGUID);
                        }
                    }
                }
            }

            return "";
        }
        #endregion
    }
}
