using CefSharp;
using CefSharp.Wpf;
using SolriTia.CADTools;
using SolriTia.TemplateEngine;
using SolriTia.UserManager;
using ElreRia;
using VeldeVo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media.Effects;

using MyLibrary;
using System.Xml.Serialization;
using System.Windows.Controls.Primitives;
using System.Windows.Shell;
using System.Windows.Ink;
using System.Drawing.Drawing2D;
using System.Windows.Documents;
using System.Windows.Forms.Integration;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Net.Http.Headers;
using Newtonsoft.Json;

namespace SolriTia.ClientUI
{

    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Functions

        /// <summary>
        /// Check if an alternative for the given attachment is supported by
        /// checking via SupportedBy
        /// </summary>
        /// <param name="supplierWnd">the supplierWnd</param>
        /// <param name="att">the attachment used for the check</param>
        /// <param name="allattachments">the list of the attachments where the given attachment is part of</param>
        /// <param name="propertyvalues">the property values dictionaray</param>
        /// <returns>if support by the check has passed</returns>
        private bool IsAlternativeActive(SupplierWindow supplierWnd, SupplierDataset.AttachmentsRow att,
            List<SupplierDataset.AttachmentsRow> allattachments, Dictionary<string, PropertyValueInfo> propertyvalues)
        {
            var openAttachmentBlacklist = supplierWnd._supplierdataset.OpenAttachmentBlacklist;

            // The extension compared with the blacklist is the text after the last '_' in
            // FileTypeGUID, e.g. "csharp" for "Filetype_csharp". The blacklist is skipped when
            // RelatedCadSoftware includes Inventor.
            if (!RelatedCadSoftware.HasFlag(ConstsAndEnums.CADSoftware.AutodeskInventor) &&
                openAttachmentBlacklist.FindByExtension(att.FileTypeGUID.Split('_').Last()) != null)
                return false;
            #region checks now done in database

            Alternative.AlternativeTypes at;
            ConstsAndEnums.StructuralTypes st;
            Alternative.getAlternativeTypesWithFileTypeGUID(
                att.FileTypeGUID,
                out at, out st);

            // Outside Inventor, alternatives that support Inventor at the selected version survive
            // only in custom libraries.
            if (!CadSoftware.HasFlag(ConstsAndEnums.CADSoftware.AutodeskInventor) &&
                 IsAlternativeSupportedBy(att, ConstsAndEnums.CADSoftware.AutodeskInventor, SoftwareVersion))
            {
                //Old or new Library, with new SW -> dont show alternatives supporting Inventor only
                if (!supplierWnd._isCustomLibrary)
                    return false;
            }
            //AutodeskInventor already checked in IsAlternativeSupportedBy
            if (CadSoftware == ConstsAndEnums.CADSoftware.PTCCreo)
            {
                // Special Case: if PTC Creo was chosen the attachments are checked via IsAlternativeSupportedBy
                if (!IsAlternativeSupportedBy(att, CadSoftware, SoftwareVersion))
                {
                    return false;
                }
            }
            else if (at == Alternative.AlternativeTypes.CADData_CreoParametric)
            {
                // No Creo parameric attachments allowed if no Creo was choosen
                return false;
            }

            if (CadSoftware != ConstsAndEnums.CADSoftware.CreoParamics)
            {
                // Buildup and buildup-assembly alternatives are kept only when CreoParamics is
                // selected.
                if (at == Alternative.AlternativeTypes.CADData_Buildup ||
                        at == Alternative.AlternativeTypes.CADData_BuildupAssembly)
                {
                    return false;
                }
            }

            #endregion

            return true;
        }

        /// <summary>
        /// filters the attachments by given condition, files that are no longer supported only,
        /// language that is specified, latest available for every item.
        /// </summary>
        /// <param name="supplierWnd">the supplierWnd the attachments are part of</param>
        /// <param name="allattachments">all attachments</param>
        private void filterAttachmentsByRules(SupplierWindow supplierWnd, List<SupplierDataset.AttachmentsRow> allattachments, Dictionary<string, PropertyValueInfo> propertyvalues)
        {
            allattachments.RemoveAll(att =>
            {
                // For Inventor and both Creo flags, an attachment is dropped if its
                // SoftwareVersion is above the selected one. It is also dropped if another
                // attachment with the same file name (version tag ignored) has a higher version
                // that still does not pass the selected one. Example: with 2020 selected and files
                // at 2018, 2019 and 2021, 2021 is too high and 2018 yields to 2019, so only 2019
                // stays.
                if ((CadSoftware.HasFlag(ConstsAndEnums.CADSoftware.AutodeskInventor) ||
                     CadSoftware.HasFlag(ConstsAndEnums.CADSoftware.CreoParamics) ||
                     CadSoftware.HasFlag(ConstsAndEnums.CADSoftware.CreoPTC))
                    //hide higher software versions
                    && (att.SoftwareVersion > _softwareVersion
                    //and hide lower ones if there is a valid alternative (with the same filename)
                    || allattachments.Exists(att2 => att2.GUID != att.GUID && !att2.IsFileGUIDNull() && !att.IsFileGUIDNull() &&
                    getFileNameWithoutVersionTag(supplierWnd._supplierdataset.Files.FindByGUID(att2.FileGUID).Filename) == getFileNameWithoutVersionTag(supplierWnd._supplierdataset.Files.FindByGUID(att.FileGUID).Filename) &&
                    att2.SoftwareVersion > att.SoftwareVersion &&
                    att2.SoftwareVersion <= _softwareVersion)))
                {
                    return true;
                }

                //language must match - if normally only other languages are specified set the '*' for all langugages
                if (att.IsLanguagesNull() == false &&
                    att.Languages != "" &&
                    !att.Languages.Replace("  ", "").Replace(" ", "").Split(',').Any(language => language == _selectedlocalization || language == "*")
                    )
                    return true;

                var datasheetIsSupported = false;
                //search for datasheets
                var currentitem = supplierWnd._supplierdataset.Items.FindByGUID(att.ParentGUID);
                string value;
                var regexFiles = default(Regex);
                if (currentitem != null && !currentitem.IsFileNameFilterNull())
                {
                    value = currentitem.FileNameFilter;
                    if (value != "")
                        datasheetIsSupported = true;
                    foreach (PropertyValueInfo pvi in propertyvalues.Values)
                    {
                        // Each "<%PropertyName%>" placeholder is replaced by that property's
                        // FinalValue, inserted as is. Characters in the value therefore keep their
                        // regex meaning. Example: "<%Size%>_.*\.pdf" with Size M8 becomes
                        // "M8_.*\.pdf".
                        value = value.Replace("<%" + pvi.PropertyName + "%>", pvi.FinalValue);
                    }

                    regexFiles = new Regex(value, RegexOptions.IgnoreCase);
                    // With a non-empty filter, the attachment is kept only if its file name
                    // matches, case-insensitively. With a non-empty filter and no FileGUID, it is
                    // removed. An empty filter keeps everything.
                    if (!att.IsFileGUIDNull() && !String.IsNullOrEmpty(att.FileGUID) && regexFiles.IsMatch(supplierWnd._supplierdataset.Files.FindByGUID(att.FileGUID).Filename))
                    {
                        //set file to supported
                        datasheetIsSupported = false;
                    }
                }

                if (datasheetIsSupported)
                    return true;

                //the first attachment filter property decides via the connected values
                foreach (PropertyValueInfo pvi in propertyvalues.Values)
                {
                    // Only the first attachment-filter property is consulted; the break skips all
                    // later ones. A list value matches when FinalValue equals its text before the
                    // first '|'. The attachment then stays only if ConnectToValues holds that
                    // value's GUID. If no value matches, the attachment is kept.
                    if (pvi.PropertyValueRow != null &&
                        pvi.PropertyValueRow.ValueListGUID != null &&
                        pvi.PropertyValueRow.IsAttachmentFilter &&
                        !att.IsConnectToValuesNull())
                    {
                        foreach (var valueRow in supplierWnd._supplierdataset.ValueListValues.Where(vlvr => vlvr.ValueListGUID == pvi.PropertyValueRow.ValueListGUID))
                        {
                            if (!valueRow.IsValueNull() && pvi.FinalValue == valueRow.Value.Split('|').First())
                                return !att.ConnectToValues.Contains(valueRow.GUID);
                        }
                        break;
                    }
                }

                //There is no reason to remove
                return false;
            });
        }/// <summary>
         /// filters the alternatives by given condition, files that are no longer supported only
         /// and language that is specified
         /// </summary>
         /// <param name="supplierWnd">the supplierWnd the alternatives are part of</param>
         /// <param name="alternatives">the list of alternatives</param>
        private void filterAlternativesByRules(SupplierWindow supplierWnd, List<Alternative> alternatives)
        {
            alternatives.RemoveAll(alt =>
            {

                //Part of supplier "BuildUpSupplierGUID", AlternativeType "CADData_attachments" and not for alternative structural part -> compare the Alternatives pdf/dwg by StructuralType
                if (alt.SupplierGUID == SystemExtension.BuildUpSupplierGUID && alt.AlternativeType == Alternative.AlternativeTypes.CADData_attachments
                     && alt.StructuralType != ConstsAndEnums.StructuralTypes.StructuralParts)
                {
                    Alternative alternative = null;
                    if (alt.Filetype == "dxf" || alt.Filetype == "dwg")
                    {
                        //remove this alternative entirely if there's a valid PDF alternative for this item
                        alternative = alternatives.FirstOrDefault(x => x.AlternativeType == Alternative.AlternativeTypes.Attachment_PDF && x.Filetype == "dwg" && x.StructuralType == alt.StructuralType);
                        if (alternative == null)
                            alternative = alternatives.FirstOrDefault(x => x.AlternativeType == Alternative.AlternativeTypes.DataCADGeometry && x.Filetype == "dxf" && x.StructuralType == alt.StructuralType);
                    }
                    else if (alt.Filetype == "pdf")
                    {
                        //remove this alternative entirely if there's a valid CAD alternative for this item
                        alternative = alternatives.FirstOrDefault(x => x.AlternativeType == Alternative.AlternativeTypes.Attachment_CAD && x.Filetype == "pdf" && x.StructuralType == alt.StructuralType);
                    }
                    if (alternative != null)
                        return true;
                }
                //Remove old DocumentBuilder icons, if buildup is supported
                if (alt.AlternativeType == Alternative.AlternativeTypes.CADData_Attachments &&
                    alt.SupplierGUID != SystemExtension.BuildUpSupplierGUID)
                {
                    // Only the first CADData_Buildup alternative of the buildup supplier is
                    // compared. An old icon is removed only when that one has the same
                    // StructuralType.
                    var buildup = alternatives.FirstOrDefault(x => x.AlternativeType == Alternative.AlternativeTypes.CADData_Buildup &&
                                                                   x.SupplierGUID == SystemExtension.BuildUpSupplierGUID);
                    if (buildup != null &&
                        buildup.StructuralType == alt.StructuralType)
                    {
                        return true;
                    }
                }
                return false;
            });
        }

        /// <summary>
        /// Returns false for a null alternative or an unknown supplier without downloading
        /// anything.
        /// </summary>
        public bool downloadAttachmentFiles(Alternative alternative)
        {
            if (alternative == null)
                return false;

            var supplierWindow = GetSupplierWindow(alternative.SupplierGUID);

            //for attachments on URL outside -> no supplier -> probably add them to UI
            if (supplierWindow == null)
                return false;

            bool retval = true;
            var currentAttRow = supplierWindow._supplierdataset.Attachments.FirstOrDefault(x => x.GUID == alternative.AttachmentGUID);
            var attRows = new List<SupplierDataset.AttachmentsRow>();
            //check for file-types with multiple manually linked files
            if (CadSoftware == ConstsAndEnums.CADSoftware.PTCCreo)
            {
                // Under PTCCreo, one file type may consist of several manually linked files. So
                // every attachment with the same parent, name and file type is downloaded, not
                // just the chosen one.
                attRows = Helpers.GetAllAttachments(supplierWindow._supplierdataset, alternative.ItemGUID, alternative.SupplierGUID).Where(x => x.ParentGUID == currentAttRow.ParentGUID && x.Name == currentAttRow.Name && x.FileTypeGUID == currentAttRow.FileTypeGUID).ToList();
            }
            else
            {
                attRows.Add(currentAttRow);
            }

            foreach (var attRow in attRows)
            {
                if (attRow.AttachmentTypeGUID == "atttype_itemextension" || attRow.FileTypeGUID == "Filetype_csharp")
                {
                    var filesRow = supplierWindow._supplierdataset.Files.FirstOrDefault(x => x.GUID == attRow.FileGUID);
                    // The whole folder of the item extension or C# file is fetched, plus its
                    // parent folder's files. For C# only, files in the direct subfolders are added
                    // too, but only when the folder has a parent. Each step goes one level only.
                    var filesToDownload = supplierWindow._supplierdataset.Files.Where(x => x.FolderGUID == filesRow.FolderGUID).ToList();

                    //special case for C#: For dependecies also the libs (in the same folder but added via a folder above) will be relevant
                    var fileFolder = supplierWindow._supplierdataset.Folders.FirstOrDefault(x => x.GUID == filesRow.FolderGUID);
                    if (!fileFolder.IsParentFolderGUIDNull())
                    {
                        filesToDownload.AddRange(supplierWindow._supplierdataset.Files.Where(x => x.FolderGUID == fileFolder.ParentFolderGUID).ToList());
                        if (attRow.FileTypeGUID == "Filetype_csharp")
                        {
                            var sameParents = supplierWindow._supplierdataset.Folders.Where(x => x.ParentFolderGUID == fileFolder.GUID).ToList();
                            foreach (var sameParentRow in sameParents)
                            {
                                filesToDownload.AddRange(supplierWindow._supplierdataset.Files.Where(x => x.FolderGUID == sameParentRow.GUID).ToList());
                            }
                        }
                    }

                    foreach (var fileRow in filesToDownload)
                        retval &= Helpers.checkAndDownload(alternative.SupplierGUID, fileRow.GUID, Helpers.GetFullFilePathOnDisk(supplierWindow._supplierdataset, fileRow.GUID));
                }
                else if (attRow.FileTypeGUID == "Filetype_productcard")
                {
                    var filesRow = supplierWindow._supplierdataset.Files.FirstOrDefault(x => x.GUID == attRow.FileGUID);
                    string productcarddestination = Helpers.GetFullFilePathOnDisk(supplierWindow._supplierdataset, filesRow.GUID);
                    // The product card has to be on disk first, because getProductCardFiles reads
                    // it to map file GUIDs to target paths. If the card fails, none of its listed
                    // files are fetched and the result is false.
                    if (Helpers.checkAndDownload(alternative.SupplierGUID, attRow.FileGUID, productcarddestination))
                    {
                        var fileNameMapping = getProductCardFiles(productcarddestination);
                        foreach (var fileGUID in fileNameMapping.Keys)
                        {
                            retval &= Helpers.checkAndDownload(alternative.SupplierGUID, fileGUID, fileNameMapping[fileGUID]);
                        }
                    }
                    else
                    {
                        retval = false;
                    }
                }
                else
                {
                    var fileRow = supplierWindow._supplierdataset.Files.FirstOrDefault(x => x.GUID == attRow.FileGUID);
                    retval &= Helpers.checkAndDownload(alternative.SupplierGUID, attRow.FileGUID, Helpers.GetFullFilePathOnDisk(supplierWindow._supplierdataset, fileRow.GUID));
                }

              
            }

            // The thumbnail is taken from the chosen attachment only, not from the linked rows
            // gathered for Creo. An empty GUID counts as no thumbnail.
            if (!currentAttRow.IsThumbnailImageFileGUIDNull() && currentAttRow.ThumbnailImageFileGUID != "")
                retval &= Helpers.checkAndDownload(
                    alternative.SupplierGUID, currentAttRow.ThumbnailImageFileGUID,
                    Helpers.GetFullFilePathOnDisk(supplierWindow._supplierdataset, currentAttRow.ThumbnailImageFileGUID));

            return retval;
        }

        #endregion
    }
}
