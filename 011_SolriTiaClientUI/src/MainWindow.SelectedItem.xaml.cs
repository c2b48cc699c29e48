/*
 * Fills the selected-item area of the main window for one supplier item or category.
 * setSelectedItem looks up the row, gathers its property values and attachments, and filters the
 * attachments by language, allowed file type, software version and an optional file-name pattern.
 * It then builds either Revit "insert as" radio buttons or clickable AlternativeItem controls in
 * StackPanel_Alternatives, and puts other openable files into StackPanel_CommonAlternatives. Both
 * panels are cleared first, so each call replaces the previous selection. It writes shared window
 * state (updateEnabled, RevitTypeToAdd, StructuralType) and the SupplierWindow's SelectedItemGUID
 * and _propertyValuesWithInfos.
 */
using ElreRia;
using VeldeVo;
using SolriTia.TemplateEngine;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using static VeldeVo.ConstsAndEnums;

namespace SolriTia.ClientUI {
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window {

        /// <summary>
        /// Shows the item or category itemGUID of supplier supplierGUID. alternativenamefilter is a
        /// file-name pattern that limits which attachments are shown; an item's own FileNameFilter
        /// replaces it. translation is matched against each attachment's Languages list.
        /// isInitialShow enables reading properties from a DMD file, and together with recomputeDMD
        /// decides whether DMD/3D alternatives are rebuilt. alwaysHideAlternatives is not read in
        /// this method.
        /// </summary>
        public void setSelectedItem(string supplierGUID, string itemGUID, bool isCategory, bool alwaysHideAlternatives,
            string alternativenamefilter = "", string translation = "", bool isInitialShow = true, bool recomputeDMD = false) {
            
            // Both panels are emptied before the supplier lookup, so an unknown supplier leaves
            // them empty instead of showing the previous item.
            StackPanel_Alternatives.Children.Clear();
            StackPanel_CommonAlternatives.Children.Clear();
            SupplierWindow rkc = GetSupplierWindow(supplierGUID);
            if (rkc == null) return;
            rkc.SelectedItemGUID = itemGUID;
            // Starts false on every call; only an item whose platform bitmask includes the current
            // CAD software sets it back to true below, so a category or a missing row always
            // leaves it false.
            updateEnabled = false;
            bool showAttachments = false;
            SupplierDataset.CategoriesRow categoryrow = null;
            SupplierDataset.ItemsRow itemrow = null;
            string textInDXF = "";
            string nodename = "";
            if (isCategory) {
                categoryrow = rkc._supplierdataset.Categories.FindByGUID(itemGUID);
                if (categoryrow != null) {
                    showAttachments = !categoryrow.IsShowAttachmentsNull() && categoryrow.ShowAttachments
                        || !categoryrow.IsDisplaySubItemsAsPageNull() && categoryrow.DisplaySubItemsAsPage;
                    if (!categoryrow.IsTextInDXFNull()) {
                        textInDXF = categoryrow.TextInDXF;
                    }
                    if (!categoryrow.IsNameNull()) {
                        nodename = categoryrow.Name;
                    }
                }
            } else {
                itemrow = rkc._supplierdataset.Items.FindByGUID(itemGUID);
                if (itemrow != null) {
                    if (!itemrow.IsTextInDXFNull()) {
                        textInDXF = itemrow.TextInDXF;
                    }
                    if (!itemrow.IsNameNull()) {
                        nodename = itemrow.Name;
                    }
                    // A blank or whitespace-only FileNameFilter is ignored and the caller's
                    // alternativenamefilter stays in force.
                    if (!itemrow.IsFileNameFilterNull() && itemrow.FileNameFilter.Trim() != "") {
                        alternativenamefilter = itemrow.FileNameFilter;
                        rkc._propertyValuesWithInfos = ElreRia.Helpers.GetPropertyValuesWithInfo(
                            rkc._supplierdataset, rkc._solritiadataset, rkc.SelectedItemGUID, _selectedlocalization);

                        Dictionary<string, ElreRia.PropertyValueInfo> newvalues = GetModifiedPropertyValues(rkc.SelectedItemGUID, rkc.SupplierGUID);
                        // Each "<%Name%>" placeholder in the filter is replaced by that property's
                        // final value. For example, the filter "chair_<%Width%>" with Width = 800
                        // becomes "chair_800". Placeholders with no matching property stay as they
                        // are.
                        foreach (ElreRia.PropertyValueInfo pv in newvalues.Values) {
                            if (newvalues.ContainsKey(pv.PropertyName)) {
                                pv.FinalValue = newvalues[pv.PropertyName].FinalValue;
                            }
                            alternativenamefilter = alternativenamefilter.Replace("<%" + pv.PropertyName + "%>", pv.FinalValue);
                        }
                    }
                    // Bitwise test of the item's platform mask against the current software flag.
                    // If the mask is 6 and CadSoftware is 4, then 6 & 4 = 4, which is non-zero, so
                    // updates are enabled.
                    if (!itemrow.IsCADPlatformsUpdateEnabledNull() && (itemrow.CADPlatformsUpdateEnabled
                           & (int)CadSoftware) != 0) {
                        updateEnabled = true;
                    }
                }
            }
            // The first property whose value row has a value list and is marked IsAttachmentFilter
            // switches on attachment filtering. Its list GUID and final value are passed to
            // DoesFilenamePatternMatch, and the break makes any later such property ignored.
            Dictionary<string, ElreRia.PropertyValueInfo> propertyvalues = GetModifiedPropertyValues(itemGUID, supplierGUID);
            string valuelistguid = "";
            bool filterAttachments = false;
            string attachmentFilterString = "";
            foreach (ElreRia.PropertyValueInfo pv in propertyvalues.Values) {
                if (pv.PropertyValueRow != null && pv.PropertyValueRow.ValueListGUID != null &&
                        pv.PropertyValueRow.IsAttachmentFilter) {
                    filterAttachments = true;
                    valuelistguid = pv.PropertyValueRow.ValueListGUID;
                    attachmentFilterString = pv.FinalValue;
                    break;
                }
            }
            // Attachments are gathered with MainSupplierGUID, not supplierGUID, while item lookups
            // use the SupplierWindow's own dataset.
            List<SupplierDataset.AttachmentsRow> attachmentrows =
                ElreRia.Helpers.GetAllAttachments(rkc._supplierdataset, itemGUID, MainSupplierGUID);
            // Flattens the grouped property values into one name-keyed dictionary. When a name
            // appears in more than one group, the first occurrence is kept and later ones are
            // skipped, so no duplicate-key exception is thrown.
            Dictionary<string, ElreRia.PropertyValueInfo> propertyvaluesdictionary = new Dictionary<string, ElreRia.PropertyValueInfo>();
            if (rkc._propertyValuesWithInfos != null) {
                foreach (List<ElreRia.PropertyValueInfo> pvis in rkc._propertyValuesWithInfos) {
                    foreach (ElreRia.PropertyValueInfo pvi in pvis) {
                        if (!propertyvaluesdictionary.ContainsKey(pvi.PropertyName)) {
                            propertyvaluesdictionary.Add(pvi.PropertyName, pvi);
                        }
                    }
                }
            }
            ElreRia.Helpers.SolveAreaProperties(rkc._supplierdataset, propertyvaluesdictionary, attachmentrows, itemGUID);
            HashSet<StructuralTypes> structuraltypes = new HashSet<StructuralTypes>();
            HashSet<StructuralTypes> disabledstructuraltypes = new HashSet<StructuralTypes>();
            // Each of the six marker properties works the same way. If the property exists, its
            // structural type is offered. If its final value is anything other than "1", the type
            // is also disabled. For example, IsStructuralBeamObject = "0" gives a beam button that
            // is shown but greyed out. A missing property offers nothing.
            if (propertyvaluesdictionary.ContainsKey("IsComponentObject")) {
                structuraltypes.Add(StructuralTypes.DS_Component);
                if (propertyvaluesdictionary["IsComponentObject"].FinalValue != "1") {
                    disabledstructuraltypes.Add(StructuralTypes.DS_Component);
                }
            }
            if (propertyvaluesdictionary.ContainsKey("IsStructuralBeamObject")) {
                structuraltypes.Add(StructuralTypes.DS_Beam);
                if (propertyvaluesdictionary["IsStructuralBeamObject"].FinalValue != "1") {
                    disabledstructuraltypes.Add(StructuralTypes.DS_Beam);
                }
            }
            if (propertyvaluesdictionary.ContainsKey("IsStructuralColumnObject")) {
                structuraltypes.Add(StructuralTypes.DS_Column);
                if (propertyvaluesdictionary["IsStructuralColumnObject"].FinalValue != "1") {
                    disabledstructuraltypes.Add(StructuralTypes.DS_Column);
                }
            }
            if (propertyvaluesdictionary.ContainsKey("IsStructuralWallObject")) {
                structuraltypes.Add(StructuralTypes.DS_Wall);
                if (propertyvaluesdictionary["IsStructuralWallObject"].FinalValue != "1") {
                    disabledstructuraltypes.Add(StructuralTypes.DS_Wall);
                }
            }
            if (propertyvaluesdictionary.ContainsKey("IsStructuralFloorObject")) {
                structuraltypes.Add(StructuralTypes.DS_Floor);
                if (propertyvaluesdictionary["IsStructuralFloorObject"].FinalValue != "1") {
                    disabledstructuraltypes.Add(StructuralTypes.DS_Floor);
                }
            }
            if (propertyvaluesdictionary.ContainsKey("IsStructuralRoofObject")) {
                structuraltypes.Add(StructuralTypes.DS_Roof);
                if (propertyvaluesdictionary["IsStructuralRoofObject"].FinalValue != "1") {
                    disabledstructuraltypes.Add(StructuralTypes.DS_Roof);
                }
            }

            bool isFloorOrWall = false;
            bool isColumnOrBeam = false;
            // Uses equality, not HasFlag, so these two flags are set only when the software is
            // exactly Revit. They decide whether the Revit radio-button block runs even with no
            // CAD model attachment.
            if (CadSoftware == CADSoftware.Revit) {
                if (structuraltypes.Contains(StructuralTypes.DS_Floor) || 
                    structuraltypes.Contains(StructuralTypes.DS_Roof) || 
                    structuraltypes.Contains(StructuralTypes.DS_Wall)) {
                    isFloorOrWall = true;
                }
                if (structuraltypes.Contains(StructuralTypes.DS_Column) ||
                    structuraltypes.Contains(StructuralTypes.DS_Beam) ||
                    structuraltypes.Contains(StructuralTypes.DS_Component)) {
                    isColumnOrBeam = true;
                }
            }

            // Builds the whitelist of file-type GUIDs that count as CAD models for the current
            // software. Flags combine, so a value carrying several platforms gets the union. The
            // extra Revit family and schedule types are added only when the software is exactly
            // Revit.
            List<string> allowedfiletypes = new List<string>();
            if (CadSoftware.HasFlag(CADSoftware.NanoCAD)) {
                allowedfiletypes.Add("Filetype_dwg");
                allowedfiletypes.Add("Filetype_csharp");
                allowedfiletypes.Add("Filetype_vb");
                allowedfiletypes.Add("Filetype_dxf");
                allowedfiletypes.Add("Filetype_dmd");
            }
            if (CadSoftware.HasFlag(CADSoftware.Revit)) {
                allowedfiletypes.Add("Filetype_rfa");
                if (CadSoftware == CADSoftware.Revit) {
                    allowedfiletypes.Add("Filetype_revittxt");
                    allowedfiletypes.Add("Filetype_revitpset");
                    allowedfiletypes.Add("Filetype_revititemdll");
                    allowedfiletypes.Add("Filetype_rfabeam");
                    allowedfiletypes.Add("Filetype_rfacolumn");
                    allowedfiletypes.Add("Filetype_rfabrace");
                    allowedfiletypes.Add("Filetype_rvtschedule");
                    allowedfiletypes.Add("Filetype_rfacurtainpanel");
                    allowedfiletypes.Add("Filetype_rfacurtainmullion");
                }
            }
            if (CadSoftware.HasFlag(CADSoftware.BricsCAD)) {
                allowedfiletypes.Add("Filetype_bcaditemdll");
            }

            List<SupplierDataset.AttachmentsRow> cadmodelspossiblities = new List<SupplierDataset.AttachmentsRow>();
            List<SupplierDataset.AttachmentsRow> attachments = new List<SupplierDataset.AttachmentsRow>();
            List<SupplierDataset.AttachmentsRow> parametersrows = new List<SupplierDataset.AttachmentsRow>();

            // Only on the initial show, the first DMD attachment's file is read for "name=value"
            // entries. Each entry whose name is already a known property overwrites that
            // property's FinalValue. For example, "Height=1200" sets Height to 1200, and names not
            // in the dictionary are ignored.
            if (isInitialShow) {
                if (attachmentrows.Any(x => x.FileTypeGUID == "Filetype_dmd")) {
                    SupplierDataset.AttachmentsRow attachmentrow = attachmentrows.First(x => x.FileTypeGUID == "Filetype_dmd");
                    List<string> dxfproperties = FreeCADHelper.getCurrentDxfProperties(
                        ElreRia.Helpers.GetFullFilePathOnDisk(rkc._supplierdataset, attachmentrow.FileGUID));
                    if (dxfproperties != null) {
                        foreach (string dxfprop in dxfproperties) {
                            string[] propsplit = dxfprop.Split('=');
                            if (propertyvaluesdictionary.ContainsKey(propsplit[0])) {
                                ElreRia.PropertyValueInfo pi = propertyvaluesdictionary[propsplit[0]];
                                pi.FinalValue = propsplit[1];
                                propertyvaluesdictionary[propsplit[0]] = pi;
                            }
                        }
                    }
                }
            }

            // Sorts every attachment into one of three lists: CAD model candidates, parameter rows
            // (handed to the Revit radio buttons), or generic attachments for the common panel.
            foreach (SupplierDataset.AttachmentsRow row in attachmentrows) {
                bool typeallowed = allowedfiletypes.Any(filetype => filetype == row.FileTypeGUID);

                // A null or empty Languages field means the attachment is shown for every
                // language. Otherwise the comma-separated list must contain translation exactly,
                // so "en,de" matches "de" but "en, de" does not, because of the space.
                if (row.IsLanguagesNull() || row.Languages == "" || row.Languages.Split(',').Any(language => language == translation)) {
                    if(row.IsSoftwareVersionNull()) {
                        // A null version is written back into the dataset row as 0, so the
                        // comparison below and the version grouping and sorting later see a
                        // number. A version-0 row is never excluded by SoftwareVersion.
                        row.SoftwareVersion = 0;
                    }

                    if((row.AttachmentTypeGUID == "atttype_cadmodel" || row.AttachmentTypeGUID == "atttype_itemextension") && typeallowed && row.SoftwareVersion <= SoftwareVersion) {
                        // Precedence is (no pattern and no attachment filter) || Revit. Under
                        // Revit every candidate is kept here, and the pattern is applied later,
                        // only to the first version group, in the Revit block.
                        if (alternativenamefilter == "" && !filterAttachments || CadSoftware == ConstsAndEnums.CADSoftware.Revit) {
                            cadmodelspossiblities.Add(row);
                        } else {
                            if (DoesFilenamePatternMatch(supplierGUID, row, alternativenamefilter, filterAttachments, valuelistguid,
                                attachmentFilterString)) {
                                cadmodelspossiblities.Add(row);
                            }
                        }
                    } else if(row.AttachmentTypeGUID == "atttype_parameters") {
                        parametersrows.Add(row);
                    } else {
                        // Despite the blacklist table's name, a file whose lowercased extension is
                        // found there is kept out of the common attachments. For example,
                        // "Manual.PDF" is looked up as "pdf". An attachment with no file row is
                        // not checked and stays eligible.
                        bool issidebarattachment = false;
                        SupplierDataset.FilesRow filerow = rkc._supplierdataset.Files.FindByGUID(row.FileGUID);
                        if(filerow != null) {
                            string extension = Path.GetExtension(filerow.Filename).Replace(".", "").ToLower();
                            if(rkc._supplierdataset.OpenAttachmentBlacklist.FindByExtension(extension) != null) {
                                issidebarattachment = true;
                            }
                        }
                        if(!issidebarattachment) {
                            if (alternativenamefilter == "" && !filterAttachments) {
                                attachments.Add(row);
                            } else {
                                if (DoesFilenamePatternMatch(supplierGUID, row, alternativenamefilter, filterAttachments,
                                    valuelistguid, attachmentFilterString)) {
                                    attachments.Add(row);
                                }
                            }
                        }
                    }
                }
            }

            if ((isCategory && showAttachments) || !isCategory) {
                // Floor, wall and roof types in Revit can be inserted without any model file, so
                // isFloorOrWall alone is enough to build the choice buttons.
                if ((cadmodelspossiblities.Count() > 0 || attachments.Count() > 0) || isFloorOrWall) {

                    List<SupplierDataset.AttachmentsRow> cadmodelspossibilitiessorted = cadmodelspossiblities.ToList();
                    // The lists are copied before sorting so the unsorted lists stay unchanged.
                    // Later code takes the first element after this sort as the version group to
                    // show.
                    cadmodelspossibilitiessorted.Sort(new AttachmentRowSoftwareVersionComparer());

                    List<SupplierDataset.AttachmentsRow> attachmentssorted = attachments.ToList();
                    attachmentssorted.Sort(new AttachmentRowSoftwareVersionComparer());

                    if (CadSoftware == CADSoftware.Revit) {
                        List<SupplierDataset.FilesRow> rows = new List<SupplierDataset.FilesRow>();
                        if (cadmodelspossibilitiessorted.Count > 0) {
                            // Keeps only candidates sharing the first row's version, applies the
                            // name pattern and attachment filter to them, orders them by index,
                            // and takes the first row's file. A candidate that would only match in
                            // another version group is not considered.
                            decimal firstrowversion = cadmodelspossibilitiessorted.First().SoftwareVersion;
                            List<SupplierDataset.AttachmentsRow> firstList = new List<SupplierDataset.AttachmentsRow>();
                            foreach(SupplierDataset.AttachmentsRow row in cadmodelspossibilitiessorted) {
                                if(row.SoftwareVersion == firstrowversion) {
                                    if (alternativenamefilter == "" && !filterAttachments) {
                                        firstList.Add(row);
                                    } else {
                                        if (DoesFilenamePatternMatch(supplierGUID, row, alternativenamefilter,
                                            filterAttachments, valuelistguid, attachmentFilterString)) {
                                            firstList.Add(row);
                                        }
                                    }
                                }
                            }
                            firstList.Sort(new AttachmentRowIndexComparer());
                            if (firstList.Count() == 0) {
                                // Reached when every candidate of that version failed the pattern.
                                // rows then stays empty, so no component button is created below.
                                MessageBox.Show("No attachments specified or all filtered out");
                            } else {

                                SupplierDataset.AttachmentsRow firstrow = firstList.First();
                                rows = (from row in rkc._supplierdataset.Files.Cast<SupplierDataset.FilesRow>()
                                        where row.GUID == firstrow.FileGUID
                                        select row).ToList();

                                // Structural types declared on the chosen attachment itself are
                                // added to those from properties. None of them is marked disabled,
                                // since disabledstructuraltypes is not touched here.
                                structuraltypes.UnionWith(StructuralTypesFromString(firstrow.StructuralTypes));
                            }
                        }
                        if (isColumnOrBeam || isFloorOrWall || rows.Count() > 0) {
                            if (nodename != "") {
                                RevitTypeToAdd = nodename;
                                // While in update mode, the previously chosen structural type is
                                // kept, and only the Revit type name is replaced.
                                if (!updateMode) {
                                    StructuralType = StructuralTypes.DS_Component;
                                }
                            }

                            if (rows.Count() > 0) {
                                SupplierDataset.FilesRow filerow = rows.First();
                            }

                            // The component button needs a model file and is dropped when beam or
                            // column is offered. A family that also declares beam or column is
                            // then inserted only through those buttons.
                            if (rows.Count() > 0 && !structuraltypes.Contains(StructuralTypes.DS_Beam) && !structuraltypes.Contains(StructuralTypes.DS_Column)) {
                                RadioButton rbcomponent = new RadioButton();
                                rbcomponent.Content = "Insert as component";
                                rbcomponent.Margin = new Thickness(10, 0, 10, 0);
                                rbcomponent.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                rbcomponent.Tag = new AlternativeInfo(StructuralTypes.DS_Component, parametersrows);
                                StackPanel_Alternatives.Children.Add(rbcomponent);
                            }
                            if (structuraltypes.Contains(StructuralTypes.DS_Beam)) {
                                RadioButton rbbeam = new RadioButton();
                                rbbeam.Content = "Insert as beam";
                                rbbeam.Margin = new Thickness(10, 0, 10, 0);
                                rbbeam.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                rbbeam.Tag = new AlternativeInfo(StructuralTypes.DS_Beam, parametersrows);
                                StackPanel_Alternatives.Children.Add(rbbeam);
                                if (disabledstructuraltypes.Contains(StructuralTypes.DS_Beam)) {
                                    rbbeam.IsEnabled = false;
                                }
                            }
                            if (structuraltypes.Contains(StructuralTypes.DS_Column)) {
                                RadioButton rbcolumn = new RadioButton();
                                rbcolumn.Content = "Insert as column";
                                rbcolumn.Margin = new Thickness(10, 0, 10, 0);
                                rbcolumn.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                rbcolumn.Tag = new AlternativeInfo(StructuralTypes.DS_Column, parametersrows);
                                StackPanel_Alternatives.Children.Add(rbcolumn);
                                if (disabledstructuraltypes.Contains(StructuralTypes.DS_Column)) {
                                    rbcolumn.IsEnabled = false;
                                }
                            }
                            if (structuraltypes.Contains(StructuralTypes.DS_Wall)) {
                                RadioButton rbwall = new RadioButton();
                                // The label depends on whether _softwareVersion is at least 2015.
                                // This applies in the same way to the wall, floor and roof
                                // buttons.
                                if (_softwareVersion >= 2015) {
                                    rbwall.Content = "Insert as wall";
                                } else {
                                    rbwall.Content = "Add to project wall types";
                                }
                                rbwall.Margin = new Thickness(10, 0, 10, 0);
                                rbwall.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                rbwall.Tag = new AlternativeInfo(StructuralTypes.DS_Wall, parametersrows);
                                StackPanel_Alternatives.Children.Add(rbwall);
                                if (disabledstructuraltypes.Contains(StructuralTypes.DS_Wall)) {
                                    rbwall.IsEnabled = false;
                                }
                            }
                            if (structuraltypes.Contains(StructuralTypes.DS_Floor)) {
                                RadioButton rbfloor = new RadioButton();
                                if (_softwareVersion >= 2015) {
                                    rbfloor.Content = "Insert as floor";
                                } else {
                                    rbfloor.Content = "Add to project floor types";
                                }
                                rbfloor.Margin = new Thickness(10, 0, 10, 0);
                                rbfloor.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                rbfloor.Tag = new AlternativeInfo(StructuralTypes.DS_Floor, parametersrows);
                                StackPanel_Alternatives.Children.Add(rbfloor);
                                if (disabledstructuraltypes.Contains(StructuralTypes.DS_Floor)) {
                                    rbfloor.IsEnabled = false;
                                }
                            }
                            if (structuraltypes.Contains(StructuralTypes.DS_Roof)) {
                                RadioButton rbroof = new RadioButton();
                                if (_softwareVersion >= 2015) {
                                    rbroof.Content = "Insert as roof";
                                } else {
                                    rbroof.Content = "Add to project roof types";
                                }
                                rbroof.Margin = new Thickness(10, 0, 10, 0);
                                rbroof.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                rbroof.Tag = new AlternativeInfo(StructuralTypes.DS_Roof, parametersrows);
                                StackPanel_Alternatives.Children.Add(rbroof);
                                if (disabledstructuraltypes.Contains(StructuralTypes.DS_Roof)) {
                                    rbroof.IsEnabled = false;
                                }
                            }
                            // Checks the first radio button in the panel and stops. Every child is
                            // a RadioButton here because the panel was cleared at the start. A
                            // disabled first button is checked as well, and an empty panel is left
                            // alone.
                            foreach (RadioButton radiobutton in StackPanel_Alternatives.Children) {
                                radiobutton.IsChecked = true;
                                break;
                            }
                        }
                    } else if (CadSoftware.HasFlag(CADSoftware.NanoCAD) || CadSoftware == CADSoftware.Blender || CadSoftware.HasFlag(CADSoftware.FreeCAD)) {
                        List<SupplierDataset.AttachmentsRow> foundsortedrows = cadmodelspossibilitiessorted;
                        if (foundsortedrows.Count() > 0) {
                            SupplierDataset.AttachmentsRow newestrow = foundsortedrows.First();
                            // Only rows with the same SoftwareVersion as the first sorted row are
                            // shown. For example, sorted versions 2022, 2022, 2019 give two
                            // alternatives.
                            decimal version = newestrow.SoftwareVersion;
                            List<SupplierDataset.AttachmentsRow> foundversions = (from row in foundsortedrows.Cast<SupplierDataset.AttachmentsRow>()
                                                                                  where row.SoftwareVersion == version
                                                                                  select row).ToList();
                            // Rows with a null Index get 0 written into the dataset row. The index
                            // sort runs only when at least one row already carried an index;
                            // otherwise the version-sorted order is kept.
                            bool hasnullrow = false;
                            foreach(SupplierDataset.AttachmentsRow foundrow in foundversions) {
                                if(foundrow.IsIndexNull()) {
                                    foundrow.Index = 0;
                                } else {
                                    hasnullrow = true;
                                }
                            }
                            if(hasnullrow) {
                                foundversions.Sort(new AttachmentRowIndexComparer());
                            }
                            foreach (SupplierDataset.AttachmentsRow row in foundversions) {
                                string textpositionindxf = "";
                                if (!row.IsTextPositionInDXFNull() && row.TextPositionInDXF != "") {
                                    textpositionindxf = row.TextPositionInDXF;
                                }
                                AlternativeItem alternative = new AlternativeItem(rkc._supplierdataset, this,
                                    rkc.SupplierGUID, itemGUID, nodename, !isCategory, textInDXF, textpositionindxf);
                                // Main-panel alternatives use
                                // alternativeitem_OnAlternativeClicked. The common panel below
                                // uses a different handler and the tooltip "Open file in default
                                // program".
                                alternative.OnAlternativeClicked += alternativeitem_OnAlternativeClicked;

                                // DMD and 3D rows are handed to DetermineDMDAlternatives, which
                                // receives the target panel and this alternative. Outside the
                                // initial show and without recomputeDMD, nothing is added for
                                // them, so those entries disappear on a later refresh.
                                if (row.FileTypeGUID == "Filetype_dmd" || row.FileTypeGUID == "Filetype_3D") {
                                    if (recomputeDMD || isInitialShow) {
                                        DetermineDMDAlternatives(supplierGUID, row, StackPanel_Alternatives, isInitialShow, itemGUID, alternative, false);
                                    }
                                } else {
                                    // C# and VB sources are shown as shape files with extension
                                    // "DWG", and the source file itself is used as the thumbnail
                                    // path. This alternative is added even when no file row
                                    // exists, leaving CADFileGUID and the thumbnail unset.
                                    if (row.FileTypeGUID == "Filetype_csharp" || row.FileTypeGUID == "Filetype_vb") {
                                        if (!row.IsNameNull()) {
                                            alternative.Text = row.Name;
                                        }
                                        alternative.AlternativeType = AlternativeItem.AlternativeTypes.ShapeFile;
                                        alternative.FileExtension = "DWG";
                                        EnumerableRowCollection<SupplierDataset.FilesRow> filerows = (from row2 in rkc._supplierdataset.Files.Cast<SupplierDataset.FilesRow>()
                                                where row2.GUID == row.FileGUID
                                                select row2);

                                        if (filerows.Count() > 0) {
                                            SupplierDataset.FilesRow filerow = filerows.First();
                                            alternative.ThumbnailSourcePath = ElreRia.Helpers.GetFullFilePathOnDisk(rkc._supplierdataset, filerow.GUID);
                                            alternative.CADFileGUID = filerow.GUID;
                                        }

                                        StackPanel_Alternatives.Children.Add(alternative);
                                    } else if(row.FileTypeGUID == "Filetype_dxf") {
                                        alternative.AlternativeType = AlternativeItem.AlternativeTypes.DxfFile;
                                        if (!row.IsNameNull()) {
                                            alternative.Text = row.Name;
                                        }
                                        EnumerableRowCollection<SupplierDataset.FilesRow> filerows = (from row2 in rkc._supplierdataset.Files.Cast<SupplierDataset.FilesRow>()
                                                                                                   where row2.GUID == row.FileGUID
                                                                                                   select row2);

                                        if (filerows.Count() > 0) {
                                            SupplierDataset.FilesRow filerow = filerows.First();
                                            alternative.FileExtension = "DWG";
                                            alternative.CADFileGUID = filerow.GUID;
                                            StackPanel_Alternatives.Children.Add(alternative);
                                        } else {
                                            MessageBox.Show("No file associated with the item", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                                        }
                                    } else {
                                        // The where clause tests the outer attachment row, so it
                                        // selects files only when a thumbnail GUID is set. If the
                                        // GUID matches no file, no thumbnail path is set.
                                        EnumerableRowCollection<SupplierDataset.FilesRow> thumbnailfilerows = (from row2 in rkc._supplierdataset.Files.Cast<SupplierDataset.FilesRow>()
                                                                                                        where !row.IsThumbnailImageFileGUIDNull() && row.ThumbnailImageFileGUID == row2.GUID
                                                                                                        select row2);
                                        if (thumbnailfilerows.Count() > 0) {
                                            alternative.ThumbnailSourcePath = ElreRia.Helpers.GetFullFilePathOnDisk(rkc._supplierdataset, thumbnailfilerows.First().GUID);
                                        }

                                        if (!row.IsNameNull()) {
                                            alternative.Text = row.Name;
                                        }
                                        EnumerableRowCollection<SupplierDataset.FilesRow> filerows = (from row2 in rkc._supplierdataset.Files.Cast<SupplierDataset.FilesRow>()
                                                                                                      where row2.GUID == row.FileGUID
                                                                                                      select row2);

                                        if (filerows.Count() > 0) {
                                            SupplierDataset.FilesRow filerow = filerows.First();
                                            alternative.CADFileGUID = filerow.GUID;
                                            // The displayed extension is taken from the stored
                                            // file name, without the dot and in upper case. For
                                            // example, "chair.rfa" gives "RFA".
                                            alternative.FileExtension = Path.GetExtension(filerow.Filename).Replace(".", "").ToUpper();
                                            StackPanel_Alternatives.Children.Add(alternative);
                                        } else {
                                            MessageBox.Show("No file associated with the item", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                                        }
                                    }
                                }
                            }
                            // A single alternative is selected automatically, so the user can
                            // insert it without clicking. The cast assumes that the only child is
                            // an AlternativeItem.
                            if (StackPanel_Alternatives.Children.Count == 1) {
                                ((AlternativeItem)StackPanel_Alternatives.Children[0]).IsSelected = true;
                            }
                        }
                        
                    }

                    // The common panel repeats the main panel's steps (newest-version group, index
                    // handling, file-type branches) for generic attachments. It runs on every
                    // software type, including Revit.
                    if (attachments.Count > 0) {
                        StackPanel_CommonAlternatives.Children.Clear();
                        SupplierDataset.AttachmentsRow newestrow = attachmentssorted.First();
                        decimal version = newestrow.SoftwareVersion;
                        List<SupplierDataset.AttachmentsRow> foundversions = (from row in attachmentssorted.Cast<SupplierDataset.AttachmentsRow>()
                                                                              where row.SoftwareVersion == version
                                                                              select row).ToList();
                        bool hasnullrow = false;
                        foreach (SupplierDataset.AttachmentsRow foundrow in foundversions) {
                            if (foundrow.IsIndexNull()) {
                                foundrow.Index = 0;
                            } else {
                                hasnullrow = true;
                            }
                        }
                        if (hasnullrow) {
                            foundversions.Sort(new AttachmentRowIndexComparer());
                        }
                        foreach (SupplierDataset.AttachmentsRow row in foundversions) {
                            string textpositionindxf = "";
                            if (!row.IsTextPositionInDXFNull() && row.TextPositionInDXF != "") {
                                textpositionindxf = row.TextPositionInDXF;
                            }
                            AlternativeItem alternative = new AlternativeItem(rkc._supplierdataset, this,
                                    rkc.SupplierGUID, itemGUID, nodename, !isCategory, textInDXF, textpositionindxf);
                            alternative.OnAlternativeClicked += genericalternativeitem_OnAlternativeClicked;
                            alternative.ToolTip = "Open file in default program";

                            if (row.FileTypeGUID == "Filetype_dmd" || row.FileTypeGUID == "Filetype_3D") {
                                if (recomputeDMD || isInitialShow) {
                                    // The final argument is true here and false for the main
                                    // panel. DetermineDMDAlternatives gets that flag along with
                                    // the common panel as its target.
                                    DetermineDMDAlternatives(supplierGUID, row, StackPanel_CommonAlternatives, isInitialShow, itemGUID, alternative, true);
                                }
                            } else {
                                // Unlike the main panel, no thumbnail path is set for C# or VB
                                // entries here. The entry is still added without a file row, with
                                // no CADFileGUID.
                                if (row.FileTypeGUID == "Filetype_csharp" || row.FileTypeGUID == "Filetype_vb") {
                                    if (!row.IsNameNull()) {
                                        alternative.Text = row.Name;
                                    }
                                    alternative.AlternativeType = AlternativeItem.AlternativeTypes.ShapeFile;
                                    alternative.FileExtension = "DWG";
                                    EnumerableRowCollection<SupplierDataset.FilesRow> filerows = (from row2 in rkc._supplierdataset.Files.Cast<SupplierDataset.FilesRow>()
                                                                                                  where row2.GUID == row.FileGUID
                                                                                                  select row2);

                                    if (filerows.Count() > 0) {
                                        SupplierDataset.FilesRow filerow = filerows.First();

                                        alternative.CADFileGUID = filerow.GUID;
                                    }

                                    StackPanel_CommonAlternatives.Children.Add(alternative);
                                } else if (row.FileTypeGUID == "Filetype_dxf") {
                                    alternative.AlternativeType = AlternativeItem.AlternativeTypes.DxfFile;
                                    if (!row.IsNameNull()) {
                                        alternative.Text = row.Name;
                                    }
                                    EnumerableRowCollection<SupplierDataset.FilesRow> filerows = (from row2 in rkc._supplierdataset.Files.Cast<SupplierDataset.FilesRow>()
                                                                                                  where row2.GUID == row.FileGUID
                                                                                                  select row2);

                                    if (filerows.Count() > 0) {
                                        SupplierDataset.FilesRow filerow = filerows.First();
                                        alternative.FileExtension = "DWG";
                                        alternative.CADFileGUID = filerow.GUID;
                                        StackPanel_CommonAlternatives.Children.Add(alternative);
                                    } else {
                                        MessageBox.Show("No file associated with the item", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                                    }
                                } else {
                                    // The thumbnail comes from the attachment's own
                                    // ThumbnailImageFileGUID, and the entry is added only if its
                                    // main file row is found.
                                    EnumerableRowCollection<SupplierDataset.FilesRow> thumbnailfilerows = (from row2 in rkc._supplierdataset.Files.Cast<SupplierDataset.FilesRow>()
                                                                                                           where !row.IsThumbnailImageFileGUIDNull() && row.ThumbnailImageFileGUID == row2.GUID
                                                                                                           select row2);
                                    if (thumbnailfilerows.Count() > 0) {
                                        alternative.ThumbnailSourcePath = ElreRia.Helpers.GetFullFilePathOnDisk(rkc._supplierdataset, thumbnailfilerows.First().GUID);
                                    }

                                    if (!row.IsNameNull()) {
                                        alternative.Text = row.Name;
                                    }
                                    EnumerableRowCollection<SupplierDataset.FilesRow> filerows = (from row2 in rkc._supplierdataset.Files.Cast<SupplierDataset.FilesRow>()
                                                                                                  where row2.GUID == row.FileGUID
                                                                                                  select row2);

                                    if (filerows.Count() > 0) {
                                        SupplierDataset.FilesRow filerow = filerows.First();
                                        alternative.CADFileGUID = filerow.GUID;
                                        alternative.FileExtension = Path.GetExtension(filerow.Filename).Replace(".", "").ToUpper();
                                        StackPanel_CommonAlternatives.Children.Add(alternative);
                                    } else {
                                        MessageBox.Show("No file associated with the item", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
