/*
 * Resolves the client's folder and file locations, reads supplier and main datasets, downloads
 * metadata and files, and deletes supplier file and folder rows together with their copies on
 * disk. Nearly every path is built from GetPublicDataFolderPath. That method prefers a machine
 * registry value, then a centralized path from the client settings file beside the executable,
 * then a folder beside Common Documents; the static flag UseWorkingFolder inserts an extra
 * subfolder into the supplier paths. The dataset readers start from an item's own rows and climb
 * its ParentCategoryGUID chain, merging in category rows the item lacks, while override rows keyed
 * by parent GUID replace base values. Web requests take their endpoint from an addresses XML file
 * that GetWebAddress downloads on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;
using System.Xml;
using System.Net;
using VeldeVo;

namespace ElreRia
{
    /// <summary>
    /// All members are static, so the public static fields act as process-wide switches that many
    /// path methods read on every call; nothing here caches a computed path.
    /// </summary>
    public class Helpers
    {
        /// <summary>
        /// Only RemoveUserDataFile writes to this logger.
        /// </summary>
        static readonly log4net.ILog _log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// GetSupplierFolderPath, GetSupplierDatasetPath, GetSupplierFilesPath and
        /// GetSupplierPageDefFile read this flag and, while it is true, append a workingfolder
        /// subfolder under Suppliers\&lt;guid&gt;. Paths are recomputed on each call, so changing
        /// the flag redirects every later call at once. GetExcludedPlatforms does not read it.
        /// </summary>
        public static bool UseWorkingFolder = false;
        /// <summary>
        /// Read only by GetAddressFile, where true makes it download a differently named addresses
        /// file; the local destination path stays the same, so whichever file is already saved
        /// decides which addresses are used until it is replaced.
        /// </summary>
        public static bool IsInTestMode = false;
        /// <summary>
        /// Name of the template subfolder under a custom library path.
        /// GetCentrallizedCustomSupplierDatasetPath and MyLibSupplierDataGuidFromPath read this
        /// field, while GetSupplierDatasetPath and GetCustomSupplierDatasetPath write the same name
        /// as a literal, so a change here does not reach those two.
        /// </summary>
        public static string MyLibFTemplateFolderName = "SolriTia.MyLib.Files";

        /// <summary>
        /// Fallback returned by GetSolriTiaPageURL when there is no dataset file, no Singles row or
        /// a null URL field, and for an unmapped page.
        /// </summary>
        static private String _defaultURL = "http://www.solritia.example";

        /// <summary>
        /// Thrown by DownloadSupplierDatabaseCheckFilesNotLocked when a file listed in the freshly
        /// downloaded dataset cannot be opened for writing; the Cause field lets a caller tell
        /// locked .dll or .brx files apart from other locked files.
        /// </summary>
        public class DownloadSupplierDatabaseException : Exception
        {
            /// <summary>
            /// DownloadSupplierDatabaseCheckFilesNotLocked picks LockedDllFile for a locked .dll or
            /// .brx file and LockedFile for any other locked file; Other is the constructor
            /// default.
            /// </summary>
            public enum ECause
            {
                LockedFile,
                LockedDllFile,
                Other,
                Checksums_are_wrong
            }

            /// <summary>
            /// Public and writable; set once by the constructor.
            /// </summary>
            public ECause Cause;

            /// <summary>
            /// cause defaults to Other, so a throwing site that passes only a message reports
            /// Other.
            /// </summary>
            public DownloadSupplierDatabaseException(string message, ECause cause = ECause.Other) : base(message)
            {
                Cause = cause;
            }
        }

        /// <summary>
        /// GetMaterialsPath maps each member to one file or folder under the Materials or
        /// Materials_Edit folder.
        /// </summary>
        public enum MaterialsPaths
        {
            MaterialsDataset,
            MaterialsFolder,
            HatchPatternsFolder,
            SolriTiaPATFile,
            AppearanceFolder,
            BrandsFolder,
            CategoriesFolder,
            Products
        }

        /// <summary>
        /// GetSolriTiaPageURL reads a dataset field for the first two members;
        /// DownloadingProductsHelp reaches its default branch and gets the fallback URL.
        /// </summary>
        public enum PageURLs
        {
            URLTroubleshooting,
            URLPrivacyPolicy,
            DownloadingProductsHelp
        }
        /// <summary>
        /// GetWebAddress uses the member's ToString() as the child element name under the addresses
        /// root, so each member's spelling must match an element in the downloaded addresses file;
        /// renaming a member changes which element is read.
        /// </summary>
        public enum WebMethods
        {
            ActivateUser,
            CheckForNewSoftwareVersion,
            GetDatabase,
            GetDatabaseVersions,
            GetFile,
            GetSupplierDatabase,
            GetSupplierEULARtf,
            RegisterUser,
            RequestAuthenticationCode,
            DownloadsAddress,
            RegisterDatabase,
            LoggerAPI,
            LoggerAPI2,
            LOGS,
            DownloadSupplier,
            LatestSoftwareVersion,
            SolriTiaWebService
        }

        /// <summary>
        /// CodeBase is a file URI of the executing assembly; Uri.LocalPath turns it back into a
        /// local path with escapes such as %20 decoded, and the directory part is returned.
        /// GetExecutingAssemblyFolder reaches the same folder by another route.
        /// </summary>
        public static string AssemblyDirectory
        {
            get
            {
                string codeBase = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;
                return Path.GetDirectoryName(new Uri(codeBase).LocalPath);
            }
        }

        #region essenttal functionality
        /// <summary>
        /// Format "N" yields 32 lowercase hex digits with no hyphens or braces.
        /// </summary>
        public static string CreateGUID()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// UriBuilder.Path gives the URI path with forward slashes and escapes; UnescapeDataString
        /// decodes them and Replace turns the separators into backslashes before the file name is
        /// cut off. Example: a segment "My%20Apps" becomes "My Apps".
        /// </summary>
        public static string GetExecutingAssemblyFolder()
        {
            UriBuilder uri = new UriBuilder(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            return Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path).Replace('/', '\\'));
        }

        /// <summary>
        /// Opens a file, folder or URL with its associated program through the shell. It returns ""
        /// on success and the exception message on failure, so callers test for an empty string
        /// rather than catching.
        /// </summary>
        public static string ShellExecute(string pathorurl)
        {
            System.Diagnostics.Process process = new System.Diagnostics.Process();

            try
            {
                process.StartInfo = new System.Diagnostics.ProcessStartInfo(pathorurl);
                process.StartInfo.CreateNoWindow = false;
                // Shell execution is what lets a document or web address open in the program
                // registered for it; without it only executables could be started.
                process.StartInfo.UseShellExecute = true;
                process.Start();
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return "";
        }
        #endregion

        #region folder dataset structure data fetching methods

        /// <summary>
        /// The result holds the item's own sub items, then those of its parent category,
        /// grandparent and so on. An inherited row is dropped when a row with the same GUID is
        /// already present. Inheritance applies only when itemGUID names an Items row; for a
        /// category GUID only its direct sub items are returned. Example: item has S1, parent has
        /// S1 and S2, grandparent has S3, giving [S1, S2, S3].
        /// </summary>
        public static List<SupplierDataset.SubItemsRow> GetAllSubItems(SupplierDataset supplierdataset, string itemGUID, bool sortByIndex)
        {
            List<SupplierDataset.SubItemsRow> resultlist = GetSubItems(supplierdataset, itemGUID);

            // check if can inherit subitems from parent category
            IEnumerable<SupplierDataset.ItemsRow> itemsenum = from itemsrow in supplierdataset.Items.Cast<SupplierDataset.ItemsRow>() where itemsrow.GUID == itemGUID select itemsrow;
            if (itemsenum.Count() > 0)
            {
                SupplierDataset.ItemsRow itemsrow = itemsenum.First();
                if (!itemsrow.IsParentCategoryGUIDNull())
                {
                    string categoryguid = itemsrow.ParentCategoryGUID;
                    IEnumerable<SupplierDataset.CategoriesRow> catenum = from catrow in supplierdataset.Categories.Cast<SupplierDataset.CategoriesRow>() where catrow.GUID == categoryguid select catrow;
                    if (catenum.Count() > 0)
                    {
                        SupplierDataset.CategoriesRow categoriesrow = catenum.First();
                        GetInheritedSubItems(supplierdataset, categoriesrow, resultlist);
                    }
                }
            }

            // SubItemIndexComparer sorts the list in place; without the flag the inheritance order
            // described above is kept.
            if (sortByIndex) { resultlist.Sort(new SubItemIndexComparer()); }

            return resultlist;
        }

        /// <summary>
        /// Linear scan of the SubItems table; returns an empty list, never null, when no row has
        /// the given ParentGUID.
        /// </summary>
        public static List<SupplierDataset.SubItemsRow> GetSubItems(SupplierDataset supplierdataset, string itemGUID)
        {
            List<SupplierDataset.SubItemsRow> resultlist = new List<SupplierDataset.SubItemsRow>();
            IEnumerable<SupplierDataset.SubItemsRow> enumerable = from row in supplierdataset.SubItems.Cast<SupplierDataset.SubItemsRow>()
                                                                  where row.ParentGUID == itemGUID
                                                                  select row;
            if (enumerable.Count() > 0)
            {
                resultlist.AddRange(enumerable);
            }
            return resultlist;
        }


        /// <summary>
        /// GetSupplierFilesPath may return the shared template files folder when the supplier's own
        /// Files folder is missing, so this can report a page definition found there.
        /// GetSupplierPageDefFile has no such fallback and can point elsewhere.
        /// </summary>
        public static bool HasPageDef(string supplierGUID)
        {
            return File.Exists(Path.Combine(GetSupplierFilesPath(supplierGUID), "pagedef.json"));
        }

        /// <summary>
        /// Reads the whole dataset as text and takes the first DatabaseDate element instead of
        /// loading the XML into a dataset. Any failure, including a missing file, a missing tag or
        /// an unparsable value, yields DateTime.MinValue.
        /// </summary>
        public static DateTime GetDatabaseDateFast(string supplierdatasetpath)
        {
            try
            {
                using (StreamReader sr = new StreamReader(File.OpenRead(supplierdatasetpath)))
                {
                    String line = sr.ReadToEnd();
                    int startindex = line.IndexOf("<DatabaseDate>");
                    // A missing start tag gives -1, and IndexOf with a negative start index throws
                    // ArgumentOutOfRangeException, which the catch below turns into MinValue.
                    int endindex = line.IndexOf("</DatabaseDate>",startindex);
                    DateTime databaseDate = DateTime.MinValue;
                    // The substring runs from the start tag up to the end tag, so removing the
                    // start tag text leaves only the inner text, which is parsed with the
                    // invariant culture.
                    if (DateTime.TryParse(line.Substring(startindex, endindex-startindex).Replace("<DatabaseDate>", ""), CultureInfo.InvariantCulture, DateTimeStyles.None, out databaseDate))
                    {
                        return databaseDate;
                    }
                }
            }
            catch
            {
                // ignored
            }
            return DateTime.MinValue;
            
        }

        /// <summary>
        /// Same text scan as GetDatabaseDateFast, on the first SupplierHyperlink element; a missing
        /// file or tag returns "".
        /// </summary>
        public static string GetSupplierUrlFast(string supplierdatasetpath)
        {
            try
            {
                using (StreamReader sr = new StreamReader(File.OpenRead(supplierdatasetpath)))
                {
                    String line = sr.ReadToEnd();
                    int startindex = line.IndexOf("<SupplierHyperlink>");
                    int endindex = line.IndexOf("</SupplierHyperlink>",startindex);
                    string hyperlink = line.Substring(startindex, endindex - startindex).Replace("<SupplierHyperlink>", "");
                    string[] hyperlinksplit = hyperlink.Split(new[] { '|' });
                    // A value without '|' is returned whole; otherwise the second part is returned
                    // and any further parts are ignored. Example: "A|B|C" gives "B", and "A|"
                    // gives "".
                    if (hyperlinksplit.Length == 1) return hyperlink;
                    return hyperlinksplit[1];
                }
            }
            catch
            {
                // ignored
            }
            return "";

        }

        /// <summary>
        /// Builds display values for each sub item row, keyed by the row's GUID: item name, index,
        /// quantity, material GUID and unit name, with any override for this parent applied.
        /// Dictionary.Add throws ArgumentException if two rows in subitemrows share a GUID. The
        /// method writes "" into null Index, Quantity and item Name columns, so the dataset rows
        /// change as a side effect.
        /// </summary>
        public static Dictionary<string, SubItemValues> GetSubItemsFinalValues(SupplierDataset supplierdataset, SolriTiaDataset solritiadataset, List<SupplierDataset.SubItemsRow> subitemrows, string parentguid)
        {
            Dictionary<string, SubItemValues> resultlist = new Dictionary<string, SubItemValues>();

            // Overrides are matched against this GUID, so the same inherited sub item can show
            // different values under different parent items or categories.
            string parentcategoryoritemguid = parentguid;

            foreach (SupplierDataset.SubItemsRow row in subitemrows)
            {
                if (row.IsIndexNull()) row.Index = "";
                if (row.IsQuantityNull()) row.Quantity = "";

                string indexstring = row.Index;
                string quantitystring = row.Quantity;
                string materialguidstring = "";
                // ItemGUID points to the item the sub item places; when that item is missing, the
                // name and material stay "" unless an override supplies a material.
                SupplierDataset.ItemsRow itemrow = supplierdataset.Items.FindByGUID(row.ItemGUID);
                if (itemrow != null)
                {
                    if (!itemrow.IsMaterialGUIDNull())
                    {
                        materialguidstring = itemrow.MaterialGUID;
                    }
                }

                IEnumerable<SupplierDataset.OverriddenSubItemsRow> overrideenum =
                    from overriderows in supplierdataset.OverriddenSubItems.Cast<SupplierDataset.OverriddenSubItemsRow>()
                    where overriderows.SubItemGUID == row.GUID && overriderows.ParentCategoryOrItemGUID == parentcategoryoritemguid
                    select overriderows;
                // Only the first matching override row is used. Each of its fields replaces the
                // base value only when it is non-null and non-empty. Example: base quantity "2"
                // with override quantity "" stays "2"; with override "5" it becomes "5".
                if (overrideenum.Count() > 0)
                {
                    SupplierDataset.OverriddenSubItemsRow overriderow = overrideenum.First();
                    if (!overriderow.IsOverriddenIndexNull() && overriderow.OverriddenIndex != "") { indexstring = overriderow.OverriddenIndex; }
                    if (!overriderow.IsOverriddenQuantityNull() && overriderow.OverriddenQuantity != "") { quantitystring = overriderow.OverriddenQuantity; }
                    if (!overriderow.IsOverriddenMaterialGUIDNull() && overriderow.OverriddenMaterialGUID != "") { materialguidstring = overriderow.OverriddenMaterialGUID; }
                }
                if (itemrow != null && itemrow.IsNameNull()) itemrow.Name = "";

                string unitName = "";
                // The unit name comes from the second dataset's Units table, looked up by the
                // item's UnitGUID; an unknown GUID leaves it "".
                if (itemrow != null && !itemrow.IsUnitGUIDNull() && itemrow.UnitGUID != "")
                {
                    SolriTiaDataset.UnitsRow unitrow = solritiadataset.Units.FindByGUID(itemrow.UnitGUID);
                    if (unitrow != null)
                    {
                        unitName = unitrow.Name;
                    }
                }

                SubItemValues values = new SubItemValues(itemrow != null ? itemrow.Name : "", indexstring, quantitystring, materialguidstring, unitName);
                resultlist.Add(row.GUID, values);
            }
            return resultlist;
        }


        /// <summary>
        /// itemGUID is passed by reference so SystemExtension.MapExternalGuid can replace it before
        /// the lookup; the other overload then does the work.
        /// </summary>
        public static List<SupplierDataset.AttachmentsRow> GetAllAttachments(SupplierDataset supplierdataset, string itemGUID, string mainSupplierGuid)
        {
            SystemExtension.MapExternalGuid(mainSupplierGuid, supplierdataset, ref itemGUID);

            return GetAllAttachments(supplierdataset, itemGUID);
        }

        /// <summary>
        /// Returns the item's own attachments followed by those of each ancestor category, nearest
        /// first. Unlike the sub item and image variants, no duplicate check is made, so every
        /// ancestor's attachments are appended. Only an Items GUID triggers inheritance.
        /// </summary>
        public static List<SupplierDataset.AttachmentsRow> GetAllAttachments(SupplierDataset supplierdataset, string itemGUID)
        {
            List<SupplierDataset.AttachmentsRow> resultlist = GetAttachments(supplierdataset, itemGUID);

            // check if can inherit attachments from parent category
            IEnumerable<SupplierDataset.ItemsRow> itemsenum = from itemsrow in supplierdataset.Items.Cast<SupplierDataset.ItemsRow>() where itemsrow.GUID == itemGUID select itemsrow;
            if (itemsenum.Count() > 0)
            {
                SupplierDataset.ItemsRow itemsrow = itemsenum.First();
                if (!itemsrow.IsParentCategoryGUIDNull())
                {
                    string categoryguid = itemsrow.ParentCategoryGUID;
                    IEnumerable<SupplierDataset.CategoriesRow> catenum = from catrow in supplierdataset.Categories.Cast<SupplierDataset.CategoriesRow>() where catrow.GUID == categoryguid select catrow;
                    if (catenum.Count() > 0)
                    {
                        SupplierDataset.CategoriesRow categoriesrow = catenum.First();
                        GetInheritedAttachments(supplierdataset, categoriesrow, resultlist);
                    }
                }
            }

            return resultlist;
        }

        /// <summary>
        /// Direct attachments only: rows whose ParentGUID equals itemGUID, in table order; an empty
        /// list when there are none.
        /// </summary>
        public static List<SupplierDataset.AttachmentsRow> GetAttachments(SupplierDataset supplierdataset, string itemGUID)
        {
            List<SupplierDataset.AttachmentsRow> resultlist = new List<SupplierDataset.AttachmentsRow>();
            IEnumerable<SupplierDataset.AttachmentsRow> enumerable = from row in supplierdataset.Attachments.Cast<SupplierDataset.AttachmentsRow>()
                                                                     where row.ParentGUID == itemGUID
                                                                     select row;
            if (enumerable.Count() > 0)
            {
                resultlist.AddRange(enumerable);
            }
            return resultlist;
        }

        /// <summary>
        /// Returns all the attachments that belong to inherited supplierdataset.Categories of the Category param.
        /// </summary>
        /// <param name="supplierdataset"></param>
        /// <param name="categoriesrow"></param>
        /// <param name="resultlist"></param>
        /// <returns></returns>
        public static void GetInheritedAttachments(SupplierDataset supplierdataset, SupplierDataset.CategoriesRow startcategoriesrow, List<SupplierDataset.AttachmentsRow> resultlist)
        {
            if (resultlist == null) resultlist = new List<SupplierDataset.AttachmentsRow>();
            IEnumerable<SupplierDataset.AttachmentsRow> enumerable = from row in supplierdataset.Attachments.Cast<SupplierDataset.AttachmentsRow>()
                                                                     where row.ParentGUID == startcategoriesrow.GUID
                                                                     select row;
            // Every attachment of this category is appended without comparing it against rows
            // already in the list.
            foreach (SupplierDataset.AttachmentsRow row in enumerable)
            {
                resultlist.Add(row);
            }
            // Parent links must form a chain without cycles, because each ancestor adds one
            // recursive call. The climb stops at a null or empty ParentCategoryGUID or at a GUID
            // absent from Categories.
            if (startcategoriesrow != null && (!(startcategoriesrow.IsParentCategoryGUIDNull() || string.IsNullOrEmpty(startcategoriesrow.ParentCategoryGUID))))
            {
                SupplierDataset.CategoriesRow row = supplierdataset.Categories.FindByGUID(startcategoriesrow.ParentCategoryGUID);
                if (row != null)
                {
                    GetInheritedAttachments(supplierdataset, row, resultlist);
                }
            }
        }

        /// <summary>
        /// Returns all the ProductImages that belong to inherited categories of the Category param.
        /// </summary>
        /// <param name="supplierdataset"></param>
        /// <param name="categoriesrow"></param>
        /// <param name="resultlist"></param>
        /// <returns></returns>
        public static void GetInheritedProductImages(SupplierDataset supplierdataset, SupplierDataset.CategoriesRow startcategoriesrow, List<SupplierDataset.ProductImagesRow> resultlist)
        {
            if (resultlist == null) resultlist = new List<SupplierDataset.ProductImagesRow>();
            IEnumerable<SupplierDataset.ProductImagesRow> enumerable = from row in supplierdataset.ProductImages.Cast<SupplierDataset.ProductImagesRow>()
                                                                     where row.ParentGUID == startcategoriesrow.GUID
                                                                     select row;
            // The list keeps at most one image per language: an image is skipped when any row
            // already listed has the same Language. So the item's own image, or a nearer
            // category's, hides a farther one. Example: the list holds "en" and this category has
            // "en" and "fi", so only "fi" is added. For two images of one language in the same
            // category, only the first is kept.
            foreach (SupplierDataset.ProductImagesRow row in enumerable)
            {
                // Null languages are written as "" on both the candidate and the listed rows so
                // the string comparison works; this changes the dataset rows.
                if (row.IsLanguageNull()) row.Language = "";
                bool alreadyadded = false;
                foreach(SupplierDataset.ProductImagesRow addedrows in resultlist)
                {
                    if (addedrows.IsLanguageNull()) addedrows.Language = "";
                    if (row.Language == addedrows.Language)
                    {
                        alreadyadded = true;
                        break;
                    }
                }
                if (!alreadyadded) resultlist.Add(row);
            }
            if (startcategoriesrow != null && (!(startcategoriesrow.IsParentCategoryGUIDNull() || string.IsNullOrEmpty(startcategoriesrow.ParentCategoryGUID))))
            {
                SupplierDataset.CategoriesRow row = supplierdataset.Categories.FindByGUID(startcategoriesrow.ParentCategoryGUID);
                if (row != null)
                {
                    GetInheritedProductImages(supplierdataset, row, resultlist);
                }
            }
        }

        /// <summary>
        /// For each property value the item has or inherits, FinalValue starts as the base Value.
        /// It is replaced by the first override row whose ParentGUID is the item itself and whose
        /// property GUID and Languages string match exactly. Overrides stored on ancestor
        /// categories are not consulted here. An override with an empty Value still replaces the
        /// base value, unlike the sub item overrides.
        /// </summary>
        public static List<PropertyValueWithFinalValue> GetAllItemPropertiesWithOverriddenValues(SupplierDataset supplierdataset, string itemGUID, string language)
        {
            List<PropertyValueWithFinalValue> outlist = new List<PropertyValueWithFinalValue>();

            foreach (SupplierDataset.PropertyValuesRow valuerow in GetAllItemProperties(supplierdataset, itemGUID, language))
            {
                PropertyValueWithFinalValue valuewithfinalvalue = new PropertyValueWithFinalValue();
                valuewithfinalvalue.PropertyValueRow = valuerow;
                if (!valuerow.IsValueNull()) valuewithfinalvalue.FinalValue = valuerow.Value;

                List<SupplierDataset.OverriddenPropertyValuesRow> overriderows = new List<SupplierDataset.OverriddenPropertyValuesRow>();
                foreach (SupplierDataset.OverriddenPropertyValuesRow row in supplierdataset.OverriddenPropertyValues)
                {
                    if (row.ParentGUID == itemGUID && row.PropertyGUID == valuerow.PropertyGUID && row.Languages == valuerow.Languages)
                    {
                        overriderows.Add(row);
                    }
                }
                if (overriderows.Count() > 0)
                {
                    SupplierDataset.OverriddenPropertyValuesRow row = overriderows.First();
                    valuewithfinalvalue.FinalValue = row.Value;
                }
                outlist.Add(valuewithfinalvalue);
            }

            return outlist;
        }

        /// <summary>
        /// Starts with the item's own rows filtered by language, then appends rows from the
        /// category chain through GetInheritedPropertyValues. Rows taken from categories are not
        /// filtered by language, so GetPropertyValuesWithInfo repeats the language test. When
        /// itemGUID is a category, inheritance starts at that category itself; its own rows are
        /// already in the list and the duplicate check drops them.
        /// </summary>
        public static List<SupplierDataset.PropertyValuesRow> GetAllItemProperties(SupplierDataset supplierdataset, string itemGUID, string language)
        {
            List<SupplierDataset.PropertyValuesRow> resultlist = GetItemProperties(supplierdataset, itemGUID, language);
            HashSet<String> notInheritedProperties = new HashSet<String>();

            // A property marked NotInheriting by an override on the item itself is never taken
            // from any ancestor, though the item's own value for it stays in the list.
            foreach (SupplierDataset.OverriddenPropertyValuesRow row in supplierdataset.OverriddenPropertyValues.Cast<SupplierDataset.OverriddenPropertyValuesRow>().Where(row => row.ParentGUID == itemGUID && !row.IsNotInheritingNull() && row.NotInheriting))
            {
                notInheritedProperties.Add(row.PropertyGUID);
            }

            // check if can inherit subitems from parent category
            SupplierDataset.ItemsRow itemsrow = supplierdataset.Items.FindByGUID(itemGUID);
            if (itemsrow != null)
            {
                if (!itemsrow.IsParentCategoryGUIDNull())
                {
                    string categoryguid = itemsrow.ParentCategoryGUID;

                    SupplierDataset.CategoriesRow categoriesrow = supplierdataset.Categories.FindByGUID(categoryguid);

                    // A direct parent with DisablePropertyInheriting set contributes nothing, not
                    // even its own values; a null flag counts as inheriting.
                    if (categoriesrow != null && (categoriesrow.IsDisablePropertyInheritingNull() || !categoriesrow.DisablePropertyInheriting))
                    {
                        GetInheritedPropertyValues(supplierdataset, categoriesrow, notInheritedProperties, resultlist);
                    }
                }
            }
            else
            {
                // Check if Item is category
                SupplierDataset.CategoriesRow categoryRow = supplierdataset.Categories.FindByGUID(itemGUID);
                // Reached when itemGUID is not an item; a category GUID inherits starting from the
                // category's own row.
                if (categoryRow != null)
                {
                    if (categoryRow.IsDisablePropertyInheritingNull() || !categoryRow.DisablePropertyInheriting)
                    {
                        GetInheritedPropertyValues(supplierdataset, categoryRow, notInheritedProperties, resultlist);
                    }
                }
            }

            return resultlist;
        }

        /// <summary>
        /// Direct product images only, in table order, with no language filter and no duplicate
        /// check.
        /// </summary>
        public static List<SupplierDataset.ProductImagesRow> GetProductImages(SupplierDataset supplierdataset, string itemGUID)
        {
            List<SupplierDataset.ProductImagesRow> resultlist = new List<SupplierDataset.ProductImagesRow>();
            IEnumerable<SupplierDataset.ProductImagesRow> enumerable = from row in supplierdataset.ProductImages.Cast<SupplierDataset.ProductImagesRow>()
                                                                     where row.ParentGUID == itemGUID
                                                                     select row;
            if (enumerable.Count() > 0)
            {
                resultlist.AddRange(enumerable);
            }
            return resultlist;
        }

        /// <summary>
        /// Own images come first, then ancestors' images through GetInheritedProductImages, which
        /// keeps one image per language. For an item the climb starts at its parent category; for a
        /// category GUID it starts at the category itself, whose own images are then already
        /// present.
        /// </summary>
        public static List<SupplierDataset.ProductImagesRow> GetAllProductImages(SupplierDataset supplierdataset, string itemGUID)
        {
            List<SupplierDataset.ProductImagesRow> resultlist = GetProductImages(supplierdataset, itemGUID);

            // check if can inherit product images from parent category
            IEnumerable<SupplierDataset.ItemsRow> itemsenum = from itemsrow in supplierdataset.Items.Cast<SupplierDataset.ItemsRow>() where itemsrow.GUID == itemGUID select itemsrow;
            if (itemsenum.Count() > 0)
            {
                SupplierDataset.ItemsRow itemsrow = itemsenum.First();
                if (!itemsrow.IsParentCategoryGUIDNull())
                {
                    string categoryguid = itemsrow.ParentCategoryGUID;
                    IEnumerable<SupplierDataset.CategoriesRow> catenum = from catrow in supplierdataset.Categories.Cast<SupplierDataset.CategoriesRow>() where catrow.GUID == categoryguid select catrow;
                    if (catenum.Count() > 0)
                    {
                        SupplierDataset.CategoriesRow categoriesrow = catenum.First();
                        GetInheritedProductImages(supplierdataset, categoriesrow, resultlist);
                    }
                }

            }
            // else check if can inherit product images from it's parent category

            else
            {
                IEnumerable<SupplierDataset.CategoriesRow> categoriesEnum = from categoriesrow in supplierdataset.Categories.Cast<SupplierDataset.CategoriesRow>() where categoriesrow.GUID == itemGUID select categoriesrow;
                if (categoriesEnum.Count() > 0)
                {
                    SupplierDataset.CategoriesRow categoriesrow = categoriesEnum.First();
                    GetInheritedProductImages(supplierdataset, categoriesrow, resultlist);
                }
            }

            return resultlist;
        }

        /// <summary>
        /// A row with null or empty Languages applies to every language; otherwise the language
        /// must be a substring of Languages. Example: "en" matches "en;fi" and any other value
        /// containing those two letters. An empty language matches every row, because every string
        /// contains "".
        /// </summary>
        public static List<SupplierDataset.PropertyValuesRow> GetItemProperties(SupplierDataset supplierdataset, string itemGUID, string language)
        {
            List<SupplierDataset.PropertyValuesRow> resultlist = new List<SupplierDataset.PropertyValuesRow>();
            IEnumerable<SupplierDataset.PropertyValuesRow> enumerable = from row in supplierdataset.PropertyValues.Cast<SupplierDataset.PropertyValuesRow>()
                                                                        where row.ParentGUID == itemGUID && (row.IsLanguagesNull() || row.Languages == "" || row.Languages.Contains(language))
                                                                        select row;
            if (enumerable.Count() > 0)
            {
                resultlist.AddRange(enumerable);
            }
            return resultlist;
        }

        /// <summary>
        /// Returns all the subitems that belong to inherited supplierdataset.Categories of the Category param.
        /// </summary>
        /// <param name="supplierdataset"></param>
        /// <param name="categoriesrow"></param>
        /// <param name="resultlist"></param>
        /// <returns></returns>
        public static void GetInheritedSubItems(SupplierDataset supplierdataset, SupplierDataset.CategoriesRow startcategoriesrow, List<SupplierDataset.SubItemsRow> resultlist)
        {
            if (resultlist == null) resultlist = new List<SupplierDataset.SubItemsRow>();
            if (startcategoriesrow == null) return;
            IEnumerable<SupplierDataset.SubItemsRow> enumerable = from row in supplierdataset.SubItems.Cast<SupplierDataset.SubItemsRow>()
                                                                  where row.ParentGUID == startcategoriesrow.GUID
                                                                  select row;
            // An inherited sub item is added only when no row with the same GUID is already
            // listed, so a row collected from the item or a nearer category is not repeated.
            foreach (SupplierDataset.SubItemsRow row in enumerable)
            {
                bool alreadyadded = false;
                foreach(SupplierDataset.SubItemsRow addedrow in resultlist)
                {
                    if (row.GUID == addedrow.GUID)
                    {
                        alreadyadded = true;
                        break;
                    }
                }
                if (!alreadyadded) resultlist.Add(row);
            }
            // Climbs to the parent category; stops at a null or empty parent GUID or at a GUID not
            // found in Categories.
            if (!(startcategoriesrow.IsParentCategoryGUIDNull() || string.IsNullOrEmpty(startcategoriesrow.ParentCategoryGUID)))
            {
                SupplierDataset.CategoriesRow row = supplierdataset.Categories.FindByGUID(startcategoriesrow.ParentCategoryGUID);
                if (row != null)
                {
                    GetInheritedSubItems(supplierdataset, row, resultlist);
                }
            }
        }

        /// <summary>
        /// Appends a category's inheritable property values to resultlist, then recurses into its
        /// parent category. notInheritedProperties is shared across the whole climb and only grows,
        /// so a block recorded at one level also hides that property at every farther level.
        /// </summary>
        public static void GetInheritedPropertyValues(SupplierDataset supplierdataset, SupplierDataset.CategoriesRow startcategoriesrow, HashSet<String> notInheritedProperties, List<SupplierDataset.PropertyValuesRow> resultlist)
        {
            if (resultlist == null) resultlist = new List<SupplierDataset.PropertyValuesRow>();
            if (startcategoriesrow == null) return;
            //Find all the OverriddenProperties rows for the category row, to treat them separately

            if (notInheritedProperties != null)
            {
                // NotInheriting overrides on this category are recorded before its own values are
                // read, so such an override hides both this category's value for the property and
                // every ancestor's.
                foreach (SupplierDataset.OverriddenPropertyValuesRow row in supplierdataset.OverriddenPropertyValues.Cast<SupplierDataset.OverriddenPropertyValuesRow>().Where(row => row.ParentGUID == startcategoriesrow.GUID && !row.IsNotInheritingNull() && row.NotInheriting))
                {
                    notInheritedProperties.Add(row.PropertyGUID);
                }
            }

            foreach (SupplierDataset.PropertyValuesRow row in supplierdataset.PropertyValues.Cast<SupplierDataset.PropertyValuesRow>().Where(row => row.ParentGUID == startcategoriesrow.GUID))
            {
                // A value row flagged NotInheritable is never passed down to items or
                // subcategories.
                if (!row.IsNotInheritableNull() && row.NotInheritable) continue;

                if (notInheritedProperties != null && notInheritedProperties.Contains(row.PropertyGUID)) continue;
                
                if (row.IsLanguagesNull()) row.Languages = "";
                bool alreadyadded = false;
                foreach (SupplierDataset.PropertyValuesRow addedrow in resultlist)
                {
                    if (addedrow.IsLanguagesNull()) addedrow.Languages = "";
                    // A value is skipped when the list already holds one for the same property and
                    // language string, so the item's own row or a nearer category's row wins.
                    // Example: the item has Width for "" and the parent has Width for "" and "fi",
                    // so only the parent's "fi" row is added. Null languages are written as ""
                    // first, which changes the dataset rows.
                    if (row.PropertyGUID == addedrow.PropertyGUID && row.Languages == addedrow.Languages)
                    {
                        alreadyadded = true;
                        break;
                    }
                }
                if (!alreadyadded) resultlist.Add(row);
            }

            // DisablePropertyInheriting on this category stops the climb here, after this
            // category's own values have already been taken.
            if (startcategoriesrow.IsDisablePropertyInheritingNull() || !startcategoriesrow.DisablePropertyInheriting)
            {
                if (!(startcategoriesrow.IsParentCategoryGUIDNull() || string.IsNullOrEmpty(startcategoriesrow.ParentCategoryGUID)))
                {
                    SupplierDataset.CategoriesRow row = supplierdataset.Categories.FindByGUID(startcategoriesrow.ParentCategoryGUID);
                    if (row != null)
                    {
                        GetInheritedPropertyValues(supplierdataset, row, notInheritedProperties, resultlist);
                    }
                }
            }
        }

        //GetPaths
        public static string GetApplicationDataFolderPath(string manufacturer, string product)
        {
            // A non-empty app_path value in the machine registry key is returned as is for any
            // manufacturer and product, and that folder is not created.
            var appPath = RegistryHelpers.ReadRegistryValue(@"hkey_local_machine\SOFTWARE\SolriTia\SolriTia", "app_path", "") as string;

            if (!String.IsNullOrEmpty(appPath))
                return appPath;

            // Otherwise the folder is the roaming application data folder plus manufacturer and
            // product, created on first use.
            string appdatafolderpath = FileHelpers.PathCombine(FileHelpers.PathCombine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), manufacturer), product);

            if (!Directory.Exists(appdatafolderpath))
                Directory.CreateDirectory(appdatafolderpath);

            return appdatafolderpath;
        }

        /// <summary>
        /// The sources are tried in order: the registry data_path value, then CentralizedDataPath
        /// from the client settings file beside the executable when UseCentralizedDataPath is true,
        /// then &lt;parent of Common Documents&gt;\manufacturer\product, created if missing. Both
        /// configured paths ignore manufacturer and product, so GetPublicDMDFolderPath and
        /// GetArchiCADSolriTiaFolderPath return the main data folder whenever either is set. Each
        /// call rereads the registry and, when it is empty, the settings file.
        /// </summary>
        public static string GetPublicDataFolderPath(string manufacturer, string product)
        {
            var dataPath = RegistryHelpers.ReadRegistryValue(@"hkey_local_machine\SOFTWARE\SolriTia\SolriTia", "data_path", "") as string;

            if (String.IsNullOrEmpty(dataPath))
            {
                string settingsPath = GetClientSettingsDatasetPath();
                ClientSettings clientSettings = new ClientSettings();

                if (File.Exists(settingsPath))
                {
                    clientSettings.SafeReadXml(settingsPath, ReadXmlExtension.Mode.CATCH_SILENT);

                    // Only the first Singles row is read; a missing settings file or an empty
                    // Singles table leaves dataPath empty, and the Common Documents rule applies.
                    if (clientSettings.Singles.Count > 0)
                    {
                        ClientSettings.SinglesRow singlesRow = clientSettings.Singles.First();
                        if (!singlesRow.IsUseCentralizedDataPathNull() && singlesRow.UseCentralizedDataPath &&
                            !singlesRow.IsCentralizedDataPathNull())
                        {
                            dataPath = singlesRow.CentralizedDataPath;
                        }
                    }
                }
            }

            if (!String.IsNullOrEmpty(dataPath))
                return dataPath;
            
            // The parent of Common Documents is used, not the folder itself. Example: if Common
            // Documents is X\Documents, the result is X\manufacturer\product.
            DirectoryInfo commondoccumentsdir = new DirectoryInfo(GetCommonDocumentsFolder());
            string folderpath = FileHelpers.PathCombine(FileHelpers.PathCombine(commondoccumentsdir.Parent.FullName, manufacturer), product);

            if (!Directory.Exists(folderpath))
                Directory.CreateDirectory(folderpath);

            return folderpath;
        }
        /// <summary>
        /// Returns a folder with a fixed name under the user profile when it exists, else ""; the
        /// classification edit and image paths below are built under it.
        /// </summary>
        public static string GetSolriTiaDropboxFolderPath()
        {
            string defaultNnFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Dropbox (SolriTia)");
            if (Directory.Exists(defaultNnFolder))
            {
                return defaultNnFolder;
            }

            return "";
        }

        /// <summary>
        /// Same as GetPublicDataFolderPath without the client settings step, so with a centralized
        /// path configured this still gives the machine-local folder; the uselocal overloads rely
        /// on that difference.
        /// </summary>
        public static string GetLocalPublicDataFolderPath(string manufacturer, string product)
        {
            //first look for registry entry about where data is stored (setup program makes that)
            var dataPath = RegistryHelpers.ReadRegistryValue(@"hkey_local_machine\SOFTWARE\SolriTia\SolriTia", "data_path", "") as string;

            if (!String.IsNullOrEmpty(dataPath))
                return dataPath;

            DirectoryInfo commondoccumentsdir = new DirectoryInfo(GetCommonDocumentsFolder());
            string folderpath = FileHelpers.PathCombine(FileHelpers.PathCombine(commondoccumentsdir.Parent.FullName, manufacturer), product);

            if (!Directory.Exists(folderpath))
                Directory.CreateDirectory(folderpath);

            return folderpath;
        }

        /// <summary>
        /// Returns the same path as GetSolriTiaClassificationDataPath.
        /// </summary>
        public static string GetClassificationDatasetPath()
        {
            return FileHelpers.PathCombine(GetPublicDataFolderPath("SolriTia", "SolriTia"), "ClassificationData.xml");
        }

        /// <summary>
        /// "" means that either the profile folder or the edit dataset is absent; callers cannot
        /// tell which.
        /// </summary>
        public static string GetClassificationDatasetEditPath()
        {
            string nnFolderPath = GetSolriTiaDropboxFolderPath();
            if (nnFolderPath == "")
            {
                return "";
            }

            string datasetPath = FileHelpers.PathCombine(nnFolderPath, @"SolriTia Team Folder\Yritys NN\Ohjelmointi\Classifications\ClassificationDataEdit.xml");

            if (!File.Exists(datasetPath))
            {
                return "";
            }
            else
            {
                return datasetPath;
            }
        }
        public static string GetSolriTiaDatasetPath()
        {
            return FileHelpers.PathCombine(GetPublicDataFolderPath("SolriTia", "SolriTia"), "SolriTiaData.xml");
        }

        public static string GetSolriTiaClassificationDataPath()
        {
            return FileHelpers.PathCombine(GetPublicDataFolderPath("SolriTia", "SolriTia"), "ClassificationData.xml");
        }

        public static string GetClassificationImagesPath()
        {
            // When GetSolriTiaDropboxFolderPath returns "", Path.Combine keeps only the relative
            // part, and Directory.Exists tests it against the current directory.
            string classificationImagesPath = Path.Combine(GetSolriTiaDropboxFolderPath(), @"SolriTia Team Folder\Yritys NN\Ohjelmointi\Classifications\ClassificationImages");
            if (!Directory.Exists(classificationImagesPath))
            {
                return "";
            }
            else return classificationImagesPath;
        }

        public static string GetUserConfigurationsPath()
        {
            return FileHelpers.PathCombine(GetPublicDataFolderPath("SolriTia", "SolriTia"), @"Configurations");
        }

        public static string GetSupplierConfigurationsPath(string supplierGUID)
        {
            return FileHelpers.PathCombine(GetSupplierFilesPath(supplierGUID), @"Configurations");
        }

        public static string GetSolriTiaShapesFolderPath()
        {
            return FileHelpers.PathCombine(GetPublicDataFolderPath("SolriTia", "SolriTia"), "Shapes");
        }

        public static string GetSolriTiaTempFolder()
        {
            // Created under the user's temp folder on first call; GetSketchupTempFolder nests one
            // level deeper.
            string temp = FileHelpers.PathCombine(Path.GetTempPath(), "SolriTia");
            if (!Directory.Exists(temp))
                Directory.CreateDirectory(temp);
            return temp;
        }

        public static string GetSketchupTempFolder()
        {
            string temp = FileHelpers.PathCombine(GetSolriTiaTempFolder(), "SketchUp");
            if (!Directory.Exists(temp))
                Directory.CreateDirectory(temp);
            return temp;
        }

        public static string GetSketchupAppDataFolder()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"SketchUp");
        }

        public static string GetAddressesFilePath()
        {
            return FileHelpers.PathCombine(GetPublicDataFolderPath("SolriTia", "SolriTia"), "Addresses.xml");
        }

        public static string GetUserSettingsDatasetPath()
        {
            return FileHelpers.PathCombine(GetApplicationDataFolderPath("SolriTia", "SolriTia"), "Settings.xml");
        }

        /// <summary>
        /// Depends only on the executing assembly's folder, never on the data folders, so
        /// GetPublicDataFolderPath can read it without recursion.
        /// </summary>
        public static string GetClientSettingsDatasetPath()
        {
            return FileHelpers.PathCombine(GetExecutingAssemblyFolder(), "ClientSettings.xml");
        }

        public static string GetLibrarySettingsDatasetPath()
        {
            return FileHelpers.PathCombine(GetApplicationDataFolderPath("SolriTia", "SolriTia"), "LibrarySettings.xml");
        }

        public static string GetSupplierFolderPath(string supplierGUID)
        {
            // Suppliers\<guid>, plus workingfolder when UseWorkingFolder is set; the folder is not
            // created here.
            string folderpath = FileHelpers.PathCombine(GetPublicDataFolderPath("SolriTia", "SolriTia"), @"Suppliers\" + supplierGUID);
            if (UseWorkingFolder)
            {
                folderpath = FileHelpers.PathCombine(folderpath, @"workingfolder");
            }
            return folderpath;
        }

        public static string GetUsersFolderPath()
        {
            // Unlike the supplier paths, this folder is created if missing.
            string folderpath = FileHelpers.PathCombine(GetPublicDataFolderPath("SolriTia", "SolriTia"), "Users");
            if (!Directory.Exists(folderpath))
                Directory.CreateDirectory(folderpath);

            return folderpath;
        }

        //for suppliers
        public static string GetSupplierDatasetPath(string supplierGUID)
        {
            // The default location is the supplier folder under the public data folder. When no
            // file is there, the custom installed suppliers list is searched by SupplierGUID, and
            // a match returns the dataset inside that library's template folder. SingleOrDefault
            // throws InvalidOperationException when two rows share the SupplierGUID. With no file
            // and no match, the default path is returned even though it does not exist.
            string folderpath = FileHelpers.PathCombine(GetPublicDataFolderPath("SolriTia", "SolriTia"), @"Suppliers\" + supplierGUID);
            if (UseWorkingFolder)
            {
                folderpath = FileHelpers.PathCombine(folderpath, @"workingfolder");
            }
            string resultstring = FileHelpers.PathCombine(folderpath, "SupplierData.xml");


            if (!File.Exists(resultstring))
            {
                InstalledSuppliersDataset installedsuppliersdataset = new InstalledSuppliersDataset();
                string installedpath = GetCustomInstalledSuppliersDatasetPath(false);
                if (File.Exists(installedpath))
                {
                    installedsuppliersdataset.SafeReadXml(installedpath, ReadXmlExtension.Mode.CREATE_CATCH_SILENT);
                    InstalledSuppliersDataset.InstalledSuppliersRow row = installedsuppliersdataset.InstalledSuppliers.SingleOrDefault(r => r.SupplierGUID == supplierGUID);
                    if (row != null)
                    {
                        return Path.Combine(row.CustomLibraryPath, "SolriTia.MyLib.Files", "SupplierData.xml");
                    }
                }
            }

            return resultstring;
        }

        public static string GetPublicSolritiaDataFolderPath()
        {
            return GetPublicDataFolderPath("SolriTia", "SolriTia");
        }

        /// <summary>
        /// Splits a value such as "12.5mm" into its unit's multiplier to metres (1 when the unit is not
        /// a length), the number and the unit: (0.001, 12.5, "mm"). A value without a number gives 0.
        /// </summary>
        public static Tuple<double, double, string> getUnitMultiplyer(string value)
        {
            // Both comma and dot count as the decimal separator. Example: " 1,5 cm " is trimmed
            // and the number group "1,5" is parsed as 1.5 with unit "cm", giving (0.01, 1.5,
            // "cm"). "m" and any unknown unit get multiplier 1, and a null value throws at Trim.
            var match = System.Text.RegularExpressions.Regex.Match(value.Trim(), @"^([-+]?[0-9]*[.,]?[0-9]+)\s*(.*)$");
            double number = match.Success ? double.Parse(match.Groups[1].Value.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture) : 0;
            string unit = match.Success ? match.Groups[2].Value.Trim() : value.Trim();
            double multiplier = unit == "mm" ? 0.001 : unit == "cm" ? 0.01 : unit == "dm" ? 0.1 : unit == "km" ? 1000 : 1;
            return new Tuple<double, double, string>(multiplier, number, unit);
        }

        public static string GetPublicDMDFolderPath()
        {
            // Differs from the main data folder only when neither the registry nor the client
            // settings set a data path.
            return GetPublicDataFolderPath("SolriTia", "DMD");
        }

        public static string GetArchiCADSolriTiaFolderPath()
        {
            return GetPublicDataFolderPath("SolriTia", "Archicad");
        }

        public static string GetInstalledSuppliersDatasetPath()
        {
            return FileHelpers.PathCombine(GetPublicDataFolderPath("SolriTia", "SolriTia"), "InstalledSuppliersData.xml");
        }

        /// <summary>
        /// uselocal picks the machine-local folder, which ignores a centralized data path; false
        /// may resolve to the centralized folder.
        /// </summary>
        public static string GetCustomInstalledSuppliersDatasetPath(bool uselocal = false)
        {
            return FileHelpers.PathCombine(uselocal ? GetLocalPublicDataFolderPath("SolriTia", "SolriTia") : GetPublicDataFolderPath("SolriTia", "SolriTia"), "CustomInstalledSuppliersData.xml");
        }

        public static string GetCustomSupplierDatasetPath(string supplierGUID)
        {
            // The machine-local custom list is read first. Each row is tested by GUID and then by
            // SupplierGUID before the next row, and the first hit returns that library's dataset
            // path.
            String customInstalledPath = GetCustomInstalledSuppliersDatasetPath(true);
            bool customSettingsFound = false;
            if (File.Exists(customInstalledPath))
            {
                InstalledSuppliersDataset customInstalledSuppliersDataset = new InstalledSuppliersDataset();

                customInstalledSuppliersDataset.SafeReadXml(customInstalledPath, ReadXmlExtension.Mode.CREATE_CATCH_SILENT);

                foreach (InstalledSuppliersDataset.InstalledSuppliersRow row in customInstalledSuppliersDataset.InstalledSuppliers)
                {
                    if (row.GUID.Equals(supplierGUID))
                    {
                        customSettingsFound = true;
                        return Path.Combine(row.CustomLibraryPath, "SolriTia.MyLib.Files", "SupplierData.xml");
                    }

                    if (row.SupplierGUID.Equals(supplierGUID))
                    {
                        customSettingsFound = true;
                        return Path.Combine(row.CustomLibraryPath, "SolriTia.MyLib.Files", "SupplierData.xml");
                    }
                }

                // The centralized list is consulted only when the local custom list file exists
                // but has no match; if the local file is absent, the method falls straight through
                // to GetSupplierDatasetPath.
                if (!customSettingsFound)
                {
                    string centrallizedCustomSupplierDatasetPath = GetCentrallizedCustomSupplierDatasetPath(supplierGUID);
                    if (!centrallizedCustomSupplierDatasetPath.Equals(""))
                        return centrallizedCustomSupplierDatasetPath;
                }
            }

            return GetSupplierDatasetPath(supplierGUID);
        }      


        public static string GetCentrallizedCustomSupplierDatasetPath(string supplierGUID)
        {
            ClientSettings clientSettings = new ClientSettings();

            string settingsPath = GetClientSettingsDatasetPath();
            if (File.Exists(settingsPath))
            {
                clientSettings.SafeReadXml(settingsPath, ReadXmlExtension.Mode.CATCH_SILENT);

                // The settings file, when present, must hold a Singles row, because Singles[0] is
                // indexed without a count check. Without the centralized flag the method returns
                // "".
                if(!clientSettings.Singles[0].IsUseCentralizedDataPathNull() && clientSettings.Singles[0].UseCentralizedDataPath)
                {
                    string centralizedDataPath = clientSettings.Singles[0].CentralizedDataPath;
                    string customInstalledPath = FileHelpers.PathCombine(centralizedDataPath, "CustomInstalledSuppliersData.xml");
                    InstalledSuppliersDataset customInstalledSuppliersDataset=new InstalledSuppliersDataset();
                    
                    if (File.Exists(customInstalledPath))
                    {
                        customInstalledSuppliersDataset.SafeReadXml(customInstalledPath, ReadXmlExtension.Mode.CATCH_SILENT);

                        // A row matching by GUID anywhere in the list wins over one matching by
                        // SupplierGUID, even if the latter comes first.
                        var customInstalledSupplier =
                            customInstalledSuppliersDataset.InstalledSuppliers.FirstOrDefault(row => row.GUID.Equals(supplierGUID))
                            ?? customInstalledSuppliersDataset.InstalledSuppliers.FirstOrDefault(row => row.SupplierGUID.Equals(supplierGUID));

                        if (customInstalledSupplier != null)
                        {
                            var path = customInstalledSupplier.CustomLibraryPath;
                            return Path.Combine(path, MyLibFTemplateFolderName, "SupplierData.xml");
                        }
                    }
                }
            }

            return "";
        }

        public static string GetCustomSolriTiaDatasetPath(bool uselocal = false)
        {
            return FileHelpers.PathCombine(uselocal ? GetLocalPublicDataFolderPath("SolriTia", "SolriTia") : GetPublicDataFolderPath("SolriTia", "SolriTia"), "CustomSolriTiaData.xml");
        }

        public static string GetCurrentSuppliersDatasetPath()
        {
            return FileHelpers.PathCombine(GetPublicDataFolderPath("SolriTia", "SolriTia"), "CurrentSuppliersData.xml");
        }

        public static string GetSupplierFilesPath(string supplierGUID)
        {
            // Builds Suppliers\<guid>[\workingfolder]\Files. When that folder is missing and the
            // supplier appears in a custom installed list, the shared template files folder is
            // returned instead. So every custom library supplier without its own Files folder
            // resolves to that same folder. Otherwise the nonexistent path is returned.
            string folderpath = FileHelpers.PathCombine(GetPublicDataFolderPath("SolriTia", "SolriTia"), @"Suppliers\" + supplierGUID);
            if (UseWorkingFolder)
            {
                folderpath = FileHelpers.PathCombine(folderpath, @"workingfolder");
            }

            folderpath = FileHelpers.PathCombine(folderpath, "Files");

            if (!Directory.Exists(folderpath))
            {
                string path = MyLibraryTemplateFiles(supplierGUID);
                if (path != "") { return path; }
            }
            return folderpath;
        }
        /// <summary>
        /// Builds the same Files folder as GetSupplierFilesPath but never substitutes the template
        /// folder.
        /// </summary>
        public static string GetSupplierPageDefFile(string supplierGUID, Boolean createIfMissing = false)
        {
            string folderpath = FileHelpers.PathCombine(GetPublicDataFolderPath("SolriTia", "SolriTia"), @"Suppliers\" + supplierGUID);
            if (UseWorkingFolder)
            {
                folderpath = FileHelpers.PathCombine(folderpath, @"workingfolder");
            }
            folderpath = FileHelpers.PathCombine(folderpath, "Files");

            return FileHelpers.PathCombine(folderpath, "pagedef.json");
        }

        public static string GetSolriTiaTemplateEngineHTMLFilePath()
        {
            // The four template engine paths and GetSolriTiaWebUIFolderPath all point into a webUI
            // folder under the public data folder; nothing checks that the files exist.
            return Path.Combine(
                GetPublicDataFolderPath("SolriTia", "SolriTia"),
                @"webUI",
                "template_engine.html"
            );
        }

        public static string GetSolriTiaTemplateEnginePartialHTMLFilePath()
        {
            return Path.Combine(
                GetPublicDataFolderPath("SolriTia", "SolriTia"),
                @"webUI",
                "template_engine_partial.html"
            );
        }

        public static string GetSolriTiaTemplateEngineCSSFilePath()
        {
            return Path.Combine(
                GetPublicDataFolderPath("SolriTia", "SolriTia"),
                @"webUI",
                "__newUI__.css"
            );
        }
        public static string GetSolriTiaTemplateEngineUIHTMLFilePath()
        {
            return Path.Combine(
                GetPublicDataFolderPath("SolriTia", "SolriTia"),
                @"webUI",
                "__newUI__.html"
            );
        }
        
        public static string GetSolriTiaWebUIFolderPath()
        {
            return FileHelpers.PathCombine(GetPublicDataFolderPath("SolriTia", "SolriTia"), "webUI");
        }

        public static string GetSupplierLogoPath(SupplierDataset supplierdataset)
        {
            // Uses the first Supplier row's logo file GUID, resolved by GetFullFilePathOnDisk, so
            // the dataset must contain a Supplier row; the result is "" when the GUID is not in
            // Files.
            return GetFullFilePathOnDisk(supplierdataset, supplierdataset.Supplier[0].LogoImageFileGUID);
        }

        public static string GetSupplierSmallLogoPath(SupplierDataset supplierdataset)
        {
            return GetFullFilePathOnDisk(supplierdataset, supplierdataset.Supplier[0].SmallLogoImageFileGUID);
        }

        public static string GetSupplierSmallLogoPath(string supplierGUID)
        {
            // A fixed file name in the supplier's files folder, which may be the shared template
            // folder; the file's existence is not checked.
            return Path.Combine(GetSupplierFilesPath(supplierGUID), @"logo32.png");
        }

        public static System.Drawing.Image GetSupplierSmallLogoImage(string supplierGUID)
        {
            // Falls back to an image beside the executing assembly. If that is missing too, a
            // message box is shown and Image.FromFile then throws FileNotFoundException.
            string path = GetSupplierSmallLogoPath(supplierGUID);
            if (!File.Exists(path))
            {
                path = FileHelpers.PathCombine(AssemblyDirectory, @"logo_32.png");
                if (!File.Exists(path))
                {
                    System.Windows.Forms.MessageBox.Show("Image " + path + " not found!");
                }
            }
            using (var img = System.Drawing.Image.FromFile(path))
            {
                // The image is copied into a new Bitmap and the loaded one is disposed, so the
                // file on disk is not held open after return.
                return new System.Drawing.Bitmap(img);
            }
        }

        public static string GetSupplierIcoFilePath(SupplierDataset supplierdataset)
        {
            return GetFullFilePathOnDisk(supplierdataset, supplierdataset.Supplier[0].IcoFileGUID);
        }

        /// <summary>
        /// Get full path for any materials folder item
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetMaterialsPath(MaterialsPaths type, bool productionFolder = true)
        {
            // productionFolder false switches to the Materials_Edit folder, and no path is
            // created. Every MaterialsPaths member has a case, so "" comes back only for a value
            // cast from an undefined number.
            string resultPath = "";

            string materialsFolder = productionFolder ? "Materials" : "Materials_Edit";
            string materialsFolderPath = FileHelpers.PathCombine(GetPublicDataFolderPath("SolriTia", "SolriTia"), materialsFolder);

            switch (type)
            {
                case MaterialsPaths.MaterialsFolder:
                    resultPath = materialsFolderPath;
                    break;
                case MaterialsPaths.MaterialsDataset:
                    resultPath = FileHelpers.PathCombine(materialsFolderPath, "MaterialsData.xml");
                    break;
                case MaterialsPaths.HatchPatternsFolder:
                    resultPath = FileHelpers.PathCombine(materialsFolderPath, "HatchPatterns");
                    break;
                case MaterialsPaths.SolriTiaPATFile:
                    resultPath = FileHelpers.PathCombine(materialsFolderPath, @"HatchPatterns\SolriTia.pat");
                    break;
                case MaterialsPaths.AppearanceFolder:
                    resultPath = FileHelpers.PathCombine(materialsFolderPath, "Appearance");
                    break;
                case MaterialsPaths.BrandsFolder:
                    resultPath = FileHelpers.PathCombine(materialsFolderPath, "Brands");
                    break;
                case MaterialsPaths.CategoriesFolder:
                    resultPath = FileHelpers.PathCombine(materialsFolderPath, "Categories");
                    break;
                case MaterialsPaths.Products:
                    resultPath = FileHelpers.PathCombine(materialsFolderPath, "Products");
                    break;
            }

            return resultPath;
        }

        public static string MyLibraryTemplateFiles(string supplierGUID)
        {
            String installPath = Helpers.GetCustomInstalledSuppliersDatasetPath(true);
            String installPath2 = Helpers.GetCustomInstalledSuppliersDatasetPath(false);
            InstalledSuppliersDataset customInstalled = new InstalledSuppliersDataset();
            InstalledSuppliersDataset centrallyCustomInstalled = new InstalledSuppliersDataset();
            customInstalled.SafeReadXml(installPath, ReadXmlExtension.Mode.CREATE_CATCH_SILENT);
            centrallyCustomInstalled.SafeReadXml(installPath2, ReadXmlExtension.Mode.CREATE_CATCH_SILENT);
            // Within each list a GUID match is preferred over a SupplierGUID match, and the local
            // list is searched before the other. When the supplier is found, the shared template
            // files folder is returned if it exists; the supplier's own CustomLibraryPath is not
            // used here. The result is "" otherwise.
            var installed = customInstalled.InstalledSuppliers.FirstOrDefault(x => x.GUID.Equals(supplierGUID)) ?? customInstalled.InstalledSuppliers.FirstOrDefault(x => x.SupplierGUID.Equals(supplierGUID));
            if (installed == null)
            {
                installed = centrallyCustomInstalled.InstalledSuppliers.FirstOrDefault(x => x.GUID.Equals(supplierGUID)) ?? centrallyCustomInstalled.InstalledSuppliers.FirstOrDefault(x => x.SupplierGUID.Equals(supplierGUID));
            }

            if (installed != null)
            {
                string templateFolder = getMyLibTemplateFiles();
                if (Directory.Exists(templateFolder))
                {
                    return templateFolder;
                }
            }
            return "";
        }

        public static string getMyLibraryFilesPath(string supplierGUID)
        {
            String installPath = Helpers.GetCustomInstalledSuppliersDatasetPath(true);
            String installPath2 = Helpers.GetCustomInstalledSuppliersDatasetPath(false);
            InstalledSuppliersDataset customInstalled = new InstalledSuppliersDataset();
            InstalledSuppliersDataset centrallyCustomInstalled = new InstalledSuppliersDataset();
            customInstalled.SafeReadXml(installPath, ReadXmlExtension.Mode.CREATE_CATCH_SILENT);
            centrallyCustomInstalled.SafeReadXml(installPath2, ReadXmlExtension.Mode.CREATE_CATCH_SILENT);

            // Matches only on SupplierGUID, unlike MyLibraryTemplateFiles. Returns the row's
            // CustomLibraryPath itself when that directory exists, else "".
            var installed = customInstalled.InstalledSuppliers.FirstOrDefault(x => x.SupplierGUID.Equals(supplierGUID)) ?? centrallyCustomInstalled.InstalledSuppliers.FirstOrDefault(x => x.SupplierGUID.Equals(supplierGUID));
            if (installed != null)
            {
                string libraryPath = installed.CustomLibraryPath;
                if (Directory.Exists(libraryPath))
                {
                    return libraryPath;
                }
            }
            return "";
        }

        //Get supplierdata guid from path
        public static string MyLibSupplierDataGuidFromPath(string path)
        {
            // Reads the dataset at <path>\<template folder>\SupplierData.xml and returns its first
            // Supplier row's GUID; "" when the file is absent or the read reports failure.
            string datasetFile = Path.Combine(path, MyLibFTemplateFolderName, "SupplierData.xml");
            if (File.Exists(datasetFile))
            {
                SupplierDataset supplierdataset = new SupplierDataset();
                bool succeeded = supplierdataset.SafeReadXml(datasetFile, ReadXmlExtension.Mode.CATCH_SILENT);
                return succeeded ? supplierdataset.Supplier[0].GUID : "";
            }
            else
            {
                return "";
            }
        }


        public static string GetUserDataFilePath()
        {
            return FileHelpers.PathCombine(GetApplicationDataFolderPath("SolriTia", "SolriTia"), "UserData.xml");
        }
        #endregion

        #region propertyvalues

        /// <summary>
        /// Maps property names to value rows for the item's own and inherited values. Own rows come
        /// first and only the first row per name is kept, so the item's value wins over a
        /// category's. Language defaults to "", which passes every own row, so with several
        /// language variants the first in table order is kept.
        /// </summary>
        public static Dictionary<string, SupplierDataset.PropertyValuesRow> GetPropertyValuesByName(SupplierDataset supplierdataset, string itemguid, string language = "")
        {
            List<SupplierDataset.PropertyValuesRow> valuerows = GetAllItemProperties(supplierdataset, itemguid, language);

            Dictionary<string, SupplierDataset.PropertyValuesRow> resultdic = new Dictionary<string, SupplierDataset.PropertyValuesRow>();

            foreach (SupplierDataset.PropertyValuesRow valuerow in valuerows)
            {
                IEnumerable<SupplierDataset.PropertiesRow> proprows = from propertiesrow in supplierdataset.Properties.Cast<SupplierDataset.PropertiesRow>()
                                                                        where propertiesrow.GUID == valuerow.PropertyGUID
                                                                        select propertiesrow;
                // Value rows whose PropertyGUID has no Properties row are dropped.
                if (proprows.Count() > 0)
                {
                    SupplierDataset.PropertiesRow proprow = proprows.First();
					if (!resultdic.ContainsKey(proprow.Name))
					{
						resultdic.Add(proprow.Name, valuerow);
					}
                }
            }
            return resultdic;
        }

        /// <summary>
        /// Own rows only, with no inheritance and no overrides. First() throws
        /// InvalidOperationException when a value row's property is missing. Add throws
        /// ArgumentException when two rows share a property name, for example two language variants
        /// that pass the filter.
        /// </summary>
        public static Dictionary<string, string> GetPropertyValuesWithInfoLight(SupplierDataset supplierdataset, SolriTiaDataset solritiadataset, string itemguid, string language)
        {
            List<SupplierDataset.PropertyValuesRow> valuerows = GetItemProperties(supplierdataset, itemguid, language);


            Dictionary<string, string> resultdic = new Dictionary<string, string>();

            foreach (SupplierDataset.PropertyValuesRow valuerow in valuerows)
            {
                string propertyName =
                    (from propertiesrow in supplierdataset.Properties.Cast<SupplierDataset.PropertiesRow>()
                    where propertiesrow.GUID == valuerow.PropertyGUID
                    select propertiesrow.Name).First();

                resultdic.Add(propertyName, valuerow.Value);
            }
            return resultdic;
        }

        /// <summary>
        /// list in list structure. first list level is for viewing properties - all items in the same group needs to be on the same row
        /// </summary>
        /// <param name="supplierdataset"></param>
        /// <param name="solritiadataset"></param>
        /// <param name="itemguid"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public static List<List<PropertyValueInfo>> GetPropertyValuesWithInfo(SupplierDataset supplierdataset, SolriTiaDataset solritiadataset, string itemguid, string language, string mainSupplierGUID = null, bool getExternalProperties = false)
        {
            // Own and inherited rows; the inherited ones still carry every language, and the test
            // below removes the ones that do not match.
            List<SupplierDataset.PropertyValuesRow> valuerows = GetAllItemProperties(supplierdataset, itemguid, language);

            Dictionary<string, SolriTiaDataset.UnitsRow> units = new Dictionary<string, SolriTiaDataset.UnitsRow>();
            // Units and PropertyTypes are indexed by GUID once per call; Add throws if either
            // table holds a duplicate GUID.
            foreach (SolriTiaDataset.UnitsRow row in solritiadataset.Units)
            {
                units.Add(row.GUID, row);
            }

            Dictionary<string, SolriTiaDataset.PropertyTypesRow> proptypes = new Dictionary<string, SolriTiaDataset.PropertyTypesRow>();
            foreach (SolriTiaDataset.PropertyTypesRow propertyType in solritiadataset.PropertyTypes)
            {
                proptypes.Add(propertyType.GUID, propertyType);
            }

            Dictionary<string, List<PropertyValueInfo>> lines = new Dictionary<string, List<PropertyValueInfo>>();

            foreach (SupplierDataset.PropertyValuesRow valuerow in valuerows)
            {
                // Same rule as GetItemProperties: null or empty Languages passes, otherwise the
                // language must be a substring.
                if (!valuerow.IsLanguagesNull() && valuerow.Languages != "" && !valuerow.Languages.Contains(language)) { continue; }

                PropertyValueInfo valueinfo = new PropertyValueInfo();
                string propertyTypeName = "";

                IEnumerable<SupplierDataset.PropertiesRow> proprows = from propertiesrow in supplierdataset.Properties.Cast<SupplierDataset.PropertiesRow>()
                                                                      where propertiesrow.GUID == valuerow.PropertyGUID
                                                                      select propertiesrow;
                if (proprows.Count() > 0)
                {
                    SupplierDataset.PropertiesRow proprow = proprows.First();

                    valueinfo.PropertyGUID = proprow.GUID;
                    valueinfo.PropertyName = proprow.Name;

                    valueinfo.PropertyValueRow = new PropertyValuesRawData(valuerow);

                    if (!valuerow.IsValueNull())
                    {
                        valueinfo.FinalValue = valuerow.Value;
                        valueinfo.OverriddenValue = valuerow.Value;
                    }

                    // A null CADPlatforms is written back as 0 on the dataset row before the cast
                    // to the CADSoftware flags.
                    if (valuerow.IsCADPlatformsNull())
                    {
                        valuerow.CADPlatforms = 0;
                    }
                    valueinfo.CADPlatforms = (ConstsAndEnums.CADSoftware)valuerow.CADPlatforms;

                    if (!valuerow.IsValueListGUIDNull())
                    {
                        valueinfo.ValueListGUID = valuerow.ValueListGUID;
                    }

                    if (!proprow.IsValueTypeGUIDNull())
                    {
                        valueinfo.ValueTypeGUID = proprow.ValueTypeGUID;
                    }

                    // AutoCADPropertyName and RevitPropertyName fall back to the property's own
                    // name when empty, while SketchUpPropertyName and TeklaPropertyName below fall
                    // back to "".
                    if (!proprow.IsAutoCADPropertyNameNull() && proprow.AutoCADPropertyName != "")
                    {
                        valueinfo.AutoCADPropertyName = proprow.AutoCADPropertyName;
                    }
                    else
                    {
                        valueinfo.AutoCADPropertyName = valueinfo.PropertyName;
                    }

                    if (!proprow.IsRevitPropertyNameNull() && proprow.RevitPropertyName != "")
                    {
                        valueinfo.RevitPropertyName = proprow.RevitPropertyName;
                    }
                    else
                    {
                        valueinfo.RevitPropertyName = valueinfo.PropertyName;
                    }

                    if (!proprow.IsSketchUpPropertyNameNull() && proprow.SketchUpPropertyName != "")
                    {
                        valueinfo.SketchUpPropertyName = proprow.SketchUpPropertyName;
                    }
                    else
                    {
                        valueinfo.SketchUpPropertyName = "";
                    }

                    if (!proprow.IsTeklaPropertyNameNull() && proprow.TeklaPropertyName != "")
                    {
                        valueinfo.TeklaPropertyName = proprow.TeklaPropertyName;
                    }
                    else
                    {
                        valueinfo.TeklaPropertyName = "";
                    }

                    // Override rows are matched on the item GUID, property GUID and exact
                    // Languages. Null Languages on the override rows and on the value row are
                    // first written as "", which changes the dataset. Only overrides stored on the
                    // item itself are considered.
                    List<SupplierDataset.OverriddenPropertyValuesRow> overriderows = new List<SupplierDataset.OverriddenPropertyValuesRow>();
                    foreach (SupplierDataset.OverriddenPropertyValuesRow row in supplierdataset.OverriddenPropertyValues)
                    {
                        if (row.IsLanguagesNull()) row.Languages = "";
                        if (valuerow.IsLanguagesNull()) valuerow.Languages = "";

                        if (row.ParentGUID == itemguid && row.PropertyGUID == valuerow.PropertyGUID && row.Languages == valuerow.Languages)
                        {
                            overriderows.Add(row);
                        }
                    }
                    valueinfo.IsValueOverridden = false;
                    // The first match sets FinalValue and OverriddenValue even when its Value is
                    // empty, marks the value as overridden and copies HideProperty, with null
                    // meaning visible.
                    if (overriderows.Count() > 0)
                    {
                        SupplierDataset.OverriddenPropertyValuesRow row = overriderows.First();
                        valueinfo.FinalValue = row.Value;
                        valueinfo.OverriddenValue = valueinfo.FinalValue;
                        valueinfo.IsValueOverridden = true;

                        if (row.IsHidePropertyNull())
                        {
                            valueinfo.HideProperty = false;
                        }
                        else
                        {
                            valueinfo.HideProperty = row.HideProperty;
                        }
                    }

                    // UIEditingMode 2 hides the property regardless of any override's
                    // HideProperty.
                    if (!valuerow.IsUIEditingModeNull() && valuerow.UIEditingMode == 2)
                    {
                        valueinfo.HideProperty = true;
                    }

                    if (!valuerow.IsUnitGUIDNull() && units.ContainsKey(valuerow.UnitGUID))
                    {
                        valueinfo.UnitName = units[valuerow.UnitGUID].Name;
                        valueinfo.UnitGUID = valuerow.UnitGUID;
                        double factor = 1;
                        // The unit's Factor text is parsed with ',' replaced by '.' in the
                        // invariant culture; "0,001" gives 0.001. When parsing fails, TryParse
                        // sets factor to 0, so UnitFactor becomes 0 rather than 1.
                        Double.TryParse(
                            units[valuerow.UnitGUID].Factor.Replace(',', '.'),
                            System.Globalization.NumberStyles.Any,
                            CultureInfo.InvariantCulture,
                            out factor);
                        valueinfo.UnitFactor = factor;
                    }

                    // PropertyIndex is filled only when the property's type is known; otherwise
                    // the row goes to the group with the empty type name.
                    if (!proprow.IsPropertyTypeGUIDNull() && proptypes.ContainsKey(proprow.PropertyTypeGUID))
                    {
                        propertyTypeName = proptypes[proprow.PropertyTypeGUID].Name;
                        valueinfo.PropertyTypeName = propertyTypeName;
                        valueinfo.PropertyTypeGUID = proprow.PropertyTypeGUID;
                        valueinfo.PropertyTypeIndex = proptypes[proprow.PropertyTypeGUID].Index;
                        if (!valuerow.IsIndexNull())
                        {
                            valueinfo.PropertyIndex = valuerow.Index;
                        }
                    }

                    // Values are grouped by property type name; all values without a known type
                    // share the "" group.
                    if (!lines.ContainsKey(propertyTypeName))
                    {
                        lines.Add(propertyTypeName, new List<PropertyValueInfo>());
                    }

                    if (!valuerow.IsBelongsToTableViewNull())
                    {
                        valueinfo.BelongsToTableView = valuerow.BelongsToTableView;
                    }
                    else
                    {
                        valueinfo.BelongsToTableView = false;
                    }

                    // OriginalValue is taken after the override is applied, so it equals
                    // FinalValue here. Later code, such as SolveAreaProperties, can change
                    // FinalValue and compare it against OriginalValue.
                    valueinfo.OriginalValue = valueinfo.FinalValue;
                    lines[propertyTypeName].Add(valueinfo);
                }
            }

            List<List<PropertyValueInfo>> resultWithProductGroups = new List<List<PropertyValueInfo>>();
            foreach (List<PropertyValueInfo> infos in lines.Values)
            {
                // Each group is sorted with PropertyValueInfoComparer, and the groups themselves
                // with PropertyTypeIndexComparer, so the outer order follows the type index rather
                // than the dictionary's insertion order.
                infos.Sort(new PropertyValueInfoComparer());
                resultWithProductGroups.Add(infos);
            }
            resultWithProductGroups.Sort(new PropertyTypeIndexComparer());

            if (getExternalProperties)
            {
                // The external group is appended after sorting, so it is always last and keeps
                // whatever order the extension returns; a null from SystemExtension.Get or from
                // GetPropertyValues adds nothing.
                List<PropertyValueInfo> externalValueInfos = SystemExtension.Get(supplierdataset)?.SetSupplierContext(mainSupplierGUID).GetPropertyValues(itemguid);
                if(externalValueInfos != null)
                    resultWithProductGroups.Add(externalValueInfos);
            }

            return resultWithProductGroups;
        }

        #endregion

        #region SuppliersPropertiesValueFile

        public static string GetRelativeFilePath(SupplierDataset supplierdataset, string fileguid)
        {
            // Builds the same folder-chain path that GetFullFilePathOnDisk joins to the supplier
            // files folder, but returns it relative.
            SupplierDataset.FilesRow filerow = supplierdataset.Files.FindByGUID(fileguid);
            if (filerow != null)
            {
                SupplierDataset.FoldersRow startfolderow = null;
                if (!filerow.IsFolderGUIDNull() && filerow.FolderGUID != "")
                {
                    startfolderow = supplierdataset.Folders.FindByGUID(filerow.FolderGUID);
                }
                if (startfolderow != null)
                {
                    string folderstring = startfolderow.Name;
                    SupplierDataset.FoldersRow parentcontainingfolderow = startfolderow;
                    // Walks ParentFolderGUID links upward, prefixing each found folder's name; an
                    // unknown parent GUID ends the walk because the row becomes null. Example:
                    // file "a.txt" in folder "Sub" under "Top" gives "Top\Sub\a.txt". Folder links
                    // must not form a cycle.
                    while (parentcontainingfolderow != null && (!parentcontainingfolderow.IsParentFolderGUIDNull() && parentcontainingfolderow.ParentFolderGUID != ""))
                    {
                        parentcontainingfolderow = supplierdataset.Folders.FindByGUID(parentcontainingfolderow.ParentFolderGUID);
                        if (parentcontainingfolderow != null) folderstring = parentcontainingfolderow.Name + @"\" + folderstring;
                    }

                    return FileHelpers.PathCombine(folderstring, filerow.Filename);
                }
                else
                {
                    // A file without a folder sits at the files root, so its bare name is
                    // returned; an unknown file GUID gives "".
                    return filerow.Filename;
                }
            }
            else return "";
        }





        /// <summary>
        /// If we have multiple locations where individual files can be, first check if file exists in the
        /// root of MyLibraryPath. If not then check each MyLibrary and return first "hit".
        /// </summary>
        /// <param name="supplierdataset"></param>
        /// <param name="fileguid"></param>
        /// <returns></returns>
        public static string GetFullFilePathOnDisk(SupplierDataset supplierdataset, string fileguid)
        {
            // Resolves a Files row to an absolute path. The folder chain is built as in
            // GetRelativeFilePath and tried under the supplier's files folder first. When the file
            // is not there, two fallback locations are tried before the files-folder path is
            // returned anyway, so the result may not exist.
            SupplierDataset.FilesRow filerow = supplierdataset.Files.FindByGUID(fileguid);
            if (filerow != null)
            {
                SupplierDataset.FoldersRow startfolderow = null;
                if (!filerow.IsFolderGUIDNull() && filerow.FolderGUID != "")
                {
                    startfolderow = supplierdataset.Folders.FindByGUID(filerow.FolderGUID);
                }
                string supplierGuid = supplierdataset.Supplier[0].GUID;
                // The supplier comes from the dataset's first Supplier row, so that row must
                // exist.
                string fileMainLocation = GetSupplierFilesPath(supplierdataset.Supplier[0].GUID);

                if (startfolderow != null)
                {
                    string folderstring = startfolderow.Name;
                    SupplierDataset.FoldersRow parentcontainingfolderow = startfolderow;
                    while (parentcontainingfolderow != null && (!parentcontainingfolderow.IsParentFolderGUIDNull() && parentcontainingfolderow.ParentFolderGUID != ""))
                    {
                        parentcontainingfolderow = supplierdataset.Folders.FindByGUID(parentcontainingfolderow.ParentFolderGUID);
                        if (parentcontainingfolderow != null) folderstring = parentcontainingfolderow.Name + @"\" + folderstring;
                    }

                    string filePath = FileHelpers.PathCombine(folderstring, filerow.Filename);
                    
                    if (!File.Exists(Path.Combine(fileMainLocation, filePath)))
                    {
                        string template = getMyLibTemplateFiles();

                        if (!string.IsNullOrEmpty(template))
                        {
                            // new FileInfo(folder).Directory on a path without a trailing
                            // separator gives the folder's parent. So this candidate is the
                            // relative path resolved one level above the template files folder,
                            // and the custom candidate below is likewise resolved against the
                            // parent of CustomLibraryPath.
                            var templateFileInfo = new FileInfo(Path.Combine(new FileInfo(template).Directory.FullName, filePath));

                            if (File.Exists(templateFileInfo.FullName)) return templateFileInfo.FullName;

                            string customPath = getMyLibraryFilesPath(supplierGuid);
                            if (!string.IsNullOrEmpty(customPath))
                            {
                                var customFileInfo = new FileInfo(Path.Combine(new FileInfo(customPath).Directory.FullName, filePath));
                                if (File.Exists(customFileInfo.FullName)) return customFileInfo.FullName;
                            }
                        }
                    }
                    return FileHelpers.PathCombine(fileMainLocation, filePath);
                }
                else
                {
                    // A file whose folder is not in Folders counts as external when its FolderGUID
                    // text names an existing directory, and is then combined with that directory;
                    // otherwise it sits at the files root.
                    bool isExternalSupplierFile = Directory.Exists(filerow.FolderGUID);
                    if (isExternalSupplierFile)
                    {
                        return FileHelpers.PathCombine(filerow.FolderGUID, filerow.Filename);
                    }
                    else
                    {
                        return FileHelpers.PathCombine(fileMainLocation, filerow.Filename);
                    }
                }
            }
            else return "";
        }

        public static bool checkAndDownload(string supplierguid, string fileguid, string fullpath)
        {
            // Downloads only when the file is absent, and returns true without a request when it
            // exists. The URL is the GetFile address plus supplierguid and fileguid query
            // parameters; a missing address gives false.
            if (!File.Exists(fullpath))
            {
                var downloadsAddressAPI = GetWebAddress(Helpers.WebMethods.GetFile);
                if (downloadsAddressAPI == "") return false;
                string downloadAddress = downloadsAddressAPI + "?supplierguid=" + supplierguid + "&fileguid=" + fileguid;

                FileDownloader fileDownloader = new FileDownloader(SolriTiaVersion.GetVersionString());

                return fileDownloader.DownloadFile(downloadAddress, fullpath, false, "");
            } return true;
        }

        /// <summary>
        /// Used for Files' folders and also SubItems' folders.
        /// </summary>
        /// <param name="supplierdataset"></param>
        /// <param name="folderguid"></param>
        /// <returns></returns>
        public static string GetFullFolderPathOnDisk(SupplierDataset supplierdataset, string folderguid)
        {
            // Maps a folder GUID to an absolute folder path. A "" GUID gives the files root, and a
            // known folder gives the files root plus its ancestors' names plus its own name. An
            // unknown GUID is accepted only when it is itself an existing directory.
            string filesPath = GetSupplierFilesPath(supplierdataset.Supplier[0].GUID);
            if (folderguid != "")
            {
                SupplierDataset.FoldersRow foldersrow = supplierdataset.Folders.FindByGUID(folderguid);
                if (foldersrow != null)
                {

                    SupplierDataset.FoldersRow foldersrow2 = null;
                    // Only the parent's chain is built in the loop, and the folder's own name is
                    // appended at the end. Example: folder "Sub" under "Top" gives
                    // <files>\Top\Sub.
                    if (!foldersrow.IsParentFolderGUIDNull() && foldersrow.ParentFolderGUID != "")
                    {
                        foldersrow2 = supplierdataset.Folders.FindByGUID(foldersrow.ParentFolderGUID);
                    }
                    if (foldersrow2 != null)
                    {
                        string folderstring = foldersrow2.Name;
                        SupplierDataset.FoldersRow parentcontainingfolderow = foldersrow2;
                        while (parentcontainingfolderow != null && (!parentcontainingfolderow.IsParentFolderGUIDNull() && parentcontainingfolderow.ParentFolderGUID != ""))
                        {
                            parentcontainingfolderow = supplierdataset.Folders.FindByGUID(parentcontainingfolderow.ParentFolderGUID);
                            if (parentcontainingfolderow != null) folderstring = parentcontainingfolderow.Name + @"\" + folderstring;
                        }
                        // Contains is a plain substring test on the whole files path. When it
                        // succeeds, the bare parent chain is returned, without filesPath and
                        // without this folder's own name.
                        if (filesPath.Contains(folderstring))
                        { // some suppliers may need otherway around case this won't work
                            return folderstring;
                        }
                        else
                        {
                            return FileHelpers.PathCombine(FileHelpers.PathCombine(filesPath, folderstring), foldersrow.Name);
                        }
                    }
                    else
                    {
                        return FileHelpers.PathCombine(filesPath, foldersrow.Name);
                    }
                }
                else
                {
                    // Path used to be an empty string for external suppliers, have weird special case then. Should'nt happen anymore...
                    if (Directory.Exists(folderguid))
                    {
                        return folderguid;
                    }
                }
            }else
            {
                return filesPath;
            }
            // Reached only for an unknown GUID that is not an existing directory.
            return "";
        }


        /// <summary>
        /// Deletes all the attachments that have folder GUID = folderGUID param. Files are not removed.
        /// </summary>
        /// <param name="_supplierdataset"></param>
        /// <param name="folderGUID"></param>
        /// <param name="recursiveRemoval"></param>
        public static void DeleteAttachmentsInFolder(SupplierDataset _supplierdataset, string folderGUID, bool recursiveRemoval = false)
        {
            // With recursiveRemoval set, subfolders are processed first, then attachments that
            // reference this folder's files by file or thumbnail GUID are removed.
            if (recursiveRemoval)
            {
                List<SupplierDataset.FilesRow> subFiles = (from f in _supplierdataset.Files where !f.IsFolderGUIDNull() && f.FolderGUID == folderGUID select f).ToList();
                foreach (SupplierDataset.FoldersRow folder in (from foldersrow in _supplierdataset.Folders.Cast<SupplierDataset.FoldersRow>() where !foldersrow.IsParentFolderGUIDNull() && foldersrow.ParentFolderGUID == folderGUID select foldersrow).ToList())
                {
                    DeleteAttachmentsInFolder(_supplierdataset, folder.GUID, true);
                }

                foreach (SupplierDataset.FilesRow f in subFiles)
                {
                    DeleteAttachmentsOfFile(_supplierdataset, f.GUID);
                }
            }
            // GetAttachmentsFromFolder itself walks all subfolders, so this loop removes
            // attachments of the whole subtree whether or not recursiveRemoval is set. The list is
            // built after the removals above, so no row is removed twice. Only dataset rows are
            // removed; files on disk stay.
            foreach (SupplierDataset.AttachmentsRow row in GetAttachmentsFromFolder(_supplierdataset, folderGUID))
            {
                _supplierdataset.Attachments.RemoveAttachmentsRow(row);
            }
        }

        /// <summary>
        /// Collects attachments that reference any file in this folder or, recursively, in its
        /// subfolders. Each recursive call builds its own list, which is then appended to the
        /// caller's.
        /// </summary>
        public static List<SupplierDataset.AttachmentsRow> GetAttachmentsFromFolder(SupplierDataset _supplierdataset, string folderguid, List<SupplierDataset.AttachmentsRow> addedattachments = null)
        {
            if (addedattachments == null) addedattachments = new List<SupplierDataset.AttachmentsRow>();



            foreach (var filerow in _supplierdataset.Files.Where(f => f.FolderGUID == folderguid).ToList())
            {
                addedattachments.AddRange(GetAttachmentsFromFile(_supplierdataset, filerow.GUID));
            }
            foreach (var folder in _supplierdataset.Folders.Where(f => f.ParentFolderGUID == folderguid).ToList())
            {
                addedattachments.AddRange(GetAttachmentsFromFolder(_supplierdataset, folder.GUID));
            }

            return addedattachments;
        }

        public static List<SupplierDataset.AttachmentsRow> GetAttachmentsFromFile(SupplierDataset _supplierdataset, string fileguid)
        {
            // Matches an attachment whose main file or thumbnail image is this file, so deleting a
            // thumbnail's attachments also removes the attachment that uses it.
            return _supplierdataset.Attachments.Where(a => a.FileGUID == fileguid || a.ThumbnailImageFileGUID == fileguid).ToList();
        }

        /// <summary>
        /// Deletes all the attachments that have file GUID = fileguid param.
        /// </summary>
        public static void DeleteAttachmentsOfFile(SupplierDataset _supplierdataset, string fileguid)
        {
            foreach (SupplierDataset.AttachmentsRow row in GetAttachmentsFromFile(_supplierdataset, fileguid))
            {
                _supplierdataset.Attachments.RemoveAttachmentsRow(row);
            }
        }

        /// <summary>
        /// Deletes a folder on disk and also the folderguid full path from the supplierdataset, and the folderguids from file rows
        /// </summary>
        /// <param name="_supplierdataset"></param>
        /// <param name="folderguid"></param>
        /// <param name="recursiveRemoval"></param>
        public static void DeleteFolder(SupplierDataset _supplierdataset, string folderGUID, bool recursiveRemoval = false)
        {
            // Order matters here. Files and subfolders are deleted first, then the folder's disk
            // path is computed while its Folders row still exists, then the row is removed, then
            // the directory is deleted recursively. Computing the path after removing the row
            // would not find the folder.
            List<string> deletefiles = new List<string>();

            List<SupplierDataset.FoldersRow> subfolders = (from foldersrow in _supplierdataset.Folders.Cast<SupplierDataset.FoldersRow>() where !foldersrow.IsParentFolderGUIDNull() && foldersrow.ParentFolderGUID == folderGUID select foldersrow).ToList();

            foreach (SupplierDataset.FilesRow filerow in (from filesrow in _supplierdataset.Files.Cast<SupplierDataset.FilesRow>() where filesrow.FolderGUID == folderGUID select filesrow).ToList())
            {
                // Each file goes through DeleteFile, which removes both the disk file and its
                // Files row; attachments pointing at it stay in the dataset.
                String filepathtodelete = GetFullFilePathOnDisk(_supplierdataset, filerow.GUID);
                DeleteFile(_supplierdataset, filerow.GUID);
            }

            foreach (SupplierDataset.FoldersRow foldersrow in subfolders)
            {
                // Subfolders are always removed recursively.
                DeleteFolder(_supplierdataset, foldersrow.GUID, true);
            }

            string path = GetFullFolderPathOnDisk(_supplierdataset, folderGUID);

                _supplierdataset.Folders.RemoveFoldersRow(_supplierdataset.Folders.FindByGUID(folderGUID));

            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }

        /// <summary>
        /// Deletes a file on disk and it's fileguid from supplierdataset
        /// </summary>
        public static void DeleteFile(SupplierDataset _supplierdataset, string fileguid)
        {
            // The disk path is resolved before the Files row is removed, because
            // GetFullFilePathOnDisk needs that row. A file resolved to a fallback location is
            // deleted there. Attachments referencing the file are not touched.
            string filepath = GetFullFilePathOnDisk(_supplierdataset, fileguid);
            if (File.Exists(filepath))
            {
                File.Delete(filepath);
            }

            SupplierDataset.FilesRow fileRow = _supplierdataset.Files.FindByGUID(fileguid);
            if (fileRow != null)
            {
                _supplierdataset.Files.RemoveFilesRow(fileRow);
            }
        }
        #endregion

        /// <summary>
        /// Declares the user32 SwitchToThisWindow function, which FocusProcessWindow uses to bring
        /// another process's main window to the front.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SwitchToThisWindow", SetLastError = true)]
        private static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

        /// <summary>
        /// Focus to another process
        /// </summary>
        /// <param name="procName"></param>
        /// <param name="sleepTime"></param>
        public static void FocusProcessWindow(string procName, int sleepTime = 9000)
        {
            // The calling thread sleeps first, 9 seconds by default, so a UI thread would freeze
            // that long. Then the first process of that name with a main window is focused.
            // procName is the process name without the .exe extension.
            System.Threading.Thread.Sleep(sleepTime);
            var proc = System.Diagnostics.Process.GetProcessesByName(procName);
            if (proc.Length > 0)
            {
                var p = proc.FirstOrDefault(x => x.MainWindowHandle != IntPtr.Zero);
                if (p != null)
                {
                    SwitchToThisWindow(p.MainWindowHandle, true);
                }
            }
        }



        /// <summary>
        /// Opening with FileMode.Open requests read-write access while sharing only reads. It
        /// therefore fails with IOException when another handle holds write access or denies
        /// sharing, and that failure is read as locked. A missing file counts as unlocked. Other
        /// exceptions, such as UnauthorizedAccessException for a read-only file, reach the caller.
        /// </summary>
        private static bool IsFileLockedForWriting(string path)
        {
            try
            {
                // if not exists, file cannot be locked.
                if (File.Exists(path))
                {
                    // if this succeeds, file is not currently locked.
                    using (var fs = new FileStream(path, FileMode.Open))
                        if (!fs.CanWrite)
                            return true;
                }
            }
            catch (IOException exc)
            {
                // the file could not be opened, so it is considered locked.
                var dummy = exc.Message;
                return true;
            }

            // file is not locked.
            return false;
        }

        /// <summary>
        /// Downloads a supplier database file to a temporary file, checks that none of its files are locked and then replaces the database file.
        /// </summary>
        /// <param name="supplierguid"></param>
        /// <param name="useWorkingFolder"></param>
        /// <param name="storeVersionOnServer"></param>
        /// <param name="useremail"></param>
        /// <param name="progressBar"> </param>
        public static void DownloadSupplierDatabaseCheckFilesNotLocked(string supplierguid,
                                               bool useWorkingFolder,
                                               bool storeVersionOnServer,
                                               string useremail, object progressBar)
        {
            // Without an address in the addresses file, nothing is downloaded and the current
            // dataset stays unchanged.
            var downloadsAddressAPI = GetWebAddress(WebMethods.GetDatabase);
            if (downloadsAddressAPI == "")
                throw new Exception("Library metadata download was unsuccessful");
            string downloadAddress = downloadsAddressAPI + "?supplierguid=" + supplierguid;
            if(useWorkingFolder){ downloadAddress += "&useworkingfolder=true"; }

            string datasetpath = GetSupplierDatasetPath(supplierguid);
            // The special GUID "SolriTia" refers to the main SolriTia dataset, not to a supplier
            // folder.
            if (supplierguid == "SolriTia") { datasetpath = GetSolriTiaDatasetPath(); }

            // The current dataset is checked before the download, so a locked target fails before
            // any data is fetched.
            if (IsFileLockedForWriting(datasetpath))
            {
                throw new Exception("Library metadata file is locked.");
            }

            string ddir = Path.GetDirectoryName(datasetpath);
            // The download goes to _tmp_<name> beside the target and replaces the target only
            // after every file it lists has been checked.
            string datasetpathtmp = Path.Combine(ddir, "_tmp_" + Path.GetFileName(datasetpath));

            FileDownloader fileDownloader = new FileDownloader(SolriTiaVersion.GetVersionString());

            if (!fileDownloader.DownloadFile(downloadAddress, datasetpathtmp, storeVersionOnServer, useremail, progressBar))
                throw new Exception("Library metadata download was unsuccessful");

            if (!File.Exists(datasetpathtmp))
                throw new Exception("Library metadata download was unsuccessful");

            SupplierDataset supplierdataset = new SupplierDataset();
            // The downloaded dataset is read so the files it lists can be checked; their paths
            // resolve through that dataset's first Supplier row and the supplier files folder.
            supplierdataset.SafeReadXml(datasetpathtmp, ReadXmlExtension.Mode.CATCH_SILENT);
            foreach (SupplierDataset.FilesRow filerow in supplierdataset.Files)
            {
                string fullpath = GetFullFilePathOnDisk(supplierdataset, filerow.GUID);
                if (IsFileLockedForWriting(fullpath))
                {
                    DownloadSupplierDatabaseException.ECause cause = DownloadSupplierDatabaseException.ECause.LockedFile;

                    string fileExt = Path.GetExtension(fullpath);
                    // Path.GetExtension keeps the original case, so only lowercase .dll and .brx
                    // give LockedDllFile. On any throw from here, the temporary file stays on disk
                    // and the target is left as it was.
                    if (fileExt == ".dll" || fileExt == ".brx") cause = DownloadSupplierDatabaseException.ECause.LockedDllFile;

                    throw new DownloadSupplierDatabaseException("File " + Path.GetFileName(fullpath) + " is locked.", cause);
                    
                }
            }

            // Overwrites the existing dataset, then removes the temporary copy.
            File.Copy(datasetpathtmp, datasetpath, true);

            File.Delete(datasetpathtmp);
        }

        /// <summary>
        /// Downloads a supplier database file and returns true if it exists afterwards
        /// </summary>
        /// <param name="supplierguid"></param>
        /// <param name="suppliername"></param>
        /// <param name="useWorkingFolder"></param>
        /// <param name="storeVersionOnServer"></param>
        /// <param name="useremail"></param>
        /// <param name="progressBar"></param>
        /// <param name="tempPath"></param>
        /// <returns></returns>
        public static bool GetDatabaseFile(string supplierguid, string suppliername, bool useWorkingFolder = false, bool storeVersionOnServer = false, string useremail = "", object progressBar = null, string tempPath = "")
        {
            // Unlike DownloadSupplierDatabaseCheckFilesNotLocked, this writes straight to the
            // final path, passes tempPath on to the downloader and checks no locks. It returns
            // false when the address is missing, the download fails or no file exists afterwards.
            var downloadsAddressAPI = GetWebAddress(WebMethods.GetDatabase);
            if (downloadsAddressAPI == "") return false;
            string downloadAddress = downloadsAddressAPI + "?supplierguid=" + supplierguid;
            if (useWorkingFolder) { downloadAddress += "&useworkingfolder=true"; }
            
            FileDownloader fileDownloader = new FileDownloader(SolriTiaVersion.GetVersionString());

            string filepath = GetSupplierDatasetPath(supplierguid);

            if (supplierguid == "SolriTia") { filepath = GetSolriTiaDatasetPath(); }

            bool result = fileDownloader.DownloadFile(downloadAddress, filepath, storeVersionOnServer, useremail, progressBar, tempPath);

            return (result && File.Exists(filepath));
        }
        /// <summary>
        /// Returns the common documents folder
        /// </summary>
        /// <returns></returns>
        public static string GetCommonDocumentsFolder()
        {
            // GetPublicDataFolderPath and GetLocalPublicDataFolderPath use the parent of this
            // folder, not the folder itself.
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
        }

        public static string GetSolriTiaServerIP()
        {
            try
            {
                // Returns the first address DNS gives, which may be IPv4 or IPv6 depending on the
                // resolver. If GetHostEntry fails, GetHostAddresses is tried, and "" means both
                // failed.
                return System.Net.Dns.GetHostEntry("www.solritia.example").AddressList[0].ToString();
            }
            catch
            {
                try
                {
                    return Dns.GetHostAddresses("www.solritia.example")[0].ToString();
                }
                catch
                {
                    return "";
                }
            }

            
            
        }

        #region Users/ApplicationData etc

        /// <summary>
        /// Get the addresses file from solritia. if already downloaded manually, this function is not needed
        /// </summary>
        /// <returns></returns>
        public static bool GetAddressFile()
        {
            // The registry value address_server (beside data_path) points the client at another
            // server, e.g. http://127.0.0.1:8765 for the web service's replacement.
            string serveraddress = RegistryHelpers.ReadRegistryValue(@"hkey_local_machine\SOFTWARE\SolriTia\SolriTia", "address_server", "https://www.solritia.example") as string;
            // Test mode changes only the remote file name; the file is always saved to
            // GetAddressesFilePath, replacing the file GetWebAddress reads. The URL is the server
            // address, a slash and the file name, so a server value ending in '/' gives a double
            // slash.
            string filename = "Addresses.xml";

            if (IsInTestMode)
            {
                filename = "Addressestest.xml";
            }

            string addressesallstring = serveraddress + "/" + filename;
            string addressesdestpath = GetAddressesFilePath();

            FileDownloader fileDownloader = new FileDownloader(SolriTiaVersion.GetVersionString());

            return fileDownloader.DownloadFileDirectly(addressesallstring, addressesdestpath);
        }

        /// <summary>
        /// Reads the local addresses file, downloading it only when absent, and returns the inner
        /// text of the child element named after the method under the addresses root. Example:
        /// WebMethods.GetFile reads
        /// &lt;addresses&gt;&lt;GetFile&gt;…&lt;/GetFile&gt;&lt;/addresses&gt;. The result is ""
        /// when the download fails or either element is missing, and a malformed file makes
        /// XmlDocument.Load throw. Once the file exists, it is not refreshed here.
        /// </summary>
        public static string GetWebAddress(WebMethods method)
        {
            string addressfilepath = GetAddressesFilePath();

            if (!File.Exists(addressfilepath))
            {
                if (!GetAddressFile())
                {
                    return "";
                }
            }

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(addressfilepath);
            XmlNode addressesnode = xmldoc.SelectSingleNode("addresses");
            if (addressesnode == null) { return ""; }
            XmlNode methodnode = addressesnode.SelectSingleNode(method.ToString());
            if (methodnode == null) { return ""; }
            return methodnode.InnerText;
        }

        /// <summary>
        /// A null dataset is loaded from the main dataset path for this call only and then
        /// discarded, so passing a loaded dataset avoids reparsing the file each time.
        /// </summary>
        public static string GetSolriTiaPageURL(SolriTiaDataset solritiadataset, PageURLs pageurl)
        {
            if (solritiadataset == null)
            {
                var solriTiaPath = GetSolriTiaDatasetPath();
                if (File.Exists(solriTiaPath))
                {
                    solritiadataset = new SolriTiaDataset();
                    solritiadataset.SafeReadXml(solriTiaPath, ReadXmlExtension.Mode.CATCH_SILENT);
                }
                else 
                    return  _defaultURL;
            }

            // Only the first Singles row holds the page URLs.
            if (solritiadataset.Singles.Count == 0) { return _defaultURL; }
                SolriTiaDataset.SinglesRow singlerow = solritiadataset.Singles.First();

            switch (pageurl)
            {
                case PageURLs.URLTroubleshooting:
                    {
                        return singlerow.IsURLTroubleshootingNull() ? _defaultURL : singlerow.URLTroubleshooting;
                    }
                case PageURLs.URLPrivacyPolicy:
                    {
                        return singlerow.IsURLPrivacyPolicyNull() ? _defaultURL : singlerow.URLPrivacyPolicy;
                    }

                default:
                    {
                        return _defaultURL;
                    }
            }
        }

        /// <summary>
        /// Replaces characters that are not accepted by Autocad ("_")
        /// </summary>
        public static string ModifyParameterName(string parametername)
        {
            // Example: "Width (mm)" becomes "Width__mm_".
            return parametername.Replace(" ", "_").Replace("(", "_").Replace(")", "_");
        }

        /// <summary>
        /// Replaces characters which are not accepted by Autocad in autocad block names
        /// </summary>
        public static string ModifyAutoCADBlockName(string blockname)
        {
            // Each of the thirteen characters becomes "_"; for example "A/B:C" gives "A_B_C".
            return blockname.Replace("/", "_").Replace("\\", "_").Replace("<", "_").Replace(">", "_")
                .Replace("?", "_").Replace("\"", "_").Replace(":", "_").Replace(";", "_").Replace("*", "_")
                .Replace("|", "_").Replace(",", "_").Replace("=", "_").Replace("'", "_");
        }

        /// <summary>
        /// Solves the cross-section properties ONLY IF THE ITEM HAS A CROSS SECTION PROPERTY, and writes the values into the value rows
        /// </summary>
        public static string SolveAreaProperties(SupplierDataset supplierdataset, Dictionary<string, PropertyValueInfo> allpropertyvalueinfos, List<SupplierDataset.AttachmentsRow> allattachments, string itemguid)
        {
            // Returns "" on success and also when no code attachment produced shapes; otherwise it
            // returns a message naming the failure. Only FinalValue of the passed infos is
            // changed.
            double density = 0;

            SupplierDataset.ItemsRow itemrow = supplierdataset.Items.FindByGUID(itemguid);
            if (itemrow == null) { return "item not found"; }

            // Density comes from the item's material row and stays 0 when the item has no
            // material, the material is unknown or its density is null.
            if (!itemrow.IsMaterialGUIDNull())
            {
                SupplierDataset.MaterialsRow materialrow = supplierdataset.Materials.FindByGUID(itemrow.MaterialGUID);
                if (materialrow != null)
                {
                    if (!materialrow.IsDensityNull())
                    {
                        density = materialrow.Density;
                    }
                }
            }

            List<SupplierDataset.AttachmentsRow> csharpattachmentrows = new List<SupplierDataset.AttachmentsRow>();
            foreach (SupplierDataset.AttachmentsRow attachmentrow in allattachments)
            {
                // Only attachments whose FileTypeGUID is one of the two code file types are run.
                if (attachmentrow.FileTypeGUID == "Filetype_csharp" || attachmentrow.FileTypeGUID == "Filetype_vb")
                {
                    csharpattachmentrows.Add(attachmentrow);
                }
            }

            // Property values are passed to the code by property name, and Add throws if two infos
            // share a name. The item name is added under "__ITEMNAME__", which throws if a
            // property already uses that name.
            Dictionary<string, Object> propertyvalues = new Dictionary<string, Object>();
            foreach (PropertyValueInfo valueinfo in allpropertyvalueinfos.Values)
            {
                if (valueinfo.PropertyName != "" && valueinfo.FinalValue != null)
                {
                    propertyvalues.Add(valueinfo.PropertyName, valueinfo.FinalValue);
                }
            }
            propertyvalues.Add("__ITEMNAME__", itemrow.Name);

            List<VeldeVo.Shape2D> shape2Ds = null;

            foreach (SupplierDataset.AttachmentsRow attachmentrow in csharpattachmentrows)
            {
                string fullpath = Helpers.GetFullFilePathOnDisk(supplierdataset, attachmentrow.FileGUID);
                if (!File.Exists(fullpath))
                {
                    return "File '" + fullpath + "' not found";
                }

                FileInfo codefileinfo = new FileInfo(fullpath);
                string classname = Path.GetFileNameWithoutExtension(fullpath);
                DirectoryInfo dll_working_dir = codefileinfo.Directory;
                List<VeldeVo.Shape2D> allshapes = null;
                List<VeldeVo.DrawingPrimitiveBase> alldrawingprims = null;
                string resultstring = "";

                // The code file's name without extension is passed as the class name and its
                // folder as the working folder. A missing file or a non-empty error text stops the
                // whole computation with that message. A code file that yields no shapes is
                // skipped, and the first one with shapes is used.
                string errortext = VeldeVo.CrossSection.ReadShapesAndDrawingPrimitives(classname, dll_working_dir.FullName, propertyvalues, false, true, null, out allshapes, out alldrawingprims, out resultstring);

                if (errortext != "") { return errortext; }

                if (allshapes == null || allshapes.Count <= 0) { continue; }

                shape2Ds = allshapes;
                break;
            }

            if (shape2Ds != null)
            {
                VeldeVo.CrossSection crosssection = new VeldeVo.CrossSection();
                crosssection.Shapes = shape2Ds;
                crosssection.SolveAreaProperties(true, true, true);


                foreach (PropertyValueInfo valueinfo in allpropertyvalueinfos.Values)
                {
                    // Property names are matched exactly and case-sensitively, so "Iy" and "iy"
                    // take different CrossSection values; names not listed keep their value.
                    switch (valueinfo.PropertyName)
                    {
                        case "A":
                            valueinfo.FinalValue = getValueWithDecimalPlaces(crosssection.Area);
                            break;
                        case "Iy":
                            valueinfo.FinalValue = getValueWithDecimalPlaces(crosssection.Iy);
                            break;
                        case "Iz":
                            valueinfo.FinalValue = getValueWithDecimalPlaces(crosssection.Iz);
                            break;
                        case "iy":
                            valueinfo.FinalValue = getValueWithDecimalPlaces(crosssection.RadY);
                            break;
                        case "iz":
                            valueinfo.FinalValue = getValueWithDecimalPlaces(crosssection.RadZ);
                            break;
                        case "Iη":
                            valueinfo.FinalValue = getValueWithDecimalPlaces(crosssection.I1);
                            break;
                        case "Iζ":
                            valueinfo.FinalValue = getValueWithDecimalPlaces(crosssection.I2);
                            break;
                        case "iη":
                            valueinfo.FinalValue = getValueWithDecimalPlaces(crosssection.Rad1);
                            break;
                        case "iζ":
                            valueinfo.FinalValue = getValueWithDecimalPlaces(crosssection.Rad2);
                            break;
                        case "Ip":
                            valueinfo.FinalValue = getValueWithDecimalPlaces(crosssection.Ip);
                            break;
                        case "Iyz":
                            valueinfo.FinalValue = getValueWithDecimalPlaces(crosssection.Iyz);
                            break;
                        case "ey":
                            valueinfo.FinalValue = getValueWithDecimalPlaces(crosssection.CenterOfGravity.x);
                            break;
                        case "ez":
                            valueinfo.FinalValue = getValueWithDecimalPlaces(crosssection.CenterOfGravity.y);
                            break;
                        case "tan(α)":
                            valueinfo.FinalValue = getValueWithDecimalPlaces(Math.Tan(crosssection.Theta));
                            break;
                        case "Wy":
                            valueinfo.FinalValue = getValueWithDecimalPlaces(crosssection.Wy);
                            break;
                        case "Wz":
                            valueinfo.FinalValue = getValueWithDecimalPlaces(crosssection.Wz);
                            break;
                    }
                    // A value with unit GUID unit_kgperm is overwritten after the switch with the
                    // area divided by 1 000 000, times the density. Example: area 2000 and density
                    // 7850 give 15.7, shown as "15.7"; with density 0 the value becomes "0".
                    if (valueinfo.UnitGUID == "unit_kgperm")
                    {
                        valueinfo.FinalValue = getValueWithDecimalPlaces(crosssection.Area / 1000000 * density);
                    }
                }
            }
            return "";
        }

        static string getValueWithDecimalPlaces(double value)
        {
            // NaN and infinities give "". Values below 10, which includes all negatives, keep
            // three decimals; below 100, two; below 1000, one; larger values, none.
            // Convert.ToInt64 rounds to the nearest integer with halves to even and throws
            // OverflowException beyond the long range. Examples: 3.14159 gives 3.142, 45.678 gives
            // 45.68, 523.46 gives 523.5, and 12345.6 gives 12346. ToString uses the current
            // culture, so the separator may be a comma.
            if (double.IsNaN(value) || double.IsInfinity(value)) return "";
            if (value < 10)
            {
                double result = (Convert.ToInt64(value * 1000)) / 1000.0;
                return result.ToString();
            }
            else if (value < 100)
            {
                double result = (Convert.ToInt64(value * 100)) / 100.0;
                return result.ToString();
            }
            else if (value < 1000)
            {
                double result = (Convert.ToInt64(value * 10)) / 10.0;
                return result.ToString();
            }
            else
            {
                long result = Convert.ToInt64(value);
                return result.ToString();
            }
        }


        /// <summary>
        /// Extracts every file entry of a zip archive under outFolder, creating folders as needed
        /// and overwriting existing files. progressBar is used only when it implements
        /// FormHackWrapperInterface; it is ticked once per entry, directories included, and a
        /// cancel closes it and throws.
        /// </summary>
        public static void ExtractZipFile(string archiveFilename,
                                          string outFolder, object progressBar)
        {
            
            

            VeldeVo.FormHackWrapperInterface loadingdialog = progressBar as VeldeVo.FormHackWrapperInterface;

            ICSharpCode.SharpZipLib.Zip.ZipFile zf = null;
            try
            {
                // An empty outFolder means the current directory. The trailing separator makes the
                // prefix test exact: with root C:\out\, an entry that resolves to C:\outer\x does
                // not count as inside it.
                string outRoot = Path.GetFullPath(string.IsNullOrEmpty(outFolder) ? "." : outFolder);
                if (!outRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    outRoot += Path.DirectorySeparatorChar;

                FileStream fs = File.OpenRead(archiveFilename);
                zf = new ICSharpCode.SharpZipLib.Zip.ZipFile(fs);
                int i = 0;
                foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry zipEntry in zf)
                {
                    if (loadingdialog != null)
                    {
                        loadingdialog.tick(i++, zf.Count, false, true);
                        if (loadingdialog.cancelled)
                        {
                            loadingdialog.close();
                            throw new Exception("Unzip Cancelled");
                        }
                    }
                    if (zipEntry.IsFile)
                    {
                        // Ignore directories
                        String entryFileName = zipEntry.Name;

                        String fullZipToPath = Path.GetFullPath(Path.Combine(outRoot, entryFileName));
                        // Entries whose resolved path lies outside outRoot, such as names starting
                        // with ..\, are skipped without error.
                        if (!fullZipToPath.StartsWith(outRoot, StringComparison.OrdinalIgnoreCase))
                            continue;

                        byte[] buffer = new byte[4096];     // 4K is optimum
                        Stream zipStream = zf.GetInputStream(zipEntry);

                        string directoryName = Path.GetDirectoryName(fullZipToPath);
                        if (directoryName.Length > 0)
                            Directory.CreateDirectory(directoryName);

                        // Unzip file in buffered chunks. This is just as fast as unpacking to a buffer the full size
                        // of the file, but does not waste memory.
                        // The "using" will close the stream even if an exception occurs.
                        using (FileStream streamWriter = File.Create(fullZipToPath))
                        {
                            ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipStream, streamWriter, buffer);
                        }
                    }
                }
            }
            finally
            {
                if (zf != null)
                {
                    // IsStreamOwner makes Close also close the FileStream opened above, which is
                    // not disposed anywhere else.
                    zf.IsStreamOwner = true; // Makes close also shut the underlying stream
                    zf.Close(); // Ensure we release resources
                }
            }
        }

        public static string GetLogFolder() {
            // Plain concatenation onto the application data folder; the logs folder is not created
            // here.
            return GetApplicationDataFolderPath("SolriTia", "SolriTia")+@"\logs";
        }
        public static string GetLogFileNameBase(bool materials) { return (materials ? "LOG_MATERIAL" : "LOG_ITEM"); }

        /// <summary>
        /// Loads the logo from the webUI template resources, encodes it as PNG with
        /// CommonHelpers.ImageToBase64String and disposes the image; a missing file makes
        /// Image.FromFile throw.
        /// </summary>
        public static string MylibLogoAsString()
        {
            using (var image = System.Drawing.Image.FromFile(Path.Combine(GetSolriTiaWebUIFolderPath(), @"resources", "MyLibTemplateFiles", "files", "logo32.png"))) { return CommonHelpers.ImageToBase64String(image, System.Drawing.Imaging.ImageFormat.Png); }
        }
        public static string getMyLibTemplateFiles()
        {
            // The shared template files folder used for custom library suppliers; this method does
            // not check that it exists, so callers test it.
            return Path.Combine(GetSolriTiaWebUIFolderPath(), @"resources", "MyLibTemplateFiles", "files");
        }

        public static SolriTiaDataset.SuppliersRow MyLibSolriTiaData(SolriTiaDataset solritiadata)
        {
            // Returns null when no supplier row has that GUID; SingleOrDefault throws
            // InvalidOperationException if more than one does.
            return solritiadata.Suppliers.SingleOrDefault(x => x.GUID.Equals("SolriTia_MyLibrary"));
        }

        public static void RemoveUserDataFile()
        {
            try
            {
                var userDataPath = GetUserDataFilePath();
                if (!File.Exists(userDataPath)) return;
                
                // The file is copied to <name>.bak, replacing an older backup, before deletion so
                // its contents survive. Only IOException is caught and logged; other exceptions
                // propagate.
                var copyFile = userDataPath + ".bak";
                File.Copy(userDataPath, copyFile, true);
                File.Delete(userDataPath);
            }
            catch(IOException exc)
            {
                _log.Error("Error removing UserData.xml file", exc);
            }
        }

        public static SupplierDataset.ItemsRow GetFirstChildItem(string categoryguid, SupplierDataset supplierdataset)
        {
            // Searches a category depth-first for its first item. Direct items, ordered by Index,
            // come first. Only when there are none are subcategories visited in Index order,
            // recursing into each until one yields an item. A category listing itself as parent is
            // skipped, but longer cycles in parent links must not exist. The result is null when
            // the subtree holds no item.
            var itemsOfCat = from i in supplierdataset.Items
                                where i.ParentCategoryGUID == categoryguid
                                select i;
            var itemsOfCatSorted = itemsOfCat.OrderBy(i => i.Index); //order by index
            if (Enumerable.Count(itemsOfCatSorted) > 0)
            {
                return itemsOfCatSorted.First();
            }

            var subCategoryEnum = from c in supplierdataset.Categories
                                    where c.ParentCategoryGUID == categoryguid
                                    select c;
            var subCategorySorted = subCategoryEnum.OrderBy(c => c.Index);
            if (Enumerable.Count(subCategorySorted) > 0)
            {
                foreach (var subCategory in subCategorySorted)
                {
                    if (subCategory.GUID != categoryguid)
                    {
                        var firstChildItem = GetFirstChildItem(subCategory.GUID, supplierdataset);
                        if (firstChildItem != null) return firstChildItem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// True if item supports BuildUp configuration
        /// </summary>        
        public static bool IsBuildUpEnabledSupplier(string supplierGuid)
        {
            // True for the dedicated build-up supplier GUID, or when
            // BuildUp\DefaultConfigurations.xml exists under the supplier's files folder, which
            // may be the shared template folder.
            if (supplierGuid == SystemExtension.BuildUpSupplierGUID) return true;
            if (File.Exists(Path.Combine(GetSupplierFilesPath(supplierGuid), "BuildUp", "DefaultConfigurations.xml"))) return true;
            return false;
        }

        /// <summary>
        /// True if Revit updating is enabled for product/category
        /// </summary>
        /// <param name="dataset">Supplier dataset</param>
        /// <param name="supplierGuid">Supplier GUID for specific product</param>
        /// <param name="itemGuid">Item/Category GUID</param>
        /// <returns></returns>
        public static bool IsRevitUpdateEnabledForItem(SupplierDataset dataset, string supplierGuid, string itemGuid)
        {
            // After the GUID mapping, an item with that GUID is tested first, then a category. The
            // CADSoftware.Revit bit of CADPlatformsUpdateEnabled decides, and a null field or an
            // unknown GUID gives false.
            SystemExtension.MapExternalGuid(supplierGuid, dataset, ref itemGuid);

            var product = dataset.Items.FirstOrDefault(x => x.GUID == itemGuid);
            if (product != null)
            {
                if (product.IsCADPlatformsUpdateEnabledNull()) return false;
                if ((product.CADPlatformsUpdateEnabled & (int)ConstsAndEnums.CADSoftware.Revit) == 0) return false;
                return true;
            }

            var category = dataset.Categories.FirstOrDefault(x => x.GUID == itemGuid);
            if(category != null)
            {
                if (category.IsCADPlatformsUpdateEnabledNull()) return false;
                if ((category.CADPlatformsUpdateEnabled & (int)ConstsAndEnums.CADSoftware.Revit) == 0) return false;
                return true;
            }
            return false;
        }

        public static List<string> GetExcludedPlatforms(string supplierGUID)
        {
            // Reads InstalledPlatforms.txt in the supplier folder without the workingfolder step.
            // Each line not ending in "true" contributes its text up to the first space. Example:
            // "Name false" adds "Name", while "Name true" adds nothing. On any error the entries
            // collected so far, possibly none, are returned.
            List<string> excluded = new List<string>();

            try
            {
                String folderpath = VeldeVo.FileHelpers.PathCombine(GetPublicDataFolderPath("SolriTia", "SolriTia"), @"Suppliers\" + supplierGUID+@"\InstalledPlatforms.txt");
                if (File.Exists(folderpath))
                {
                    foreach (string str in File.ReadLines(folderpath))
                    {
                        if (!str.EndsWith("true"))
                        {
                            excluded.Add(str.Split(new char[] { ' ' }).First());
                        }
                    }
                }
            }
            catch
            {
            }
            return excluded;
        }
        #endregion
    }

}
