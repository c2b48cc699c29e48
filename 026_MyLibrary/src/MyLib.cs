/*
 * Registers, refreshes and removes user libraries built from a folder on disk. AddMyLib loads two
 * shared datasets, adds or edits that library's rows in them, and builds a SupplierDataset in
 * memory. It fills that dataset through the private helpers: addFolder, addFile and
 * userfilesToSupplierXML, which calls createCategory and addItemToCategory. It then saves both
 * shared datasets and writes the catalog into the library folder. UpdateLibrary loads a saved
 * catalog, compares it with the disk through checkSupplierDataFilesAndDirsWithUserFilesAndFolders,
 * and calls AddMyLib again when they differ. RemoveMyLib deletes a library's rows from both shared
 * datasets.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.IO;
using ElreRia;
using VeldeVo;
using System.Linq;
namespace MyLibrary
{
    public class MyLib
    {
        public string baseCategory;

        private void Create_MyLib(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Writes a new XML file at path that holds only the declaration (version 1.0, UTF-8,
        /// standalone yes) and one empty element named elementName. XmlDocument.Save replaces any
        /// file already at path.
        /// </summary>
        public void create_customXMLfiles(string path, string elementName)
        {
            XmlDocument doc = new XmlDocument();

            XmlDeclaration xmldecl;
            xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", "yes");
            // A new document has no element yet, so root is null here, and InsertBefore with a
            // null reference node adds the declaration at the end of the still-empty document.
            XmlElement root = doc.DocumentElement;
            doc.InsertBefore(xmldecl, root);

            XmlElement myNode = doc.CreateElement(elementName);

            // The element is appended after the declaration, so the declaration comes first in the
            // saved file.
            doc.AppendChild(myNode);
            doc.Save(path);
        }

        public void RenameMyLib(string supplierGUID, string name)
        {
        }

        /// <summary>
        /// Registers the folder at mylibpath as a library, or re-registers it when isupdate is
        /// true. The library rows go into two shared datasets (installed suppliers and prodlib).
        /// Its catalog is written to SupplierData.xml inside a SolriTia.MyLib.Files subfolder of
        /// mylibpath. On success, Message carries the installed-supplier row GUID, not the supplier
        /// GUID.
        /// </summary>
        public ReturnMessage AddMyLib(string mylibpath, string mylibname, bool isupdate, string sGUID = "", bool onlyTempFiles = false)
        {
            // The template tree must have a "files" folder with an "html" folder inside it, or the
            // method fails further down.
            string mylibxPath = Path.Combine(Helpers.GetSolriTiaWebUIFolderPath(), "resources", "MyLibTemplateFiles");
            string supplierguid = Helpers.CreateGUID();
            // A non-empty GUID from the helper for mylibpath replaces the fresh one. The helper is
            // called a second time to read that value.
            if (Helpers.MyLibSupplierDataGuidFromPath(mylibpath) != "")
                supplierguid = Helpers.MyLibSupplierDataGuidFromPath(mylibpath);
            string customlibrarypath = mylibpath;
            var dir = new DirectoryInfo(mylibpath);
            InstalledSuppliersDataset custominstalledsuppliersdataset = new InstalledSuppliersDataset();
            InstalledSuppliersDataset.InstalledSuppliersRow installedsupplierrow = null;
            string custominstalledsuppliersdatasetpath = Helpers.GetCustomInstalledSuppliersDatasetPath(true);
            SolriTiaDataset customprodlibdataset = new SolriTiaDataset();
            string customprodlibdatasetpath = Helpers.GetCustomSolriTiaDatasetPath(true);

            // Both shared datasets are loaded before any check, because the checks below look for
            // existing rows in them.
            ReadXmlExtension.SafeReadXml(customprodlibdataset, customprodlibdatasetpath, ReadXmlExtension.Mode.IncreaseVersion);
            ReadXmlExtension.SafeReadXml(custominstalledsuppliersdataset, custominstalledsuppliersdatasetpath, ReadXmlExtension.Mode.IncreaseVersion);

            if (isupdate)
            {
                // Matches sGUID against either the row GUID or the supplier GUID, so a caller may
                // pass either. If no row matches, the method returns before anything is written.
                installedsupplierrow = custominstalledsuppliersdataset.InstalledSuppliers.Where(x => x.GUID.Equals(sGUID) | x.SupplierGUID.Equals(sGUID)).FirstOrDefault();
                if (installedsupplierrow != null)
                {
                    installedsupplierrow.SupplierGUID = supplierguid;
                }
                else
                    return new ReturnMessage { Status = ReturnMessage.ResponseStatus.Failed, Message = "MyLib not found." };
            }
            else
            {
                // For a new library there are three cases. A row for the same path fails with a
                // Path error. A row with the same supplier GUID fails with a Name error. Otherwise
                // a row is added with its own fresh GUID, and the method returns that GUID as
                // Message.
                if (custominstalledsuppliersdataset.InstalledSuppliers.Where(x => x.CustomLibraryPath.Equals(mylibpath)).FirstOrDefault() != null)
                {
                    return new ReturnMessage { Status = ReturnMessage.ResponseStatus.Failed, Message = "A library already exists from this directory", Type = ReturnMessage.ErrorType.Path };
                }
                else if (custominstalledsuppliersdataset.InstalledSuppliers.SingleOrDefault(r => r.SupplierGUID == supplierguid) != null)
                {
                    return new ReturnMessage { Status = ReturnMessage.ResponseStatus.Failed, Message = "Name already in use", Type = ReturnMessage.ErrorType.Name };
                }
                else if (custominstalledsuppliersdataset.InstalledSuppliers.SingleOrDefault(r => r.SupplierGUID == supplierguid) == null)
                {
                    installedsupplierrow = custominstalledsuppliersdataset.InstalledSuppliers.AddInstalledSuppliersRow(Helpers.CreateGUID(), supplierguid, 0, "", 0, true, customlibrarypath, "");
                }
            }
            // The catalog is rebuilt from nothing on each call. The SupplierData.xml already on
            // disk is not read here, and it is overwritten at the end.
            SupplierDataset supplierddataset = new SupplierDataset();
            var path = mylibpath;
            // The one supplier row holds mylibname. UpdateLibrary later reads the name back from
            // the first Supplier row of the saved catalog.
            SupplierDataset.SupplierRow supplierrow = supplierddataset.Supplier.AddSupplierRow(supplierguid, mylibname, "", "", "", DateTime.Now.ToString(CultureInfo.InvariantCulture), "", "", "", "All areas", "", "", "", "", "", "", "", "", "", "", "", "", false, 0, false);
            string mylibtemplateFilesFolderPath = FileHelpers.PathCombine(mylibxPath, "files");
            // The template checks come after the shared rows change, but those changes exist only
            // in memory. A failure here returns with nothing written to disk.
            if (!Directory.Exists(mylibtemplateFilesFolderPath))
                return new ReturnMessage { Status = ReturnMessage.ResponseStatus.Failed, Message = "Path '" + mylibtemplateFilesFolderPath + "' was not found" };
            string htmlPath = FileHelpers.PathCombine(mylibtemplateFilesFolderPath, "html");
            if (!Directory.Exists(htmlPath))
                return new ReturnMessage { Status = ReturnMessage.ResponseStatus.Failed, Message = "Path '" + htmlPath + "' was not found" };
            string arrowImagePath = FileHelpers.PathCombine(mylibtemplateFilesFolderPath, "arrow.png");
            string companyribbonarrowpath = File.Exists(arrowImagePath) ? arrowImagePath : "";

            string arrowexpandedImagePath = FileHelpers.PathCombine(mylibtemplateFilesFolderPath, "arrow_expanded.png");
            string companyribbonarrowexpandedpath = File.Exists(arrowexpandedImagePath) ? arrowexpandedImagePath : "";

            // This physically creates the SolriTia.MyLib.Files subfolder in the user's folder
            // (createdir is true). It must happen before SupplierData.xml is written into it at
            // the end of this method.
            addFolder(path, Helpers.MyLibFTemplateFolderName, supplierddataset, "", true);
            string filesSource = Path.Combine(path, Helpers.MyLibFTemplateFolderName);
            // These are catalog rows only (createdir is false). "files" has no parent, html,
            // revit, acad and pdf sit under "files", and css and js sit under html.
            string filesFolderGUID = addFolder(mylibxPath, "files", supplierddataset);
            string htmlFolderGUID = addFolder(mylibtemplateFilesFolderPath, "html", supplierddataset, filesFolderGUID);
            string revitFolderGUID = addFolder(mylibtemplateFilesFolderPath, "revit", supplierddataset, filesFolderGUID);
            string acadFolderGUID = addFolder(mylibtemplateFilesFolderPath, "acad", supplierddataset, filesFolderGUID);
            string pdfFolderGUID = addFolder(mylibtemplateFilesFolderPath, "pdf", supplierddataset, filesFolderGUID);
            string cssFolderGUID = addFolder(htmlPath, "css", supplierddataset, htmlFolderGUID);
            string jsFolderGUID = addFolder(htmlPath, "js", supplierddataset, htmlFolderGUID);
            // Root row for the user's folder, named after its last path segment and with no
            // parent. It becomes the parent folder of every user file and folder that
            // userfilesToSupplierXML adds.
            string rootFolderGUID = addFolder(path, dir.Name, supplierddataset);
            string rootpath = mylibpath;

            string logoImagePath = FileHelpers.PathCombine(mylibtemplateFilesFolderPath, "logo.png");
            // addFile reads each file's length, so every template file named from here on must
            // exist, or FileInfo.Length throws.
            string logoImageGUID = addFile(logoImagePath, supplierddataset, filesFolderGUID);

            string smallLogoImagePath = FileHelpers.PathCombine(mylibtemplateFilesFolderPath, "logo32.png");
            string smallLogoImageGUID = addFile(smallLogoImagePath, supplierddataset, filesFolderGUID);

            string icoFilePath = FileHelpers.PathCombine(mylibtemplateFilesFolderPath, "logo.ico");
            string icoFileGUID = addFile(icoFilePath, supplierddataset, filesFolderGUID);

            string HTMLFilePath = FileHelpers.PathCombine(htmlPath, "frontpage.html");
            string HTMLFileGUID = addFile(HTMLFilePath, supplierddataset, htmlFolderGUID);

            string FrontPageImagePath = FileHelpers.PathCombine(htmlPath, "frontpage.png");
            string FrontPageImageGUID = addFile(FrontPageImagePath, supplierddataset, htmlFolderGUID);

            // The four GUIDs link the supplier row to file rows made above, so those file rows
            // must be added first.
            supplierrow.LogoImageFileGUID = logoImageGUID;
            supplierrow.SmallLogoImageFileGUID = smallLogoImageGUID;
            supplierrow.HTMLFileGUID = HTMLFileGUID;
            supplierrow.IcoFileGUID = icoFileGUID;

            // arrow.png is catalogued without regard to the File.Exists check above, so this call
            // still needs the file to be present.
            addFile(arrowImagePath, supplierddataset, filesFolderGUID);

            #region HTML-files

            // The item-level, grid and hierarchy GUIDs are kept because they are passed to
            // userfilesToSupplierXML. The other HTML rows here only list template files.
            string itemlevelhtmlpath = FileHelpers.PathCombine(htmlPath, "Item level.html");
            string itemlevelhtmlGUID = addFile(itemlevelhtmlpath, supplierddataset, htmlFolderGUID);

            string selectitemTable_htmlpath = FileHelpers.PathCombine(htmlPath, "SelectItemTable.html");
            addFile(selectitemTable_htmlpath, supplierddataset, htmlFolderGUID);

            string selectitemGrid_htmlpath = FileHelpers.PathCombine(htmlPath, "SelectItemGrid.html");
            string selectitemGrid_htmlGUID = addFile(selectitemGrid_htmlpath, supplierddataset, htmlFolderGUID);

            string frontpagehtmlpath = FileHelpers.PathCombine(htmlPath, "frontpage.html");
            addFile(frontpagehtmlpath, supplierddataset, htmlFolderGUID);

            string hierarchyhtmlpath = FileHelpers.PathCombine(htmlPath, "Hierarchy level 1.html");
            string alternatehtmlGUID = addFile(hierarchyhtmlpath, supplierddataset, htmlFolderGUID);

            string indexcsspath = FileHelpers.PathCombine(htmlPath, "__newUI__.css");
            addFile(indexcsspath, supplierddataset, htmlFolderGUID);

            string indexhtmlpath = FileHelpers.PathCombine(htmlPath, "__newUI__.html");
            addFile(indexhtmlpath, supplierddataset, htmlFolderGUID);

            // Each relative part holds a subfolder, so these files resolve under html\css and
            // html\js, and their rows go under the css and js folder rows.
            string cssmainpath = FileHelpers.PathCombine(htmlPath, "css\\main.css");
            addFile(cssmainpath, supplierddataset, cssFolderGUID);

            string cssddpath = FileHelpers.PathCombine(htmlPath, "css\\dd.css");
            addFile(cssddpath, supplierddataset, cssFolderGUID);

            string cssddarrowgifpath = FileHelpers.PathCombine(htmlPath, "css\\dd_arrow.gif");
            addFile(cssddarrowgifpath, supplierddataset, cssFolderGUID);

            string cssddarrowexpandedpngpath = FileHelpers.PathCombine(htmlPath, "css\\arrow_expanded.png");
            addFile(cssddarrowexpandedpngpath, supplierddataset, cssFolderGUID);

            string cssddtitlebgpngpath = FileHelpers.PathCombine(htmlPath, "css\\title-bg.png");
            addFile(cssddtitlebgpngpath, supplierddataset, cssFolderGUID);

            string jsddpath = FileHelpers.PathCombine(htmlPath, "js\\jquery.dd.js");
            addFile(jsddpath, supplierddataset, jsFolderGUID);

            string jsddminpath = FileHelpers.PathCombine(htmlPath, "js\\jquery.dd.min.js");
            addFile(jsddminpath, supplierddataset, jsFolderGUID);

            string jsjquerypath = FileHelpers.PathCombine(htmlPath, "js\\jquery-1.8.2.min.js");
            addFile(jsjquerypath, supplierddataset, jsFolderGUID);

            #endregion HTML-files

            #region Data
            // Each new catalog starts with one placeholder property and an English localization.
            supplierddataset.Properties.AddPropertiesRow(Helpers.CreateGUID(), "New property", "New property", "propertytype_other", "valuetype_string",
                "unit_none", "unittype_none", "", "", "", "", "");
            supplierddataset.Localizations.AddLocalizationsRow("en", "English", true, true, Helpers.CreateGUID(), true, false);

            int newIndex = 0;
            // Picks the supplier's display index from 1 to 999. For a new library, it takes the
            // lowest index no other supplier holds. Example: with indexes {1, 2, 5} taken, it gets
            // 3. For an update, newIndex keeps the index this supplier already holds, or 0 if it
            // holds none in range.
            for (int i = 1; i < 1000; i++)
            {
                bool additem = true;
                foreach (SolriTiaDataset.SuppliersRow item in customprodlibdataset.Suppliers)
                {
                    if (item.Index == i)
                    {
                        if (isupdate && item.GUID == supplierguid)
                        {
                            newIndex = i;
                            break;
                        }

                        additem = false;
                        break;
                    }
                }
                // A new library stops at the first free index. An update never stops early, so it
                // scans all 999 indexes and keeps the last match it finds for its own GUID.
                if (additem && !isupdate)
                {
                    newIndex = i;
                    break;
                }
            }

            // An existing Suppliers row is removed and added again with the same GUID instead of
            // being edited. Its name and index are refreshed, and every other column goes back to
            // the defaults passed here.
            if (customprodlibdataset.Suppliers.FindByGUID(supplierguid) == null)
            {
                customprodlibdataset.Suppliers.AddSuppliersRow(supplierguid, mylibname, newIndex, "", "", false, "", Int32.MaxValue, DateTime.Now.ToString(), "",
                    "", "", "", "", "", "", "", "", "", 0, "", false, "", 0, Int32.MaxValue, DateTime.Now.ToString(), "");
            }
            else
            {
                SolriTiaDataset.SuppliersRow existingSupplier = customprodlibdataset.Suppliers.FindByGUID(supplierguid);
                customprodlibdataset.Suppliers.RemoveSuppliersRow(existingSupplier);
                customprodlibdataset.Suppliers.AddSuppliersRow(supplierguid, mylibname, newIndex, "", "", false, "", Int32.MaxValue, DateTime.Now.ToString(), "",
                    "", "", "", "", "", "", "", "", "", 0, "", false, "", 0, Int32.MaxValue, DateTime.Now.ToString(), "");
            }

            #endregion Data

            #region Add files

            // With onlyTempFiles true, the user folder is not scanned and neither shared dataset
            // is saved, so the row changes above stay in memory. Only the template catalog is
            // written, to a folder that addFolder has already created.
            if (!onlyTempFiles)
            {
                // An empty catGUID puts the top-level user files into a new "Rootfiles" category,
                // and their folder rows go under the root folder row.
                userfilesToSupplierXML(mylibpath, selectitemGrid_htmlGUID, itemlevelhtmlGUID, smallLogoImageGUID,
                    alternatehtmlGUID, 0, "", rootFolderGUID, supplierddataset);

                // The prodlib dataset is saved before the installed-suppliers dataset. If a write
                // throws, nothing after it is saved, including SupplierData.xml.
                customprodlibdataset.WriteXml(customprodlibdatasetpath);

                custominstalledsuppliersdataset.WriteXml(custominstalledsuppliersdatasetpath);
            }

            supplierddataset.WriteXml(FileHelpers.PathCombine(filesSource, "SupplierData.xml"));

            #endregion Add files
            // installedsupplierrow is set on every path that reaches this point. The update branch
            // returns early when the row is missing, and the new branch always adds one.
            return new ReturnMessage { Status = (ReturnMessage.ResponseStatus.Succeeded), Message = installedsupplierrow.GUID };
        }

        /// <summary>
        /// Finds the Dropbox root from info.json under local app data, then under roaming app data.
        /// It returns "" when neither file exists. The path is taken by plain text search, not by a
        /// JSON parser.
        /// </summary>
        private string getDropboxRootFolder()
        {
            string dbspath = "";
            string json = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Dropbox\info.json";
            if (!File.Exists(json))
            {
                json = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Dropbox\info.json";
                if (!File.Exists(json))
                {
                    return "";
                }
            }
            string dpPath = "";
            using (StreamReader sr = new StreamReader(json))
            {
                String line = sr.ReadToEnd();
                // Starts at the first "path" key found, whichever account block comes first. If
                // the text has no such key, IndexOf gives -1 and Substring throws.
                string from = line.Substring(line.IndexOf("\"path\""));
                from = from.Replace("\"path\": \"", "");
                // The replace above needs exactly one space after the colon. The value ends at the
                // next quote, and doubled backslashes are collapsed, so "D:\\Box" becomes D:\Box.
                from = from.Substring(0, @from.IndexOf("\"")).Replace(@"\\", @"\");
                dpPath = from;
            }
            return dpPath;
        }

        /// <summary>
        /// Walks one folder level and then recurses. Files at this level become items in a
        /// category, and each subfolder becomes a child category plus a folder row. htmlfileGUID
        /// goes to every category, and itemlevelhtmlGUID and imgFileGuid go to every item.
        /// </summary>
        private void userfilesToSupplierXML(string path, string htmlfileGUID, string itemlevelhtmlGUID, string imgFileGuid, string alternateHtmlGUID, int categoryIndex, string catGUID, string folderguid, SupplierDataset supplierdataset)
        {
            var dir = new DirectoryInfo(path);
            FileInfo[] Files = dir.GetFiles();
            if (Files.Count() > 0)
            {
                string createdcategoryGUID = catGUID;
                // Only the top call passes an empty catGUID, so "Rootfiles" is made at most once,
                // and only when the top folder has files.
                if (catGUID == "")
                {
                    createdcategoryGUID = createCategory(supplierdataset, "", "Rootfiles", htmlfileGUID, 0);
                }
                int counter = 0;
                foreach (var file in Files)
                {
                    // Files are filtered by extension. Rejected files get no Files row at all. The
                    // item index counts accepted files only, in GetFiles order.
                    if (checkFileExtensions(file.Extension) == true)
                    {
                        // Rows made here have an empty hash column, unlike the rows made by
                        // CheckDirectoryRecursive.
                        SupplierDataset.FilesRow fileguid = supplierdataset.Files.AddFilesRow(Helpers.CreateGUID(), file.Name, "", file.Length, folderguid);
                        addItemToCategory(supplierdataset, file.Name, counter++, createdcategoryGUID, itemlevelhtmlGUID, fileguid.GUID, imgFileGuid);
                    }
                }
            }

            DirectoryInfo[] Folders = dir.GetDirectories();
            if (Folders.Count() > 0)
            {
                int counter = 0;
                foreach (var folder in Folders)
                {
                    // The library's own catalog folder is skipped, so SupplierData.xml and
                    // anything beside it never becomes an item.
                    if (folder.Name.Equals(Helpers.MyLibFTemplateFolderName) == false)
                    {

                        // Top-level folders get the empty catGUID as parent, so they become
                        // categories with no parent. Their index counts only the folders that are
                        // not skipped.
                        string createdcategoryGUID = createCategory(supplierdataset, catGUID, folder.Name, htmlfileGUID, counter++);
                        string createdfolderguid = addFolder(folder.FullName, folder.Name, supplierdataset, folderguid);

                        userfilesToSupplierXML(folder.FullName, htmlfileGUID, itemlevelhtmlGUID, imgFileGuid, alternateHtmlGUID, categoryIndex, createdcategoryGUID, createdfolderguid, supplierdataset);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the row with NewRow, fills it, then adds it. The returned GUID is what callers
        /// use as the parent for later categories and items.
        /// </summary>
        private string createCategory(SupplierDataset supplierdataset, string parentCategoryGUID, string categoryName, string htmlfileguid, int index)
        {
            SupplierDataset.CategoriesRow category = (SupplierDataset.CategoriesRow)supplierdataset.Categories.NewRow();
            category.GUID = Helpers.CreateGUID();
            category.ParentCategoryGUID = parentCategoryGUID;
            category.Name = categoryName;
            category.Index = index;
            category.HTMLFileGUID = htmlfileguid;
            category.CADPlatforms = Int32.MaxValue;
            category.DisplaySubItemsAsPage = false;
            supplierdataset.Categories.AddCategoriesRow(category);
            return category.GUID;
        }

        private void addItemToCategory(SupplierDataset supplierdataset, string itemName, int index, string categoryGUID, string htmlGUID, string fileguid, string imgFileGuid)
        {
            // The file row must already exist, or FindByGUID returns null and the lookup throws.
            // The extension is the text after the last dot, in lower case, and a name with no dot
            // yields the whole name.
            var fileextension = supplierdataset.Files.FindByGUID(fileguid).Filename.Split('.').Last().ToLower();
            string filetype = "Filetype_unknown";
            if (fileextension == "dwg")
                filetype = "Filetype_dwg";
            if (fileextension == "dxf")
                filetype = "Filetype_dxf";
            if (fileextension == "rfa")
                filetype = "Filetype_rfa";
            if (fileextension == "cs")
                filetype = "Filetype_csharp";
            if (fileextension == "vs")
                filetype = "Filetype_vb";
            if (fileextension == "pdf")
                filetype = "Filetype_pdf";
            // A pdf file becomes a text document, an unmapped extension becomes unknown, and any
            // other mapped type becomes a CAD model. For example, "Chair.RFA" gives "rfa",
            // Filetype_rfa and atttype_cadmodel, with "RFA" stored as the extension.
            string attchmenttype = "atttype_cadmodel";
            if (filetype == "Filetype_pdf")
                attchmenttype = "atttype_textdocument";
            if (filetype == "Filetype_unknown")
                attchmenttype = "atttype_unknown";
            SupplierDataset.ItemsRow row = supplierdataset.Items.AddItemsRow(Helpers.CreateGUID(), itemName, "", categoryGUID, htmlGUID,
                index, Int32.MaxValue, false, "", "", "", false, "", "", "", false, false, true, false, 0, false, false);
            // The attachment ties the new item row to the existing file row by their GUIDs.
            supplierdataset.Attachments.AddAttachmentsRow(Helpers.CreateGUID(), row.GUID, filetype, fileguid,
                fileextension.ToUpper(), attchmenttype, "", 0, 0, "", "", "", "",
                "", "", "");
        }

        /// <summary>
        /// folderpath is used only for the empty check and for creating the directory. The row
        /// takes foldername and has no link to the path. An empty or null folderpath adds no row
        /// and returns "".
        /// </summary>
        private string addFolder(string folderpath, string foldername, SupplierDataset supplierdataset, string parentfolderguid = "", bool createdir = false)
        {
            if (!string.IsNullOrEmpty(folderpath))
            {
                if (createdir)
                    Directory.CreateDirectory(FileHelpers.PathCombine(folderpath, foldername));
                return supplierdataset.Folders.AddFoldersRow(Helpers.CreateGUID(), foldername, parentfolderguid).GUID;
            }
            return "";
        }

        /// <summary>
        /// The hash column is left empty. FileInfo.Length throws FileNotFoundException when the
        /// file is missing.
        /// </summary>
        private string addFile(string filepath, SupplierDataset supplierdataset, string folderguid = "")
        {
            var fileinfo = new FileInfo(filepath);
            string fileguid = Helpers.CreateGUID();
            supplierdataset.Files.AddFilesRow(fileguid, fileinfo.Name, "", fileinfo.Length, folderguid);
            return fileguid;
        }

        /// <summary>
        /// mylibguid is matched against the installed-supplier row GUID, the value that AddMyLib
        /// returns, not the supplier GUID. Neither the library folder nor its catalog is deleted
        /// here.
        /// </summary>
        public ReturnMessage RemoveMyLib(string mylibguid)
        {
            var installedsuppliersdatasetpath = Helpers.GetCustomInstalledSuppliersDatasetPath(true);
            var prodlibdatasetpath = Helpers.GetCustomSolriTiaDatasetPath(true);
            InstalledSuppliersDataset installedsuppliersdataset = new InstalledSuppliersDataset();
            SolriTiaDataset prodlibdataset = new SolriTiaDataset();
            SolriTiaDataset.SuppliersRow supplierrow = null;
            if (File.Exists(installedsuppliersdatasetpath))
            {
                ReadXmlExtension.SafeReadXml(installedsuppliersdataset, installedsuppliersdatasetpath, ReadXmlExtension.Mode.IncreaseVersion);

                InstalledSuppliersDataset.InstalledSuppliersRow installedsupplierrow = installedsuppliersdataset.InstalledSuppliers.FindByGUID(mylibguid);
                // An unknown mylibguid changes nothing and still reaches the final Succeeded
                // return.
                if (installedsupplierrow != null)
                {
                    if (File.Exists(prodlibdatasetpath))
                    {
                        ReadXmlExtension.SafeReadXml(prodlibdataset, prodlibdatasetpath, ReadXmlExtension.Mode.IncreaseVersion);
                        // The prodlib row is found through the supplier GUID kept on the installed
                        // row, so that row must be read before it is deleted.
                        supplierrow = prodlibdataset.Suppliers.FindByGUID(installedsupplierrow.SupplierGUID);
                    }

                    string libPath = new DirectoryInfo(Path.Combine(installedsupplierrow.CustomLibraryPath, ElreRia.Helpers.MyLibFTemplateFolderName)).FullName;
                    if (Directory.Exists(libPath))
                    {
                        // When the catalog folder exists, any exception from the deletes or writes
                        // is reported as files in use. The installed dataset is saved first, so a
                        // failure on the second write leaves only the installed row removed.
                        try
                        {
                            installedsupplierrow.Delete();
                            installedsuppliersdataset.WriteXml(installedsuppliersdatasetpath);
                            if (supplierrow != null)
                            {
                                supplierrow.Delete();
                                prodlibdataset.WriteXml(prodlibdatasetpath);
                            }
                        }
                        catch (Exception)
                        {
                            return new ReturnMessage { Status = ReturnMessage.ResponseStatus.Failed, Message = "Files in use. Please close files before removing library!" };
                        }
                    }
                    else
                    {
                        // When the catalog folder is gone, the same rows are deleted without a try
                        // block, and in the opposite order.
                        if (supplierrow != null)
                        {
                            supplierrow.Delete();
                            prodlibdataset.WriteXml(prodlibdatasetpath);
                        }

                        installedsupplierrow.Delete();
                        installedsuppliersdataset.WriteXml(installedsuppliersdatasetpath);

                        return new ReturnMessage { Status = ReturnMessage.ResponseStatus.Succeeded, Message = "" };
                    }
                }
            }
            else
            {
                return new ReturnMessage { Status = ReturnMessage.ResponseStatus.Failed, Message = "CustomInstalledSupplierdata Missing!" };
            }
            return new ReturnMessage { Status = ReturnMessage.ResponseStatus.Succeeded, Message = "" };
        }

        /// <summary>
        /// Returns true when the folder and the catalog differ by name. It compares flat sets of
        /// bare file and folder names from all depths, so sizes and parent folders are ignored.
        /// Except removes duplicates, so two files with the same name in different folders count
        /// once.
        /// </summary>
        public bool checkSupplierDataFilesAndDirsWithUserFilesAndFolders(string path, SupplierDataset mylib)
        {
            DirectoryInfo basedir = new DirectoryInfo(path);
            // GetFiles with AllDirectories also takes in the catalog subfolder, so its files take
            // part in the comparison. Only SupplierData.xml is left out.
            var userfiles = new DirectoryInfo(path).GetFiles("*", System.IO.SearchOption.AllDirectories)
                .Select(file => file.Name)
                .Where(x => !x.Equals("SupplierData.xml"));
            var userfolders = new DirectoryInfo(path).GetDirectories("*", System.IO.SearchOption.AllDirectories)
                .Select(folder => folder.Name)
                .Where(x => !x.Equals(basedir.Name));
            var suppfiles = mylib.Files
                .Select(file => file.Filename)
                .Where(x => !x.Equals("SupplierData.xml"));
            var suppfolders = mylib.Folders
                .Select(folder => folder.Name)
                .Where(x => !x.Equals(basedir.Name));

            // For example, with disk files {a.dwg, b.pdf} and catalog files {a.dwg}, newFiles is
            // {b.pdf} and the method returns true.
            var newFiles = userfiles.Except(suppfiles);
            var removedFiles = suppfiles.Except(userfiles);
            var newFolders = userfolders.Except(suppfolders);
            var removedFolders = suppfolders.Except(userfolders);

            if (newFiles.Count() > 0)
                return true;
            if (removedFiles.Count() > 0)
                return true;
            if (newFolders.Count() > 0)
                return true;
            if (removedFolders.Count() > 0)
                return true;
            return false;
        }

        public ReturnMessage UpdateLibrary(string name, string path, string supplierGUID)
        {
            // When no GUID is given, name is compared with the SupplierGUID column, and the
            // matching installed row's own GUID is used from then on.
            if (supplierGUID == "" && name != "")
            {
                InstalledSuppliersDataset installedsuppliersdataset = new InstalledSuppliersDataset();
                string custominstalledsuppliersdatasetpath = Helpers.GetCustomInstalledSuppliersDatasetPath(true);
                if (File.Exists(custominstalledsuppliersdatasetpath))
                {
                    ReadXmlExtension.SafeReadXml(installedsuppliersdataset, custominstalledsuppliersdatasetpath, ReadXmlExtension.Mode.IncreaseVersion);

                    InstalledSuppliersDataset.InstalledSuppliersRow installedsupplierrow =
                        installedsuppliersdataset.InstalledSuppliers.Where(x => x.SupplierGUID.Equals(name)).FirstOrDefault();
                    if (installedsupplierrow != null)
                    {
                        supplierGUID = installedsupplierrow.GUID;
                    }
                }
            }

            SupplierDataset mylib = new SupplierDataset();
            // The catalog path is found from supplierGUID, so a blank GUID that nothing resolved
            // reaches the helper unchanged.
            string path_supplierdata = Helpers.GetCustomSupplierDatasetPath(supplierGUID);
            if (File.Exists(path_supplierdata))
            {
                ReadXmlExtension.SafeReadXml(mylib, path_supplierdata, ReadXmlExtension.Mode.ReduceVersion);

                bool updateLib = checkSupplierDataFilesAndDirsWithUserFilesAndFolders(path, mylib);
                bool libExists = Directory.Exists(Path.Combine(path, ElreRia.Helpers.MyLibFTemplateFolderName));
                // Both bools are already computed, so the single & behaves like && here.
                if (libExists & updateLib)
                {
                    // Rebuilds the library with the name stored in the catalog. First throws if
                    // the catalog has no supplier row, and supplierGUID matches either column in
                    // AddMyLib's lookup.
                    return AddMyLib(path, mylib.Supplier.First().Name, true, supplierGUID);
                }
                if (libExists && !updateLib)
                {
                    return new ReturnMessage { Status = ReturnMessage.ResponseStatus.Succeeded, Message = "No changes" };
                }
            }
            else if (mylib.Supplier.FirstOrDefault() != null)
            {
                AddMyLib(path, mylib.Supplier.FirstOrDefault().Name, true, supplierGUID);
            }
            else
            {
                // Reached when the catalog file is missing and the check above finds no supplier
                // row.
                return new ReturnMessage { Status = (ReturnMessage.ResponseStatus.Failed), Message = "Directory missing! Cannot open if MyLib directory has been moved or removed." };
            }

            // A catalog that exists, with no catalog folder under path, also ends here as "No
            // changes".
            return new ReturnMessage { Status = ReturnMessage.ResponseStatus.Succeeded, Message = "No changes" };
        }

        /// <summary>
        /// Brings the folder and file rows under one folder row in line with the disk, recursing
        /// into subfolders. The SolriTia.MyLib.Files folder is ignored. Matching is by name within
        /// the same parent.
        /// </summary>
        private void CheckDirectoryRecursive(System.IO.DirectoryInfo dir, SupplierDataset.FoldersRow folder, SupplierDataset supplierdataset)
        {
            // Folders are compared by name within this parent: names on disk minus child row names
            // are added, and the reverse are removed. For example, disk {A, B} against rows {B, C}
            // adds A and removes C.
            var diskFolders = dir.GetDirectories().Where(f => !f.Name.Equals(Helpers.MyLibFTemplateFolderName)).ToArray();
            var supplierFolders = supplierdataset.Folders.Where(f => f.ParentFolderGUID.Equals(folder.GUID)).Select(x => x.Name);
            var diskFolderNames = diskFolders.Select(x => x.Name);
            List<string> foldersToAdd = diskFolderNames.Except(supplierFolders).ToList();
            List<string> foldersToRemove = supplierFolders.Except(diskFolderNames).ToList();

            if (foldersToAdd.Count() > 0)
            {
                foreach (var foldername in foldersToAdd)
                {
                    var localfolder = diskFolders.Where(n => n.Name.Equals(foldername)).FirstOrDefault();
                    if (localfolder != null)
                    {
                        var addedfolder = supplierdataset.Folders.AddFoldersRow(Helpers.CreateGUID(), foldername, folder.GUID);
                        // The new row's whole subtree is filled at once. The loop at the end
                        // visits it again and finds nothing left to add.
                        CheckDirectoryRecursive(localfolder, addedfolder, supplierdataset);
                    }
                }
            }

            if (foldersToRemove.Count() > 0)
            {
                for (int i = foldersToRemove.Count - 1; i >= 0; i--)
                {
                    string foldername = foldersToRemove[i];
                    // The row to remove is found again by name and parent, because the list holds
                    // names, not rows.
                    var supfolder = supplierdataset.Folders.Where(f => f.Name.Equals(foldername) && f.ParentFolderGUID.Equals(folder.GUID)).FirstOrDefault();
                    if (supfolder != null)
                    {
                        supplierdataset.Folders.RemoveFoldersRow(supfolder);
                    }
                }
            }

            var diskFiles = dir.GetFiles();
            var supplierFiles = supplierdataset.Files.Where(f => f.FolderGUID.Equals(folder.GUID)).Select(x => x.Filename);
            var diskFileNames = diskFiles.Select(x => x.Name);
            List<string> filesToAdd = diskFileNames.Except(supplierFiles).ToList();
            List<string> filesToRemove = supplierFiles.Except(diskFileNames).ToList();
            if (filesToAdd.Count() > 0)
            {
                foreach (var filename in filesToAdd)
                {
                    var localfile = diskFiles.Where(n => n.Name.Equals(filename)).FirstOrDefault();
                    if (localfile != null)
                    {
                        // Rows added here store an MD5 hash of the file contents, unlike the rows
                        // made by addFile.
                        supplierdataset.Files.AddFilesRow(Helpers.CreateGUID(), filename, FileHelpers.GetMD5HashFromFile(localfile.FullName), localfile.Length, folder.GUID);
                    }
                }
            }

            if (filesToRemove.Count() > 0)
            {
                for (int i = filesToRemove.Count - 1; i >= 0; i--)
                {
                    string filename = filesToRemove[i];
                    var supfile = supplierdataset.Files.Where(f => f.Filename.Equals(filename) && f.FolderGUID.Equals(folder.GUID)).FirstOrDefault();
                    if (supfile != null)
                    {
                        supplierdataset.Files.RemoveFilesRow(supfile);
                    }
                }
            }

            // Visits every disk subfolder that has a matching row, which covers folders that
            // already existed and folders just added.
            foreach (var subdir in diskFolders)
            {
                var row = supplierdataset.Folders.Where(f => f.Name.Equals(subdir.Name) && f.ParentFolderGUID.Equals(folder.GUID)).FirstOrDefault();
                if (row != null)
                    CheckDirectoryRecursive(subdir, row, supplierdataset);
            }
        }

        /// <summary>
        /// Returns the files in opponent that have no match in target. A match needs the same file
        /// name and the same parent folder name, after the root folder's name in opponent is
        /// replaced by "Root files". For example, with root "Lib", Lib\a.dwg matches a.dwg in a
        /// target folder named "Root files".
        /// </summary>
        private List<FileInfo> SortFiles(FileInfo[] target, FileInfo[] opponent, DirectoryInfo rootfolder)
        {
            List<FileInfo> ret = new List<FileInfo>();
            foreach (var op_file in opponent)
            {
                bool found = false;
                foreach (var tar_file in target)
                {
                    // Replace changes every occurrence inside the name: with root "Lib", a folder
                    // "MyLib2" is compared as "MyRoot files2". Only the parent folder's name is
                    // compared, not the full path.
                    if (op_file.Name.Equals(tar_file.Name) && op_file.Directory.Name.Replace(rootfolder.Name, "Root files").Equals(tar_file.Directory.Name))
                    {
                        found = true;
                    }
                }
                if (!found)
                    ret.Add(op_file);
            }
            return ret;
        }

        /// <summary>
        /// Callers pass FileInfo.Extension such as ".DWG". Path.GetExtension of ".dwg" returns
        /// ".dwg", and the result is lower-cased first.
        /// </summary>
        private bool checkFileExtensions(string filepath)
        {
            var allowedExtensions = new[] { ".jpg", ".png", ".jpeg", ".dwg", ".dxf", ".pdf", ".rvt", ".rfa", ".csv" };
            var notallowedExtensions = new[] { ".exe", ".dll", ".bak" };

            // Contains tests whether the extension includes a listed entry as a substring. So
            // ".dwgx" passes because it contains ".dwg", and a file with no extension gives "",
            // which matches nothing and is rejected.
            return allowedExtensions.Any(Path.GetExtension(filepath.ToLower()).Contains)
                && !notallowedExtensions.Any(Path.GetExtension(filepath.ToLower()).Contains);
        }
    }
}
