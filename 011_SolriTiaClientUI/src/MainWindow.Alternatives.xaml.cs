/*
 * Builds the list of Alternative entries (the attachment and insertion options offered for one
 * selected item or category) for a supplier window, as part of MainWindow. CreateAlternatives
 * finds the supplier window and may stop early on the category's display flags or buildUpInPage.
 * It then loads property values, collects and filters attachments, and turns each attachment and
 * structural type into an Alternative through createAlternative, which calls getAlternativeImage
 * for its picture. The list is then extended with Revit placeholders, dmd entries are expanded
 * into their exported files, update mode filters the entries, unsupported ones are pushed back,
 * and everything is sorted by Index. C# and DXF thumbnails are drawn on the shared
 * PlaceholderCanvas and saved as PNG, and its objects are cleared after each snapshot so the next
 * render starts empty.
 */
using CefSharp;
using log4net.Repository;
using Microsoft.Win32;
using MyLibrary;
using SolriTia.CADTools;
using SolriTia.UserManager;
using ElreRia;
using VeldeVo;
using DaldeVo;
using System;
using System.IO.Compression;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Net.Mime;
using System.Runtime.InteropServices;
using System.Web;
using System.Windows;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using Color2 = System.Windows.Media.Color;
using Image = System.Drawing.Image;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxResult = System.Windows.MessageBoxResult;
using Point = System.Windows.Point;
using Window = System.Windows.Window;
using log4net;

namespace SolriTia.ClientUI
{
    public partial class MainWindow : Window
    {
		/// <summary>
		/// Returns null when no supplier window exists for supplierGUID. Returns an empty list when
		/// the category hides its alternatives, and otherwise the sorted alternatives. Of the
		/// optional parameters, only recomputeDMD is read below, and it controls whether expanded
		/// dmd files get real thumbnails and file paths.
		/// </summary>
		public List<Alternative> CreateAlternatives( string supplierGUID, string itemOrCatGUID, bool alwaysHideAlternatives, string alternativenamefilter = "", string translation = "" ,bool isInitialShow = true , bool recomputeDMD = false )
        {
            SupplierWindow supplierWindow = GetSupplierWindow(supplierGUID);
            // A missing window gives null, while the category checks below give an empty list, so
            // callers can tell the two cases apart.
            if (supplierWindow == null)
            {
                return null;
            }

            List<Alternative> alternatives = new List<Alternative>();

            // This is set before the lookups because GetModifiedPropertyValues on the next lines
            // reads supplierWindow.SelectedItemGUID.
            supplierWindow.SelectedItemGUID = itemOrCatGUID;
			var cat = supplierWindow._supplierdataset.Categories.FindByGUID(itemOrCatGUID);
			// If the GUID is not a category of this dataset, MapExternalGuid may map it through
			// MainSupplierGUID. The mapped value goes only into originalGuid for this lookup, and
			// later calls still receive itemOrCatGUID unchanged.
			if (cat == null)
			{
				string originalGuid = itemOrCatGUID;
				if (SystemExtension.MapExternalGuid( MainSupplierGUID , supplierWindow._supplierdataset , ref originalGuid ))
				{
					cat = supplierWindow._supplierdataset.Categories.FindByGUID(originalGuid);
				}
			}

			// When no category is found the GUID is treated as an item, and all of these category
			// checks are skipped.
			if (cat != null ) {
				// A category shows alternatives only if DisplaySubItemsAsPage or ShowAttachments
				// is true. A null flag counts as false, so a category with both flags null returns
				// an empty list.
				if ( cat.IsDisplaySubItemsAsPageNull() || cat.DisplaySubItemsAsPage == false ) {
					if ( cat.IsShowAttachmentsNull() || cat.ShowAttachments == false ) {
						return new List<Alternative>();
					}
				}
				bool shouldHideAlternatives , shouldClearItemList;
				// buildUpInPage decides through its out parameters whether the category hides its
				// alternatives. Only shouldHideAlternatives is read here.
				buildUpInPage(supplierGUID, itemOrCatGUID, out shouldHideAlternatives, out shouldClearItemList);
				if ( shouldHideAlternatives ) {
					return new List<Alternative>();
				}
			}

            // The result is stored on the supplier window, so other code working with that window
            // sees the values of the item shown last.
            supplierWindow._propertyValuesWithInfos = Helpers.GetPropertyValuesWithInfo(supplierWindow._supplierdataset, supplierWindow._solritiadataset, itemOrCatGUID, _selectedlocalization , MainSupplierGUID , true );
			Dictionary<string, PropertyValueInfo> modifiedPropertyValues = GetModifiedPropertyValues(supplierWindow.SelectedItemGUID, supplierWindow.SupplierGUID );
            // Attachments are collected, then filtered against the modified property values, and
            // only then passed to SolveAreaProperties. The loop below sees the list as it stands
            // after both calls.
            List<SupplierDataset.AttachmentsRow> allAttachments = Helpers.GetAllAttachments( supplierWindow._supplierdataset , itemOrCatGUID , MainSupplierGUID);
            filterAttachmentsByRules(supplierWindow, allAttachments, modifiedPropertyValues);
            Helpers.SolveAreaProperties(supplierWindow._supplierdataset, modifiedPropertyValues, allAttachments, itemOrCatGUID);

			// index counts only alternatives that were actually added. createAlternative uses it
			// as the running position for attachments without their own Index.
			var index = 0;
			foreach ( var att in allAttachments ) {
                // Attachments without a FileGUID produce no alternative at all.
                if ( !att.IsFileGUIDNull() ){
                    // Activity is decided once per attachment and shared by every structural-type
                    // copy made from it.
                    var isActive = IsAlternativeActive( supplierWindow , att , allAttachments , modifiedPropertyValues );
                    Alternative.AlternativeTypes alternativeType = default(Alternative.AlternativeTypes);
                    ConstsAndEnums.StructuralTypes structuralType = default(ConstsAndEnums.StructuralTypes);
                    Alternative.getAlternativeTypesWithFileTypeGUID(att.FileTypeGUID, out alternativeType, out structuralType);
                    var structuralTypesOfAttachment = ConstsAndEnums.StructuralTypesFromString ( att.StructuralTypes );
                    // When the attachment lists no structural types, the one derived from its file
                    // type is used. So each attachment yields at least one candidate, and one for
                    // each listed type, e.g. two types give two entries with consecutive index
                    // values.
                    if ( structuralTypesOfAttachment.Count == 0 ) { structuralTypesOfAttachment.Add(structuralType); }

                    foreach ( var structuralTypeOfAttachment in structuralTypesOfAttachment ){
                        var alternative = createAlternative(supplierWindow._supplierdataset, modifiedPropertyValues, att, alternativeType, structuralTypeOfAttachment, index, itemOrCatGUID, supplierGUID, isActive);
                        // createAlternative returns null for Revit entries in update mode when the
                        // item does not allow Revit updates. Those entries are skipped, and index
                        // is not advanced for them.
                        if ( alternative != null ) {
                            alternatives.Add(alternative);
                            index++;
                        }
                    }
                }
            }

			// adding master structural type even though not available in attachment
			if ( CadSoftware == ConstsAndEnums.CADSoftware.Revit ) {
                // Only the presence of each IsStructural*Object key is checked, not its value.
                // Every present key adds a Revit insertion entry for that structural type unless
                // one already exists.
                var nonSupportedStructuralTypes = new List<ConstsAndEnums.StructuralTypes>();
                if (modifiedPropertyValues.ContainsKey("IsStructuralFloorObject")) { nonSupportedStructuralTypes.Add(ConstsAndEnums.StructuralTypes.Floor); }
                if (modifiedPropertyValues.ContainsKey("IsStructuralRoofObject")) { nonSupportedStructuralTypes.Add(ConstsAndEnums.StructuralTypes.Roof); }
                if (modifiedPropertyValues.ContainsKey("IsStructuralWallObject")) { nonSupportedStructuralTypes.Add(ConstsAndEnums.StructuralTypes.Wall); }

                foreach ( var strType in nonSupportedStructuralTypes ) {
                    if ( alternatives.Find( x => x.AlternativeType == Alternative.AlternativeTypes.Revit && x.StructuralType == strType) == null ){
                        // A null attachment row makes createAlternative build a placeholder with
                        // Index equal to index itself. With no 1000 or 10000 offset, these
                        // placeholders sort ahead of attachment entries, e.g. index 2 against 1002
                        // or 10003.
                        var alternative = createAlternative(supplierWindow._supplierdataset, modifiedPropertyValues, null, Alternative.AlternativeTypes.Revit, strType, index, itemOrCatGUID, supplierGUID, true);
                        if ( alternative != null ) {
                            alternatives.Add(alternative);
                            index++;
                        }
                    }
                }
			}



            // Every dmd entry is replaced in place by either a loading placeholder or one entry
            // per exported file. Entries of other types are copied across in their original order.
            if (alternatives.Any(x=>x.Filetype == "dmd"))
            {

                var alternatives2 = new List<Alternative>();
                foreach (var alternative in alternatives)
                {

                    if (alternative.Filetype == "dmd")
                    {
                        // While DMD is not initialized, a single "Loading..." entry keeps the
                        // original functionality, ItemGUID and Index, so it takes the dmd entry's
                        // position after sorting.
                        if (this.DMDNotInitialized)
                        {
                            var alternativeLoading = new Alternative();
                            alternativeLoading.Text = "Loading...";
                            alternativeLoading.ImagePath = FileHelpers.PathCombine(Helpers.GetPublicSolritiaDataFolderPath(), "webUI\\resources\\icons\\solritia_loadingicon_transparent.gif");
                            alternativeLoading.Filetype = "";
                            alternativeLoading.AlternativeType = default(Alternative.AlternativeTypes);
                            alternativeLoading.AlternativeFunctionality = alternative.AlternativeFunctionality;
                            alternativeLoading.AttachmentGUID = "";
                            alternativeLoading.FilePath = "";
                            alternativeLoading.ItemGUID = alternative.ItemGUID;
                            alternativeLoading.Index = alternative.Index; 

                            alternatives2.Add(alternativeLoading);
                        }
                        else
                        {
                            var filesFreeCAD = FreeCADHelper.getDxfFilePaths(alternative.FilePath);
                            var filesexport = FreeCADHelper.getExportFilePaths(alternative.FilePath);

                            // DXF files come first, then export files. Each one becomes its own
                            // alternative.
                            foreach (var file in filesFreeCAD.Concat(filesexport).ToList())
                            {
                                var alternative2 = new Alternative();
                                string filename = Path.GetFileNameWithoutExtension(file);
                                // The label is the second underscore-separated part in upper case,
                                // e.g. "part_top_v2" gives "TOP". A name without an underscore is
                                // used as it stands.
                                string[] splittedName = filename.Split(new char[] { '_' });
                                if (splittedName.Length > 1)
                                {
                                    alternative2.Text = splittedName[1].ToUpperInvariant();
                                }
                                else
                                {
                                    alternative2.Text = filename;
                                }

                                // Removes the dot from the extension, e.g. ".dxf" becomes "dxf".
                                alternative2.Filetype = Path.GetExtension(file).Replace(".", "");

                                // The type key is built in the same "Filetype_" + extension form
                                // that attachment rows use, such as "Filetype_dxf".
                                getAlternativeTypesWithFileTypeGUID("Filetype_" + alternative2.Filetype, ref alternative2);
                                alternative2.setAlternativeFunctionality(CadSoftware, SoftwareVersion);

                                if (recomputeDMD)
                                {
                                    if (alternative2.AlternativeType == Alternative.AlternativeTypes.File2d)
                                    {
                                        // The thumbnail is read from a sibling file with
                                        // "_THUMBNAIL" before the extension, e.g. C:\x\a_top.dxf
                                        // becomes C:\x\a_top_THUMBNAIL.dxf. It is rendered into a
                                        // new GUID-named PNG in the temp folder.
                                        var thumbnailPath = Path.GetDirectoryName(file) + "\\" + Path.GetFileNameWithoutExtension(file) + "_THUMBNAIL" + Path.GetExtension(file);
                                        var tempPath = Helpers.GetSolriTiaTempFolder() + "\\" + Helpers.CreateGUID() + ".png";

                                        var result = dxfToPng(thumbnailPath, tempPath);

                                        // If rendering fails, dxfToPng has already shown a message
                                        // box, and the generic file icon is used instead.
                                        alternative2.ImagePath = result ? tempPath : FileHelpers.PathCombine(MainWindow.AssemblyDirectory, "resources\\file.png");
                                    }
                                    else
                                    {
                                        alternative2.ImagePath = filetypeToImage(alternative2.Filetype);
                                    }
                                }
                                else
                                {
                                    // Without recomputation no thumbnails are rendered; the
                                    // loading icon stays until CreateAlternatives runs again with
                                    // recomputeDMD.
                                    alternative2.ImagePath = FileHelpers.PathCombine(Helpers.GetPublicSolritiaDataFolderPath(), "webUI\\resources\\icons\\solritia_loadingicon_transparent.gif");
                                }

                                alternative2.AttachmentGUID = "";
                                // Without recomputation the path is left empty, so the entry
                                // cannot be opened until it is rebuilt with recomputeDMD set.
                                alternative2.FilePath = recomputeDMD ? file : "";
                                alternative2.ItemGUID = alternative.ItemGUID;
                                alternative2.Index = alternative.Index;

                                // Only 2D files inherit the DXF text and its position. Other types
                                // get an empty text and "0;0".
                                alternative2.TextInDXF = alternative2.AlternativeType == Alternative.AlternativeTypes.File2d ? alternative.TextInDXF : "";
                                alternative2.TextPositionInDXF = alternative2.AlternativeType == Alternative.AlternativeTypes.File2d ? alternative.TextPositionInDXF : "0;0";

                                alternative2.SupplierGUID = supplierGUID;
                                // The category is set after the type fields, since
                                // setAlternativeCategory runs once AlternativeType and Filetype
                                // are in place.
                                alternative2.setAlternativeCategory();



                                alternatives2.Add(alternative2);
                            }
                        }


                    }
                    else
                    {
                        alternatives2.Add(alternative);
                    }
                }

                alternatives = alternatives2;

            }



            // In update mode every non-insertion entry is kept. Insertion entries are filtered
            // into alternatives1, and FunctionalityText "Update" marks the entries that perform
            // the update.
            if (updateMode)
            {
                // Revit Update Item Logic
                bool isRevitUpdateNavisworksActive = false;
                bool isAttributesActive = false;

                List<Alternative> alternatives1 = new List<Alternative>();
                foreach (Alternative alternative in alternatives)
                {
                    if (alternative.AlternativeFunctionality == Alternative.AlternativeFunctionalities.Insertion)
                    {
                        // With no attachment name given, all insertion entries are kept except
                        // Navisworks Timeliner entries whose text lacks "legend". Of those, only
                        // the first is kept, and only when the item allows Revit updates.
                        if (string.IsNullOrEmpty(updateAttachmentName))
                        {
                            //Navisworks Update
                            if (alternative.AlternativeType == Alternative.AlternativeTypes.NavisworksTimeliner && !alternative.Text.ToLower().Contains("legend"))
                            {
                                if (isAttributesActive || !Helpers.IsRevitUpdateEnabledForItem(supplierWindow._supplierdataset, supplierGUID, itemOrCatGUID))
                                {
                                    continue;
                                }
                                alternative.FunctionalityText = "Update";
                                isAttributesActive = true;
                                isRevitUpdateNavisworksActive = true;
                            }
                            alternatives1.Add(alternative);
                        }
                        else
                        {
                            // With an attachment name given, only insertion entries whose Text
                            // equals it exactly are kept, and each one is marked as the update.
                            if (alternative.Text == updateAttachmentName)
                            {
                                alternative.FunctionalityText = "Update";
                                alternatives1.Add(alternative);
                                isRevitUpdateNavisworksActive = true;
                            }
                        }

                    }
                    else
                    {
                        alternatives1.Add(alternative);
                    }

                }
                // When nothing was marked, a fallback marks entries in the full list. Alternative
                // is a reference type (Find results are compared to null above), so marks on
                // objects that are also in alternatives1 carry over to the result.
                if (!isRevitUpdateNavisworksActive)
                {
                    foreach (Alternative alternative in alternatives)
                    {
                        if (alternative.AlternativeFunctionality == Alternative.AlternativeFunctionalities.Insertion && alternative.AlternativeType == Alternative.AlternativeTypes.NavisworksTimeliner && !alternative.Text.ToLower().Contains("legend"))
                        {
                            alternative.FunctionalityText = "Update";
                            isRevitUpdateNavisworksActive = true;
                        }
                    }
                    if (!isRevitUpdateNavisworksActive)
                    {
                        // The last fallback marks every insertion entry when no Timeliner entry
                        // was found either.
                        foreach (Alternative alternative in alternatives)
                        {
                            if (alternative.AlternativeFunctionality == Alternative.AlternativeFunctionalities.Insertion)
                            {
                                alternative.FunctionalityText = "Update";
                                isRevitUpdateNavisworksActive = true;
                            }
                        }
                    }
                }
                // Entries that were filtered out are dropped here, even if the fallback loops
                // marked them.
                alternatives = alternatives1;
            }
            // Only for these four CAD programs, an entry its program and version cannot use gets
            // 100000 added to its Index, so it sorts after every supported entry, e.g. 10005
            // becomes 110005.
            if (CadSoftware == ConstsAndEnums.CADSoftware.Revit || CadSoftware == ConstsAndEnums.CADSoftware.AutoCAD || CadSoftware == ConstsAndEnums.CADSoftware.bCAD || CadSoftware == ConstsAndEnums.CADSoftware.TeklaStructures)
            {
                alternatives.ForEach((a) =>
                {
                    if (!a.IsAlternativeSupportedBy(CadSoftware, SoftwareVersion))
                    {
                        a.Index += 100000;
                    }
                });
            }


            // Sorting happens last, so the offsets added above and the Index values copied onto
            // expanded dmd entries decide the final order. Entries with equal Index may come
            // out in any order, because List.Sort is not stable.
            alternatives.Sort((a, b) => a.Index.CompareTo(b.Index));

            return alternatives;
        }

        /// <summary>
        /// Looks up type and structural type for a file type key and writes both onto an existing
        /// alternative. Used for expanded dmd files, which have no attachment row.
        /// </summary>
        private void getAlternativeTypesWithFileTypeGUID(string fileTypeGUID, ref Alternative alternative)
        {
            Alternative.AlternativeTypes alternativeType = default(Alternative.AlternativeTypes);
            ConstsAndEnums.StructuralTypes structuralType = default(ConstsAndEnums.StructuralTypes);
            Alternative.getAlternativeTypesWithFileTypeGUID(fileTypeGUID, out alternativeType, out structuralType);
            alternative.AlternativeType = alternativeType;
            alternative.StructuralType = structuralType;
        }

        /// <summary>
        /// Returns true if any structural type of the attachment is supported by the given CAD
        /// program and version. A null FileTypeGUID gives false, and an attachment without listed
        /// types is checked with the type derived from its file type, as in CreateAlternatives.
        /// </summary>
        private Boolean IsAlternativeSupportedBy(SupplierDataset.AttachmentsRow att,  ConstsAndEnums.CADSoftware cadSoftware , decimal cadSoftwareVersion = 0 )
        {
            if ( att.IsFileTypeGUIDNull() ) {
                return false;
            }

            Alternative.AlternativeTypes alternativeType = default(Alternative.AlternativeTypes);
            ConstsAndEnums.StructuralTypes structuralType = default(ConstsAndEnums.StructuralTypes);
            Alternative.getAlternativeTypesWithFileTypeGUID(att.FileTypeGUID, out alternativeType, out structuralType);

            var structuralTypesOfAttachment = ConstsAndEnums.StructuralTypesFromString ( att.StructuralTypes );
            if ( structuralTypesOfAttachment.Count == 0 ) { structuralTypesOfAttachment.Add(structuralType); }

            foreach ( var structuralTypeOfAttachment in structuralTypesOfAttachment ){
                if ( Alternative.IsAlternativeSupportedBy( alternativeType , structuralTypeOfAttachment , cadSoftware, cadSoftwareVersion ) ) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Both conditions must hold: the entry is supported, and its functionality is Insertion or
        /// InsertionAttributes. Supported property-sheet or other entries return false.
        /// </summary>
        private Boolean IsAlternativeSupportedForInsertion(Alternative alt, ConstsAndEnums.CADSoftware cadSoftware, decimal cadSoftwareVersion = 0)
        {
            return alt.IsAlternativeSupportedBy(cadSoftware, cadSoftwareVersion) && (alt.AlternativeFunctionality == Alternative.AlternativeFunctionalities.Insertion || alt.AlternativeFunctionality == Alternative.AlternativeFunctionalities.InsertionAttributes);

        }
        /// <summary>
        /// CADSoftware is tested with HasFlag, so a combined value collects the keys of each
        /// included program.
        /// </summary>
        private List<String> getCADFileTypeGUIDs_(ConstsAndEnums.CADSoftware cadSoftware)
        {
            List<string> form2dFiletypes = new List<string>();
            if (cadSoftware.HasFlag(ConstsAndEnums.CADSoftware.AutoCAD))
            {
                form2dFiletypes.Add("Filetype_dwg");
                form2dFiletypes.Add("Filetype_csharp");
                form2dFiletypes.Add("Filetype_vb");
                form2dFiletypes.Add("Filetype_dxf");
                form2dFiletypes.Add("Filetype_dmd");
            }
            if (cadSoftware.HasFlag(ConstsAndEnums.CADSoftware.Revit))
            {
                form2dFiletypes.Add("Filetype_rfa");
                // The extra Revit family, schedule and data keys are added only when cadSoftware
                // equals Revit exactly, not when Revit is part of a combined value.
                if ( cadSoftware == ConstsAndEnums.CADSoftware.Revit ) {
                    form2dFiletypes.Add("Filetype_revittxt");
                    form2dFiletypes.Add("Filetype_revitpset");
                    form2dFiletypes.Add("Filetype_revititemdll");
                    form2dFiletypes.Add("Filetype_rfabeam");
                    form2dFiletypes.Add("Filetype_rfacurtainpanel");
                    form2dFiletypes.Add("Filetype_rfacurtainmullion");
                    form2dFiletypes.Add("Filetype_rfacolumn");
                    form2dFiletypes.Add("Filetype_rfabrace");
                    form2dFiletypes.Add("Filetype_rvtschedule");
                }
            }
            if ( cadSoftware.HasFlag(ConstsAndEnums.CADSoftware.SceneComposer) ){
                form2dFiletypes.Add("Filetype_skp");
            }
            if (cadSoftware.HasFlag(ConstsAndEnums.CADSoftware.bCAD))
            {
                form2dFiletypes.Add("Filetype_bcaditemdll");
            }
            if (cadSoftware.HasFlag(ConstsAndEnums.CADSoftware.TeklaStructures))
            {
                form2dFiletypes.Add("Filetype_teklaitemuel");
            }
            return form2dFiletypes;
        }

        /// <summary>
        /// Builds one alternative from an attachment row, or a Revit insertion placeholder when the
        /// row is null. It returns null only in update mode for Revit entries whose item does not
        /// allow Revit updates.
        /// </summary>
        private Alternative createAlternative( SupplierDataset supplierDataset , Dictionary<string, PropertyValueInfo> propertyvalues , SupplierDataset.AttachmentsRow attachmentsrow, Alternative.AlternativeTypes alternativetype, ConstsAndEnums.StructuralTypes structuralType , int index , string itemOrCatGUID , string supplierGUID , Boolean isActive )
        {
            Alternative alternative = new Alternative();
            alternative.ItemGUID = itemOrCatGUID;
            alternative.SupplierGUID = supplierGUID;
            alternative.IsActive = isActive;
            alternative.AlternativeCategory = Alternative.AlternativeCategories.AttachmentOrRevit;

            if (attachmentsrow == null) // if attachmentsrow is null, we add an alternative that represents the revit insertion
            {
                alternative.AlternativeType = alternativetype;
                alternative.AlternativeFunctionality = Alternative.AlternativeFunctionalities.Insertion;
                alternative.Index = index;
                alternative.StructuralType = structuralType;
                alternative.Text =  getLocalizedText("Revit file");
                alternative.Filetype = "";
                alternative.AlternativeCategory = Alternative.AlternativeCategories.Revit;
            }
            else
            {
                // A null SoftwareVersion is stored as -1. Otherwise the decimal is cast to int,
                // which drops any fraction.
                alternative.SoftwareVersion = attachmentsrow.IsSoftwareVersionNull() ? -1 : (int)attachmentsrow.SoftwareVersion;


                // A null Name is written back into the dataset row as "". An empty name leaves
                // Text at the Alternative's own value.
                if (attachmentsrow.IsNameNull()) { attachmentsrow.Name = ""; }
                if ( !attachmentsrow.IsNameNull() && attachmentsrow.Name != "" ) {
                    alternative.Text = getLocalizedText(attachmentsrow.Name);
                }

                alternative.FilePath =  Helpers.GetFullFilePathOnDisk(supplierDataset, attachmentsrow.FileGUID);
                alternative.AlternativeType = alternativetype;
                alternative.StructuralType = structuralType;

                alternative.AttachmentGUID = attachmentsrow.GUID;
                alternative.setAlternativeFileTypeAndCategory(attachmentsrow.AttachmentTypeGUID); //insertion, cheat sheet, global property sheet revit, item property sheet revit
                alternative.setAlternativeFunctionality(CadSoftware, SoftwareVersion); //create, update, remove, properties

                // Ordering rule: rows without an Index get 1000 plus the running position, and
                // rows with one get 10000 plus their Index. For example, the fourth added entry
                // without an Index gets 1003, and a row with Index 3 gets 10003, so unindexed rows
                // usually come first.
                if (attachmentsrow.IsIndexNull())
                {
                    alternative.Index = 1000 + index;
                }
                else
                {
                    alternative.Index = 10000 + attachmentsrow.Index;
                }
                // The parent GUID is looked up first among items and otherwise among categories.
                // Its TextInDXF template is the one used.
                var items = supplierDataset.Items.FindByGUID(attachmentsrow.ParentGUID);
                var categories = items == null ? supplierDataset.Categories.FindByGUID(attachmentsrow.ParentGUID) : null;
                var textIndxf = "";
                if (items != null)
                {
                    textIndxf = items.IsTextInDXFNull() ? null : items.TextInDXF;
                }
                else
                {
                    textIndxf = categories.IsTextInDXFNull() ? null : categories.TextInDXF;
                }

                if (textIndxf != null && textIndxf != "")
                {
                    // Each "<%Name%>" placeholder is replaced with that property's FinalValue, in
                    // dictionary order. For example, "Width <%W%>" with W = "120" becomes "Width
                    // 120".
                    for (int i = 0; i < propertyvalues.Values.Count; i++)
                    {
                        textIndxf = textIndxf.Replace("<%" + propertyvalues.Values.ElementAt(i).PropertyName + "%>", propertyvalues.Values.ElementAt(i).FinalValue);
                    }
                    alternative.TextInDXF = textIndxf;

                    // The text position comes from the row and defaults to "0;0" when it is null
                    // or empty. It is set only when a template text exists.
                    alternative.TextPositionInDXF = !attachmentsrow.IsTextPositionInDXFNull() && attachmentsrow.TextPositionInDXF !="" ? attachmentsrow.TextPositionInDXF : "0;0";
                }
                // A non-empty FunctionalityText on the row is copied after
                // setAlternativeFunctionality has run, and the update-mode rule below can still
                // replace it.
                if ( !attachmentsrow.IsFunctionalityTextNull() && attachmentsrow.FunctionalityText != "" ) {
                    alternative.FunctionalityText = attachmentsrow.FunctionalityText;
                }

                // In update mode a Revit entry either becomes an "Update" or is dropped by
                // returning null. CreateAlternatives does not add null results.
                if ( updateMode && alternative.AlternativeType == Alternative.AlternativeTypes.Revit) {
                    if ( Helpers.IsRevitUpdateEnabledForItem ( supplierDataset , supplierGUID , itemOrCatGUID ) ) {
                        alternative.FunctionalityText = "Update";
                    }
                    else {
                        return null;
                    }
                }



                if ( !attachmentsrow.IsFunctionalityImageGUIDNull() && attachmentsrow.FunctionalityImageGUID != "" && attachmentsrow.FunctionalityImageGUID != "<none>" )
                {
                    alternative.FunctionalityImagePath = Helpers.GetFullFilePathOnDisk(supplierDataset, attachmentsrow.FunctionalityImageGUID);
                }
            }

            // && binds tighter than ||, so the test is "text starts with insert, in any case" or
            // "row is null". Revit placeholders therefore always get an "Insert as ..." label when
            // their structural type has one.
            if (!string.IsNullOrEmpty(alternative.FunctionalityText) && alternative.FunctionalityText.ToLower().StartsWith("insert") || attachmentsrow == null )
            {
                var structuralTypeName="";
                switch (alternative.StructuralType)
                {
                    case ConstsAndEnums.StructuralTypes.Wall:
                        structuralTypeName = "wall";
                        break;
                    case ConstsAndEnums.StructuralTypes.Floor:
                        structuralTypeName = "floor";
                        break;
                    case ConstsAndEnums.StructuralTypes.Roof:
                        structuralTypeName = "roof";
                        break;
                    case ConstsAndEnums.StructuralTypes.Beam:
                        structuralTypeName = "beam";
                        break;
                    case ConstsAndEnums.StructuralTypes.Column:
                        structuralTypeName = "column";
                        break;
                }
                // Other structural types keep their current text. For example, FunctionalityText
                // "Insert" with type Floor gives the localized "Insert as floor".
                if (structuralTypeName != "") {
                    alternative.Text = getLocalizedText("Insert as " + structuralTypeName) ;
                }
            }

            // The image is chosen last because it depends on the type, structural type and
            // SupplierGUID set above.
            alternative.ImagePath = getAlternativeImage(supplierDataset, attachmentsrow, alternative);

            return alternative;
        }

        /// <summary>
        /// Returns either a file path or an icon key such as "Icon_revit_beam". An explicit
        /// thumbnail wins, then the Revit-family type keys, then "Icon_generic" for placeholders.
        /// After that come C# or VB rendering, DXF rendering, Revit and bCAD file-type keys, and
        /// finally an icon chosen by file extension.
        /// </summary>
        private string getAlternativeImage( SupplierDataset supplierDataset , SupplierDataset.AttachmentsRow attachmentsrow, Alternative alternative)
        {
            // "none" and an empty value are treated as having no thumbnail.
            if ( attachmentsrow != null && !attachmentsrow.IsThumbnailImageFileGUIDNull() && attachmentsrow.ThumbnailImageFileGUID != "" && attachmentsrow.ThumbnailImageFileGUID != "none" ) {
                return  Helpers.GetFullFilePathOnDisk(supplierDataset, attachmentsrow.ThumbnailImageFileGUID);
            }

            if (alternative.AlternativeType == Alternative.AlternativeTypes.Revit || alternative.AlternativeType == Alternative.AlternativeTypes.RevitItemDll)
            {
                switch (alternative.StructuralType)
                {
                    case ConstsAndEnums.StructuralTypes.Beam:
                        return "Icon_revit_beam";
                    case ConstsAndEnums.StructuralTypes.Column:
                        return "Icon_revit_column";
                    case ConstsAndEnums.StructuralTypes.Wall:
                        return "Icon_revit_wall";
                    case ConstsAndEnums.StructuralTypes.Floor:
                        return "Icon_revit_floor";
                    case ConstsAndEnums.StructuralTypes.Roof:
                        return "Icon_revit_roof";
                    default:
                        return "Icon_revit_generic";
                }
            }
            if (alternative.AlternativeType == Alternative.AlternativeTypes.NavisworksTimeliner)
            {
                return "Icon_revit_generic";
            }

            if (alternative.AlternativeType == Alternative.AlternativeTypes.RevitChart)
            {
                return "Icon_revit_generic";
            }

            if (alternative.AlternativeType == Alternative.AlternativeTypes.RevitPset || alternative.AlternativeType == Alternative.AlternativeTypes.RevitSchedule)
            {
                return "Icon_revit_generic";
            }


            if ( attachmentsrow == null ){
                return "Icon_generic";
            }


            // C# and VB attachments are previewed by running their drawing code with the parent's
            // current property values. Values with an empty name or a null FinalValue are left
            // out.
            if ( attachmentsrow.FileTypeGUID == "Filetype_csharp" || attachmentsrow.FileTypeGUID == "Filetype_vb")
            {
                CrossSection crossSection = new CrossSection();
                var csharpPreviewValues = new Dictionary<string, object>();

                foreach (var propertyValue in GetModifiedPropertyValues(attachmentsrow.ParentGUID,alternative.SupplierGUID).Values )
                {
                    if ( propertyValue.PropertyName != "" && propertyValue.FinalValue != null)
                        csharpPreviewValues.Add(propertyValue.PropertyName, propertyValue.FinalValue);
                }

                // The property values are gathered before this check, so a row without a FileGUID
                // still triggers GetModifiedPropertyValues before returning "".
                if ( attachmentsrow.IsFileGUIDNull() ) { return ""; };
                var filePath = Helpers.GetFullFilePathOnDisk(supplierDataset, attachmentsrow.FileGUID) ;
                var file = new FileInfo( filePath );

                // BLOCK CSHARP
                string ClassName = Path.GetFileNameWithoutExtension( filePath );
                DirectoryInfo folder = file.Directory;
				List<Shape2D> shapes = null;
				List<DrawingPrimitiveBase> drawingPrimitives = null;
                string resultString = "";

                // The out argument is written during the call, and the return value is then
                // assigned to the same variable. resultString therefore holds the returned string.
                resultString = CrossSection.ReadShapesAndDrawingPrimitives(ClassName, folder.FullName, csharpPreviewValues ,false , true , null , out shapes , out drawingPrimitives , out resultString );

                // A non-empty result string only goes to the console. Rendering continues as long
                // as primitives were produced.
                if (resultString != "")
                {
                    System.Console.WriteLine(resultString);
                }
                crossSection.Shapes = shapes;

                if ( drawingPrimitives == null ) {  return ""; }
                DrawingObjectDictionary drawingPrimitivesDictionary = new DrawingObjectDictionary();
                foreach( var p in drawingPrimitives ){
                    drawingPrimitivesDictionary.Add(p);
                }

                // The PNG is named by the attachment GUID with no extension, so rendering the same
                // attachment again overwrites the same temp file.
                var targetFile = Helpers.GetSolriTiaTempFolder() +  @"\" +  attachmentsrow.GUID;
                // The canvas must be set up, refreshed, zoomed to extents and drawn in this order
                // before the snapshot, so the image shows all primitives.
                PlaceholderCanvas.MouseActionsEnabled = false;
                PlaceholderCanvas.DisplayLineTypes = false;
                PlaceholderCanvas.Objects = drawingPrimitivesDictionary;
                PlaceholderCanvas.RefreshItems();
                    PlaceholderCanvas.ZoomExtents(false);
                PlaceholderCanvas.DrawGraphics();

				// Lets the UI process pending work so the drawn canvas is rendered before
				// SnapShotPNG captures it.
				AllowUIToUpdate();

                var result = SnapShotPNG(PlaceholderCanvas, new Uri(targetFile), 1);
                // Clearing the shared canvas after the snapshot keeps these primitives out of the
                // next thumbnail.
                PlaceholderCanvas.Objects.Clear();

                if (result)
                {
                    return targetFile;
                }
                else
                {
                    return "";
                }
            }

            // DXF previews are rendered through dxfToPng into a temp file named by the attachment
            // GUID. On failure the generic file icon from the assembly folder is used.
            if (attachmentsrow.FileTypeGUID == "Filetype_dxf")
            {
                var targetFile = Helpers.GetSolriTiaTempFolder() + @"\" + attachmentsrow.GUID;
                //convert dxf into image and add to targetfile;

                var result = dxfToPng(Helpers.GetFullFilePathOnDisk(supplierDataset, attachmentsrow.FileGUID), targetFile);

                if (result)
                {
                    return targetFile;
                }else{
                    return FileHelpers.PathCombine(MainWindow.AssemblyDirectory, "resources\\file.png");
                }
            }

            // Revit and bCAD file types share the generic Revit icon key, since they have no
            // rendered preview.
            if ( !attachmentsrow.IsFileTypeGUIDNull() ){
                if ( attachmentsrow.FileTypeGUID == "Filetype_rfa" || attachmentsrow.FileTypeGUID == "Filetype_rvt" || attachmentsrow.FileTypeGUID == "Filetype_revittxt" || attachmentsrow.FileTypeGUID == "Filetype_revitpset" || attachmentsrow.FileTypeGUID == "Filetype_revititemdll"  || attachmentsrow.FileTypeGUID == "Filetype_bcaditemdll"  ){
                    return "Icon_revit_generic";
                }
            }



            // The extension is taken from the file on disk, and leading dots are trimmed. The
            // match is case-sensitive, e.g. "b.PDF" gives "PDF", which falls through to
            // icon_file.png.
            var fileExtension = Path.GetExtension( Helpers.GetFullFilePathOnDisk(supplierDataset, attachmentsrow.FileGUID));
            return filetypeToImage(fileExtension == null ? null : fileExtension.TrimStart('.'));
        }

        /// <summary>
        /// Maps a dot-free extension to an icon under the web UI icons folder. Unknown, null or
        /// differently cased values get icon_file.png, and several formats share an icon, e.g. dwg
        /// and dxf.
        /// </summary>
        private string filetypeToImage(string filetype)
        {
            var filePathWebUI = Helpers.GetPublicSolritiaDataFolderPath()  + @"\webUI\resources\icons";

            switch (filetype)
            {
                case "pdf":
                    return FileHelpers.PathCombine(filePathWebUI, "icon_pdf.png");
                case "ifc":
                    return FileHelpers.PathCombine(filePathWebUI, "icon_revit.png");
                case "obj":
                    return FileHelpers.PathCombine(filePathWebUI, "icon_3d.png");
                case "iges":
                    return FileHelpers.PathCombine(filePathWebUI, "icon_3d.png");
                case "dwg":
                    return FileHelpers.PathCombine(filePathWebUI, "icon_autocad.png");
                case "dxf":
                    return FileHelpers.PathCombine(filePathWebUI, "icon_autocad.png");
                case "rfa":
                    return FileHelpers.PathCombine(filePathWebUI, "icon_revit.png");
                case "rvt":
                    return FileHelpers.PathCombine(filePathWebUI, "icon_revit.png");
                case "html":
                    return FileHelpers.PathCombine(filePathWebUI, "icon_html.png");
            }
            return FileHelpers.PathCombine(filePathWebUI, "icon_file.png");
        }

        /// <summary>
        /// Imports the DXF, draws it on the shared PlaceholderCanvas and saves a PNG at target.
        /// Returns false, after showing a message box, when the import yields nothing, and
        /// otherwise returns the snapshot result.
        /// </summary>
        private bool dxfToPng(string source,string target)
        {

            var result = netDxfHelpers.ImportDXFFile(source);

            if (result == null)
            {
                MessageBox.Show("Could not generate thumbnail image for this DXF file");

                return false;
            }

            DrawingObjectDictionary drawingPrimitivesDictionary = new DrawingObjectDictionary();
            foreach (var p in result)
            {
                drawingPrimitivesDictionary.Add(p);
            }

            // Uses the same canvas sequence as the C# preview. Any objects already on the canvas
            // are replaced by the imported primitives.
            PlaceholderCanvas.MouseActionsEnabled = false;
            PlaceholderCanvas.DisplayLineTypes = false;
            PlaceholderCanvas.Objects = drawingPrimitivesDictionary;
            PlaceholderCanvas.RefreshItems();
            PlaceholderCanvas.ZoomExtents(false);
            PlaceholderCanvas.DrawGraphics();

            AllowUIToUpdate();

            // The window is invalidated and laid out again after the UI update, so the canvas is
            // current when it is captured.
            this.InvalidateVisual();
            this.UpdateLayout();

            var result2 = SnapShotPNG(PlaceholderCanvas, new Uri(target), 1);

            // The canvas is emptied after the capture, whether or not the snapshot succeeded.
            PlaceholderCanvas.Objects.Clear();

            return result2;
        }

    }
}
