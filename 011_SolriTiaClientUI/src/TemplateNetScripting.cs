/*
 * Serves supplier library data from typed datasets to a web page and turns requests from that page
 * into work for the main application. Many getters read the current supplier's SupplierDataset and
 * SolriTiaDataset, convert rows to template-engine models through the ToTE overloads, and return
 * JSON strings. Actions such as opening, inserting or selecting an item are not run here; they are
 * queued on ThreadMessageHandler.MessageQueue, tagged with the owner window GUID. setSupplierGUID,
 * or the setSupplierDataset and setSolriTiaDataset setters, must run before the dataset-reading
 * methods. CreateAlternatives is the central pipeline: it loads property values, filters
 * attachments by version, language, file name and value-list rules, and turns each remaining
 * attachment into Alternative entries sorted for the host software.
 */
using CefSharp;
using log4net.Core;
using MyLibrary;
using SolriTia.CADTools;
using SolriTia.PDFTools;
using SolriTia.TemplateEngine.Models;
using ElreRia;
using VeldeVo;
using DaldeVo;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Forms;

namespace SolriTia.ClientUI
{
    public class TemplateNetScripting
    {
        /// <summary>
        /// Values for the two update flags below. Both start as Undefined, and this class never
        /// assigns them after that.
        /// </summary>
        public enum BoolRequestStatus { True, False, Awaiting, Undefined }
        /// <summary>
        /// Static, so one set of window bounds is shared by every instance of this class.
        /// </summary>
        public static double WindowLeft;
        public static double WindowTop;
        public static double WindowWidth;
        public static double WindowHeight;

        #region Private fields

        /// <summary>
        /// Instance GUID of the SupplierWindow that owns the current supplier. Every
        /// ActionInformation queued in this class carries it as its first argument. The full
        /// constructor sets it to null, and setSupplierGUID fills it from the window.
        /// </summary>
        private string _ownerWindowGUID;
        private CADData _caddata;
        private SupplierDataset _supplierdataset;
        private SolriTiaDataset _solritiadataset;
        private LibrarySettings _librarysettingsdataset;
        private PropertyValues _usereditedpropertyvalues;
        /// <summary>
        /// Host version. filterAttachmentsByRules compares it against attachment SoftwareVersion
        /// values, and IsAlternativeSupportedBy compares it against 2018 for the Bricscad rule.
        /// </summary>
        private decimal _softwareVersion;
        private UserSettings _usersettings;
        bool htmlReady = false;
        /// <summary>
        /// The supplier whose datasets are loaded. setSupplierGUID changes it together with the
        /// datasets, owner GUID and web root. setSimpleSupplierGUID changes only this value and
        /// loads nothing.
        /// </summary>
        private string supplierGUID;
        private string nodeGUID;
        private string supplierWebRoot;
        private string preselectedItemGuid;
        private string selectedModule;
        private string moduleCellValue;
        /// <summary>
        /// JSON of the last TemplatePageDefinition given to setPartialPageDefinition.
        /// getPartialPageDefinition returns it as stored.
        /// </summary>
        private string partialPageDefinition;
        private Random rand = new Random();
        /// <summary>
        /// Stays Browser when the parameterless constructor is used. The full constructor replaces
        /// it with the host passed in.
        /// </summary>
        private ConstsAndEnums.CADSoftware _cadSoftware = ConstsAndEnums.CADSoftware.Browser;
        /// <summary>
        /// Shared serializer for most JSON in this class, with MaxJsonLength raised above the
        /// library default. The places that build a new JavaScriptSerializer (pollAlternatives,
        /// pollAlternativesFilterByCategory and getSupplierProperties) use the default limit
        /// instead.
        /// </summary>
        private JavaScriptSerializer js = new JavaScriptSerializer() { MaxJsonLength = 86753090 };
        private String itemInProgress = "";
        private String _supplierGUID;
        /// <summary>
        /// Taken by the Task.Run workers in getCategoryAllAlternatives and
        /// CreateCategoryAllAlternatives. It wraps the whole CreateAlternatives call, so those
        /// calls run one at a time even though each one starts on its own task. This also keeps the
        /// shared _propertyValuesWithInfos and the window's SelectedItemGUID from being changed by
        /// two calls at once.
        /// </summary>
        private readonly object alternativesLock = new object();
        private String solritiaDataFolder = Helpers.GetPublicSolritiaDataFolderPath();
        public bool alternativesReady = false;
        /// <summary>
        /// The poll methods treat the alternatives as ready only when the request and response ids
        /// are equal. Both start at -1, so a poll made before any request returns data. This class
        /// reads the two ids but never assigns them.
        /// </summary>
        public int alternativeRequestId = -1;
        public int alternativeResponseId = -1;
        public List<Alternative> alternatives = new List<Alternative>();
        public Dictionary<string, string> supplierCategoriesPropValInfos = new Dictionary<string, string>();
        /// <summary>
        /// Property-value groups for the item last loaded by getSupplierItem, getSupplierCategory,
        /// their '2' variants or CreateAlternatives. GetModifiedPropertyValues reads this field
        /// instead of taking the groups as a parameter. For that reason each caller loads the field
        /// just before calling it, and each later load replaces it for every caller.
        /// </summary>
        public List<List<PropertyValueInfo>> _propertyValuesWithInfos;

        #endregion

        #region Scripting related objects

        public BoolRequestStatus libraryUpdateAvailable = BoolRequestStatus.Undefined;
        public BoolRequestStatus softwareUpdateAvailable = BoolRequestStatus.Undefined;
        public Dictionary<string, string> supplierCategories = new Dictionary<string, string>();
        /// <summary>
        /// getCatChildItemsWithProp reads this cache by category GUID. serializeObj copies its
        /// entries as JSON into supplierCategories under the same keys. Nothing in this class adds
        /// entries to it.
        /// </summary>
        public Dictionary<string, CategoryTemplate> supplierCategory = new Dictionary<string, CategoryTemplate>();
        /// <summary>
        /// Kept apart from _usereditedpropertyvalues. GetModifiedPropertyValues reads only the
        /// private field that the constructor sets.
        /// </summary>
        public PropertyValues UserEditedPropertyValues = new PropertyValues();

        #endregion

        public bool isNewUI()
        {
            return true;
        }
        /// <summary>
        /// Keeps the references it is given, without copying them, and clears the supplier-specific
        /// state. setSupplierGUID or the dataset setters must be called before any method that
        /// reads _supplierdataset or _solritiadataset.
        /// </summary>
        public TemplateNetScripting(CADData caddata, LibrarySettings librarysettingsdataset, PropertyValues usereditedpropertyvalues, ConstsAndEnums.CADSoftware cadSoftware, decimal softwareVersion, UserSettings usersettings)
        {
            _caddata = caddata;
            _librarysettingsdataset = librarysettingsdataset;
            _usereditedpropertyvalues = usereditedpropertyvalues;
            _cadSoftware = cadSoftware;
            _softwareVersion = softwareVersion;
            _usersettings = usersettings;

            _ownerWindowGUID = null;
            _supplierdataset = null;
            _solritiadataset = null;
        }

        /// <summary>
        /// Leaves the datasets, the settings and _usereditedpropertyvalues null and _cadSoftware at
        /// Browser. The setters must supply a dataset before this instance is used.
        /// </summary>
        public TemplateNetScripting()
        {
        }

        /// <summary>
        /// When true, CreateAlternatives replaces each dmd alternative with one 'Loading...'
        /// placeholder instead of expanding it into its exported files. Starts false.
        /// </summary>
        bool DMDNotInitialized = false;
        /// <summary>
        /// When true, CreateAlternatives and createAlternative either relabel clickable
        /// alternatives as 'Update' or drop them, depending on Helpers.IsRevitUpdateEnabledForItem.
        /// </summary>
        public bool updateMode = false;

        /// <summary>
        /// Looks the GUID up as an item first and then as a category, and returns that row's
        /// UsingTemplates flag. A row whose flag is null is passed over, so a category can still
        /// answer for a GUID. An empty argument falls back to the selected item of the current
        /// supplier window. Returns false when nothing matches or no GUID is known.
        /// </summary>
        public bool usingTemplate(string guid = "")
        {
            if (String.IsNullOrEmpty(guid)) guid = getSelectedItemGUID();

            if (!String.IsNullOrEmpty(guid))
            {
                SupplierDataset.ItemsRow itemsRow = _supplierdataset.Items.FindByGUID(guid);
                if (itemsRow != null && !itemsRow.IsUsingTemplatesNull()) return itemsRow.UsingTemplates;

                SupplierDataset.CategoriesRow categoriesRow = _supplierdataset.Categories.FindByGUID(guid);
                if (categoriesRow != null && !categoriesRow.IsUsingTemplatesNull()) return categoriesRow.UsingTemplates;
            }

            return false;
        }

        /// <summary>
        /// Given a supplier GUID, SupplierScope switches to that supplier for the lookup and
        /// switches back when the using block ends. Returns null when no SupplierWindow is
        /// registered for the supplier.
        /// </summary>
        public string getSelectedItemGUID(string supplierGUID_ = null)
        {
            using (new SupplierScope(this, supplierGUID_))
            {
                SupplierWindow supWin = MainWindow.GetSupplierWindow(supplierGUID);
                if (supWin != null) return supWin.SelectedItemGUID;
            }

            return null;
        }

        /// <summary>
        /// Collects alternatives for every item whose parent is a category row and appends them to
        /// the public alternatives list, using the supplierGUID field. Items are cut into chunks of
        /// Count/4+1; for example, 10 items give chunks of 3, 3, 3 and 1. A task is still started
        /// per item, and each task holds alternativesLock for its whole CreateAlternatives call.
        /// The tasks take the lock in no set order, so the list is not guaranteed to follow item
        /// order.
        /// </summary>
        public async Task getCategoryAllAlternatives()
        {
            var tasks = new List<Task>();
            var bagalts = new List<Alternative>();

            var ilist = new List<SupplierDataset.ItemsRow>();

            // Walks the categories and collects each category's items, so ilist holds items
            // grouped by category. An item whose ParentCategoryGUID matches no category row is not
            // included.
            _supplierdataset.Categories.ToList().ForEach(y => ilist.AddRange(_supplierdataset.Items
                    .Where(x => x.ParentCategoryGUID.Equals(y.GUID))
                    .ToList()));

            foreach (var itemlist in TemplateNetScripting.SplitList<SupplierDataset.ItemsRow>(ilist, Convert.ToInt32((ilist.Count) / 4 + 1)).ToList())
            {
                foreach (var item in itemlist)
                {

                    // item is a fresh variable on each foreach pass, so each task captures its own
                    // row.
                    tasks.Add(Task.Run(() =>
                {
                    lock (alternativesLock)
                    {
                        alternatives.AddRange(CreateAlternatives(supplierGUID, item.GUID, false, false, ""));
                    }
                }));
                }

            }
            // Completes when every item's task has finished. An exception thrown inside a task
            // surfaces here.
            await Task.WhenAll(tasks);
        }

        /// <summary>
        /// Returns alternatives for the direct child items of one category. The supplierGUID
        /// parameter hides the field of the same name. With more than 100 items, the list is cut
        /// into chunks of Count/4; 101 items give chunks of 25, 25, 25, 25 and 1, so five tasks.
        /// Each task runs its chunk, with CreateAlternatives serialized by alternativesLock. With
        /// 100 or fewer items, the work runs in item order on the caller's thread.
        /// </summary>
        public async Task<List<Alternative>> CreateCategoryAllAlternatives(string supplierGUID, string itemOrCatGUID)
        {
            EnumerableRowCollection<SupplierDataset.ItemsRow> items = _supplierdataset.Items.Where(x => x.ParentCategoryGUID.Equals(itemOrCatGUID));
            var tasks = new List<Task>();
            List<Alternative> ats = new List<Alternative>();
            if (items.Count() > 100)
            {
                foreach (var itemlist in TemplateNetScripting.SplitList<SupplierDataset.ItemsRow>(items.ToList(), Convert.ToInt32((items.ToList().Count) / 4)).ToList())
                {
                    tasks.Add(Task.Run(() =>
                    {
                        foreach (SupplierDataset.ItemsRow item in itemlist)
                        {
                            lock (alternativesLock)
                            {
                                ats.AddRange(CreateAlternatives(supplierGUID, item.GUID, false, false, ""));
                            }
                        }
                    }));
                }
                await Task.WhenAll(tasks);
            }
            else
            {
                foreach (SupplierDataset.ItemsRow item in items)
                {
                    ats.AddRange(CreateAlternatives(supplierGUID, item.GUID, false, false, ""));
                }
            }

            return ats;
        }

        /// <summary>
        /// index points into the public alternatives list as last filled, and an index past its end
        /// is ignored. The opening itself happens where the message queue is processed; the
        /// Alternative object is passed along with the action.
        /// </summary>
        public void openAttachment(int index)
        {
            if (index >= alternatives.Count)
                return;

            Alternative alt = alternatives[index];

            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(_ownerWindowGUID, ActionInformation.Actions.OpenItem, alt));
        }

        public void insertAttachment(int index)
        {
            if (index >= alternatives.Count)
                return;

            Alternative alt = alternatives[index];

            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(_ownerWindowGUID, ActionInformation.Actions.InsertItem, alt));
        }
        /// <summary>
        /// Returns '' while the request and response ids differ, which is how the caller learns the
        /// list is not ready yet. Otherwise it returns a JSON array built from a new list copied
        /// from alternatives.
        /// </summary>
        public string pollAlternatives()
        {
            if (alternativeRequestId == alternativeResponseId)
            {
                return new JavaScriptSerializer().Serialize(new List<Alternative>(alternatives));
            }
            else
            {
                return "";
            }


        }
        /// <summary>
        /// Keeps the alternatives whose ItemGUID belongs to a direct child item of the given
        /// category, in item order and then in list order. A null entry fails the ?. test and is
        /// skipped. The filtering runs even when the ids differ, but the result is returned only
        /// when they match.
        /// </summary>
        public string pollAlternativesFilterByCategory(string parentCategoryGUID)
        {
            var items = _supplierdataset.Items.Where(x => x.ParentCategoryGUID.Equals(parentCategoryGUID));
            var bagalts = new List<Alternative>();
            if (alternatives.Count > 0)
            {
                foreach (SupplierDataset.ItemsRow item in items)
                {
                    lock (bagalts)
                    {
                        // A new copy of alternatives is taken for each item, so an append made by
                        // another task during this loop is seen by the later items.
                        bagalts.AddRange(new List<Alternative>(alternatives).Where(x => x?.ItemGUID.Equals(item.GUID) == true));
                    }
                }
            }
            if (alternativeRequestId == alternativeResponseId)
            {
                return new JavaScriptSerializer().Serialize(bagalts);
            }
            else
            {
                return "";
            }


        }
        public void setModule(string module)
        {
            selectedModule = module;
        }

        public void setModuleCell(string cell)
        {
            moduleCellValue = cell;
        }

        public string getModuleCellValue(){
            return moduleCellValue;
        }

        public string getSelectedModule(){
            return selectedModule;
        }

        public void setSupplierDataset(SupplierDataset supplierdataset)
        {
            _supplierdataset = supplierdataset;
        }

        public void setSolriTiaDataset(SolriTiaDataset solriTiaDataset)
        {
            _solritiadataset = solriTiaDataset;
        }

        public void setSimpleSupplierGUID(string GUID)
        {
            supplierGUID = GUID;
        }

        /// <summary>
        /// Stores each category template as JSON under the same key. A key that is already present
        /// keeps its earlier JSON, even if the template has changed since.
        /// </summary>
        private void serializeObj()
        {
            foreach (var item in supplierCategory)
            {
                if (!supplierCategories.ContainsKey(item.Key))
                {
                    supplierCategories.Add(item.Key, js.Serialize(item.Value));
                }
            }
        }

        /// <summary>
        /// Switches the whole supplier context: the datasets, owner window GUID and web root all
        /// come from the SupplierWindow registered for GUID. The same GUID, or a GUID with no
        /// window, leaves everything unchanged. SupplierScope relies on that when it restores a
        /// supplier.
        /// </summary>
        public void setSupplierGUID(string GUID)
        {
            if (supplierGUID == GUID)
                return;

            SupplierWindow supWin = MainWindow.GetSupplierWindow(GUID);
            if (supWin == null)
                return;

            supplierGUID = GUID;
            _solritiadataset = supWin._solritiadataset;
            _supplierdataset = supWin._supplierdataset;
            _ownerWindowGUID = supWin.InstanceGUID;

            // The web root is the folder that holds the supplier's HTML front page. The chain is
            // Supplier row, HTMLFileGUID, Files row, FolderGUID, full folder path. The supplier
            // row and the file row must both exist.
            supplierWebRoot = Helpers.GetFullFolderPathOnDisk(
                _supplierdataset,
                _supplierdataset.Files.FindByGUID(
                    _supplierdataset.Supplier.FindByGUID(supplierGUID).HTMLFileGUID).FolderGUID);

        }

        public void StartGenerating()
        {

        }

        public void setNodeGUID(string GUID)
        {
            nodeGUID = GUID;
        }

        /// <summary>
        /// The argument is cast to string, so a value of another type from the caller throws
        /// InvalidCastException. Returns MainWindow's localized text for that word.
        /// </summary>
        public string getTranslatedText(object nativeword)
        {
            MainWindow.getLocalizedText((string)nativeword);
            return MainWindow.getLocalizedText((string)nativeword);
        }

        /// <summary>
        /// Builds the JSON the page uses for the supplier header, page list, group filter, version
        /// notes and info tab. Throws when supplierGUID was never set. The Supplier table is read
        /// through First(), so the dataset is expected to hold a supplier row. The SolriTia row is
        /// optional, and when it is missing the name, website and long description fall back to the
        /// supplier row, '#' and ''.
        /// </summary>
        public string getSupplierProperties()
        {
            if (supplierGUID == null)
            {
                throw new Exception("Supplier GUID was never passed to the browser object.");
            }
            var supplierrow = _supplierdataset.Supplier.First();
            var solritiarow = _solritiadataset.Suppliers.FindByGUID(supplierGUID);
            var pages = _supplierdataset.Pages;
            // One entry per Pages row, with HTML and image paths resolved on disk. Own pages carry
            // null where build-up pages carry BUGUID, and false in the last position, which only
            // the BuildUps entry sets to true.
            var ret = _supplierdataset.Pages.Select(p => new supplierPageProperties(
                            p.Name,
                            p.Index,
                            Helpers.GetFullFilePathOnDisk(_supplierdataset, p.HTMLFileGUID),
                            Helpers.GetFullFilePathOnDisk(_supplierdataset, p.ImageFileGUID),
                            null,
                            p.PlainBrowserInstance,
                            p.PlainInstanceUrl,
                            false
                  )).ToList();
            supplierProperties sprop = new supplierProperties();
            List<string> groups = _supplierdataset.Groups.Select(g => g.Name).ToList();
            sprop.supplierGUID = supplierGUID;
            // The SolriTia dataset entry, when present, wins for name, website and description.
            sprop.name = (solritiarow == null) ? supplierrow.Name : solritiarow.Name;
            // The link becomes '#' when there is no SolriTia row or when its hyperlink column is
            // null.
            sprop.website = (solritiarow == null) ? "#" : (solritiarow.IsSupplierHyperlinkNull()) ? "#" : solritiarow.SupplierHyperlink;
            sprop.pages = ret;
            sprop.webrootFolder = supplierWebRoot;
            sprop.frontpage = Helpers.GetFullFilePathOnDisk(_supplierdataset, supplierrow.HTMLFileGUID);
            sprop.logoPath = Helpers.GetFullFilePathOnDisk(_supplierdataset, supplierrow.LogoImageFileGUID);
            // The same group list is passed twice. The label falls back to 'Filter' when
            // FilteringOFFText is null.
            sprop.groupFilter = new groupFilter((supplierrow.IsFilteringOFFTextNull() ? "Filter" : supplierrow.FilteringOFFText), "Show all", groups, groups);
            // Keeps the 15 newest notes for this supplier, each date converted to local time and
            // written as a short date string.
            sprop.versionHistory = _supplierdataset.VersionHistory.Where(v => v.SupplierGUID == supplierGUID).OrderByDescending(v => v.Date).Select(v =>
            {
                DateTime t = v.Date;
                return new versionNoteProperties(t.ToLocalTime().ToShortDateString(), v.Note);
            }).Take(15).ToList();

            // With no override page, the contact fields are copied and each null column becomes
            // ''. With an override page, only that page's file name is sent, cut after the last
            // '/' or '\'. For example, a path ending in 'info\about.html' gives 'about.html'.
            if (supplierrow.IsOverriddeInfoPageNull() || supplierrow.OverriddeInfoPage == "")
            {
                sprop.overrideInfoPage = false;
                sprop.companyName = (supplierrow.IsCompanyNameNull()) ? "" : supplierrow.CompanyName;
                sprop.longDescription = (solritiarow == null) ? "" : (solritiarow.IsLongDescriptionNull()) ? "" : solritiarow.LongDescription;
                sprop.address = (supplierrow.IsAddressNull()) ? "" : supplierrow.Address;
                sprop.fax = (supplierrow.IsFaxNull()) ? "" : supplierrow.Fax;
                sprop.phone = (supplierrow.IsTelephoneNull()) ? "" : supplierrow.Telephone;
                sprop.email = (supplierrow.IsEmailNull()) ? "" : supplierrow.Email;
                sprop.contactPerson = (supplierrow.IsContactPersonNull()) ? "" : supplierrow.ContactPerson;
                sprop.facebook = (supplierrow.IsFacebookLinkNull()) ? "" : supplierrow.FacebookLink;
                sprop.linkedIn = (supplierrow.IsLinkedinLinkNull()) ? "" : supplierrow.LinkedinLink;
                sprop.twitter = (supplierrow.IsTwitterLinkNull()) ? "" : supplierrow.TwitterLink;
                sprop.youtube = (supplierrow.IsYoutubeLinkNull()) ? "" : supplierrow.YoutubeLink;
            } else {
                sprop.overrideInfoPage = true;
                var orPage = Helpers.GetFullFilePathOnDisk(_supplierdataset, supplierrow.OverriddeInfoPage).Split('/').Last().Split('\\').Last();
                sprop.overridingPagePath = orPage;
            }
            
            // Singles[0] must exist. A null ShowTutorial counts as true, so the tutorial shows
            // until it is explicitly turned off.
            sprop.showTutorial = _usersettings.Singles[0].IsShowTutorialNull() || _usersettings.Singles[0].ShowTutorial;

            // When this supplier is not the build-up library and a window for the build-up library
            // is open, the page list is rebuilt. It holds a 'BuildUps' entry at index 1, then each
            // build-up page at its Index plus 2, then this supplier's own pages at their Index
            // plus 3. For example, a build-up page with Index 0 becomes 2, and an own page with
            // Index 0 becomes 3.
            var BUGUID = "Supplier_BuildUp";
            if (supplierGUID != BUGUID)
            {
                var buSupWin = MainWindow.GetSupplierWindow(BUGUID);
                if (buSupWin != null)
                {
                    sprop.pages = new List<supplierPageProperties>();
                    int index = 1;
                    var p = new supplierPageProperties("BuildUps", index++, "", "", BUGUID, false, "", true);
                    sprop.pages.Add(p);
                    foreach (SupplierDataset.PagesRow pr in buSupWin._supplierdataset.Pages)
                    {
                        supplierPageProperties pp = new supplierPageProperties(
                            pr.Name,
                            pr.Index + index,
                            Helpers.GetFullFilePathOnDisk(buSupWin._supplierdataset, pr.HTMLFileGUID),
                            Helpers.GetFullFilePathOnDisk(buSupWin._supplierdataset, pr.ImageFileGUID),
                            BUGUID,
                            false,
                            "",
                            false
                            );
                        sprop.pages.Add(pp);
                        // The BuildUps entry copies iconPath from the first build-up page whose
                        // iconPath is not empty. After that its icon is no longer empty, so later
                        // pages do not replace it.
                        if (String.IsNullOrEmpty(p.iconPath))
                        {
                            p.iconPath = pp.iconPath;
                        }
                            
                    };
                    // index is 2 after the BuildUps entry took 1. Raising it to 3 moves the own
                    // pages past the build-up pages. The shift is written into the same objects
                    // held in ret.
                    index++;
                    foreach (var pr in ret)
                    {
                        pr.index = pr.index + index;
                        sprop.pages.Add(pr);
                    }
                }
            }

            return new JavaScriptSerializer().Serialize(sprop);
        }

        /// <summary>
        /// Builds one list of PropertyValueInfo per property type for an item, sorted by the two
        /// comparers, and appends external properties last when asked. Each value starts from its
        /// PropertyValues row and is replaced by the first matching OverriddenPropertyValues row
        /// for itemguid. OriginalValue then records that result. Values with an unknown property
        /// type end up together in the group keyed ''.
        /// </summary>
        public static List<List<PropertyValueInfo>> GetPropertyValuesWithInfo(SupplierDataset supplierdataset, SolriTiaDataset solritiadataset, string itemguid, string language, bool getExternalProperties = false)
        {
            List<SupplierDataset.PropertyValuesRow> propertyvaluerows = Helpers.GetAllItemProperties(supplierdataset, itemguid, language);
            Dictionary<string, SolriTiaDataset.UnitsRow> unitHelperarray = new Dictionary<string, SolriTiaDataset.UnitsRow>();
            // Lookups keyed by GUID. Dictionary.Add throws if the SolriTia dataset holds two rows
            // with the same GUID.
            foreach (SolriTiaDataset.UnitsRow unitrow in solritiadataset.Units)
            {
                unitHelperarray.Add(unitrow.GUID, unitrow);
            }

            Dictionary<string, SolriTiaDataset.PropertyTypesRow> propTypeHelperArray = new Dictionary<string, SolriTiaDataset.PropertyTypesRow>();
            foreach (SolriTiaDataset.PropertyTypesRow row in solritiadataset.PropertyTypes)
            {
                propTypeHelperArray.Add(row.GUID, row);
            }

            Dictionary<string, List<PropertyValueInfo>> returneddic = new Dictionary<string, List<PropertyValueInfo>>();
            foreach (SupplierDataset.PropertyValuesRow valuerow in propertyvaluerows)
            {
                PropertyValueInfo valueinfo = new PropertyValueInfo();
                string ptGUID = "";
                EnumerableRowCollection<SupplierDataset.PropertiesRow> fproprows =
                    from supplierdb_propertiesrow in supplierdataset.Properties.Cast<SupplierDataset.PropertiesRow>()
                    where supplierdb_propertiesrow.GUID == valuerow.PropertyGUID
                    select supplierdb_propertiesrow;

                // A value whose PropertyGUID has no Properties row is dropped from every group.
                if (fproprows.Count() <= 0) continue;

                //should have only 1 row coming out of the query because the guid should be unique but still take just the first row
                SupplierDataset.PropertiesRow propertyrow = fproprows.First();
                valueinfo.PropertyGUID = propertyrow.GUID;
                valueinfo.PropertyName = propertyrow.Name;
                valueinfo.PropertyValueRow = new PropertyValuesRawData(valuerow);

                //set default first final value from the datarow
                if (!valuerow.IsValueNull()) valueinfo.FinalValue = valuerow.Value;
                if (!valuerow.IsValueNull()) valueinfo.OverriddenValue = valuerow.Value;

                // A null CADPlatforms is written back as 0 into the dataset row itself, not only
                // into valueinfo.
                if (valuerow.IsCADPlatformsNull()) valuerow.CADPlatforms = 0;

                valueinfo.CADPlatforms = (ConstsAndEnums.CADSoftware)valuerow.CADPlatforms;

                if (!valuerow.IsValueListGUIDNull()) valueinfo.ValueListGUID = valuerow.ValueListGUID;

                if (!propertyrow.IsValueTypeGUIDNull()) valueinfo.ValueTypeGUID = propertyrow.ValueTypeGUID;

                // A null or empty host-specific name falls back to the property's own name for
                // AutoCAD and Revit, but to '' for Tekla and SketchUp.
                if (!propertyrow.IsAutoCADPropertyNameNull() && propertyrow.AutoCADPropertyName != "")
                {
                    valueinfo.AutoCADPropertyName = propertyrow.AutoCADPropertyName;
                }
                else
                {
                    valueinfo.AutoCADPropertyName = valueinfo.PropertyName;
                }

                if (!propertyrow.IsRevitPropertyNameNull() && propertyrow.RevitPropertyName != "")
                {
                    valueinfo.RevitPropertyName = propertyrow.RevitPropertyName;
                }
                else
                {
                    valueinfo.RevitPropertyName = valueinfo.PropertyName;
                }

                if (!propertyrow.IsTeklaPropertyNameNull() && propertyrow.TeklaPropertyName != "")
                {
                    valueinfo.TeklaPropertyName = propertyrow.TeklaPropertyName;
                }
                else
                {
                    valueinfo.TeklaPropertyName = "";
                }

                if (!propertyrow.IsSketchUpPropertyNameNull() && propertyrow.SketchUpPropertyName != "")
                {
                    valueinfo.SketchUpPropertyName = propertyrow.SketchUpPropertyName;
                }
                else
                {
                    valueinfo.SketchUpPropertyName = "";
                }

                //check if overridden property value exists
                List<SupplierDataset.OverriddenPropertyValuesRow> overriddenrows = new List<SupplierDataset.OverriddenPropertyValuesRow>();
                // Every OverriddenPropertyValues row is scanned for each value, matching on both
                // item GUID and property GUID. Only the first match is used.
                foreach (SupplierDataset.OverriddenPropertyValuesRow orow in supplierdataset.OverriddenPropertyValues)
                {
                    if (orow.ParentGUID == itemguid && orow.PropertyGUID == valuerow.PropertyGUID)
                    {
                        overriddenrows.Add(orow);
                    }
                }

                valueinfo.IsValueOverridden = false;
                if (overriddenrows.Count > 0)
                {
                    SupplierDataset.OverriddenPropertyValuesRow overriddenvalue = overriddenrows.First();
                    valueinfo.FinalValue = overriddenvalue.Value; //overwrite with overriden value
                    valueinfo.OverriddenValue = valueinfo.FinalValue;
                    valueinfo.IsValueOverridden = true;
                    // HideProperty is set only here, from the override row, with null counting as
                    // not hidden. A value with no override does not set it.
                    if (overriddenvalue.IsHidePropertyNull())
                    {
                        valueinfo.HideProperty = false;
                    }
                    else
                    {
                        valueinfo.HideProperty = overriddenvalue.HideProperty;
                    }
                }

                //change to override hiding
                if (!valuerow.IsUIEditingModeNull() && valuerow.UIEditingMode == (int)PropertyValuesStatics.UIEditingModes.onlyCalculated)
                {
                    valueinfo.HideProperty = true;
                }

                if (!valuerow.IsUnitGUIDNull() && unitHelperarray.ContainsKey(valuerow.UnitGUID))
                {
                    valueinfo.UnitName = unitHelperarray[valuerow.UnitGUID].Name;
                    valueinfo.UnitGUID = valuerow.UnitGUID;
                    double unitfactor = 1.0;
                    // Decimal commas become points before an invariant-culture parse, so '0,001'
                    // gives 0.001. If parsing fails, TryParse writes 0 into unitfactor, replacing
                    // the 1.0 it started with.
                    double.TryParse(unitHelperarray[valuerow.UnitGUID].Factor.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out unitfactor);
                    valueinfo.UnitFactor = unitfactor;
                }

                if (!propertyrow.IsPropertyTypeGUIDNull() && propTypeHelperArray.ContainsKey(propertyrow.PropertyTypeGUID))
                {
                    // ptGUID ends up holding the property type's Name rather than its GUID, and
                    // that name is the grouping key. Properties with no known type keep '' and
                    // share one group.
                    ptGUID = propTypeHelperArray[propertyrow.PropertyTypeGUID].Name;
                    valueinfo.PropertyTypeName = ptGUID;
                    valueinfo.PropertyTypeGUID = propertyrow.PropertyTypeGUID;
                    valueinfo.PropertyTypeIndex = propTypeHelperArray[propertyrow.PropertyTypeGUID].Index;
                    if (!valuerow.IsIndexNull()) valueinfo.PropertyIndex = valuerow.Index;
                }

                if (!returneddic.ContainsKey(ptGUID)) returneddic.Add(ptGUID, new List<PropertyValueInfo>());
                if (!valuerow.IsBelongsToTableViewNull()) valueinfo.BelongsToTableView = valuerow.BelongsToTableView;
                else valueinfo.BelongsToTableView = false;
                // Set after the override step, so OriginalValue holds the overridden value when
                // there is one, not the raw dataset value. GetModifiedPropertyValues reads
                // dropdown options from this field.
                valueinfo.OriginalValue = valueinfo.FinalValue;
                returneddic[ptGUID].Add(valueinfo);
            }

            List<List<PropertyValueInfo>> returnedlist = new List<List<PropertyValueInfo>>();
            foreach (var group in returneddic.Values)
            {
                group.Sort(new PropertyValueInfoComparer());
                returnedlist.Add(group);
            }
            // Groups are sorted after their members, so the group order does not depend on the
            // order in which the values were read.
            returnedlist.Sort(new PropertyTypeIndexComparer());

            //get external propertyvalues from the ISystemExtension object
            if (getExternalProperties)
            {
                // Appended after sorting, so these values always come last, as one extra group. A
                // missing extension or a null result adds nothing.
                List<PropertyValueInfo> epvs = SystemExtension.Get(supplierdataset)?.GetPropertyValues(itemguid);
                if (epvs != null)
                {
                    returnedlist.Add(epvs);
                }
            }
            

            return returnedlist;
        }


        /// <summary>
        /// A null value becomes ''; any other value is converted with ToString and queued with the
        /// owner window GUID. propertyname must be a string, or the cast throws.
        /// </summary>
        public void setPropertyValue(object propertyname, object value)
        {
            if (value == null) value = "";
            var pname = (string)propertyname;
            var pvalue = value.ToString();
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(_ownerWindowGUID, ActionInformation.Actions.SetPropertyValue, pname, pvalue));
        }

        public string getSolritiaDataFolder()
        {
            return solritiaDataFolder;
        }

        public string getGivenNodeGUID()
        {
            return nodeGUID;
        }

        /// <summary>
        /// Returns the raw text of the supplier's page-definition file, or '' when there is no
        /// path, no file or no content.
        /// </summary>
        public string getPageDefinition()
        {
            string pagedeffilepath = Helpers.GetSupplierPageDefFile(supplierGUID, false);
            if (!String.IsNullOrEmpty(pagedeffilepath) && File.Exists(pagedeffilepath))
            {
                var pagedef = File.ReadAllText(pagedeffilepath);
                if (!String.IsNullOrEmpty(pagedef)) return pagedef;
                else return "";
            }
            else return "";
        }

        /// <summary>
        /// Has three kinds of empty result. No path or no file gives null. An empty file gives an
        /// empty list. A file whose LibraryTemplate has no TemplatePageDefinition also reaches the
        /// final null.
        /// </summary>
        public List<TemplateEngine.Models.TemplatePageDefinition> getPageDefinitionAsTPD()
        {
            string pagedeffilepath = Helpers.GetSupplierPageDefFile(supplierGUID, false);
            if (!String.IsNullOrEmpty(pagedeffilepath) && File.Exists(pagedeffilepath))
            {
                var pagedef = File.ReadAllText(pagedeffilepath);
                if (!String.IsNullOrEmpty(pagedef))
                {
                    var lt = js.Deserialize<TemplateEngine.Models.LibraryTemplate>(pagedef);
                    if (lt.TemplatePageDefinition != null) return lt.TemplatePageDefinition;
                }
                else
                    return new List<TemplateEngine.Models.TemplatePageDefinition>();
            }
            return null;
        }

        /// <summary>
        /// A missing or empty file gives a new, empty LibraryTemplate rather than null. A file that
        /// is not valid JSON makes Deserialize throw.
        /// </summary>
        public TemplateEngine.Models.LibraryTemplate getPageDefinitionAsLT()
        {
            string pagedeffilepath = Helpers.GetSupplierPageDefFile(supplierGUID, false);
            if (!String.IsNullOrEmpty(pagedeffilepath) && File.Exists(pagedeffilepath))
            {
                var pagedef = File.ReadAllText(pagedeffilepath);
                if (!String.IsNullOrEmpty(pagedef))
                {
                    return js.Deserialize<TemplateEngine.Models.LibraryTemplate>(pagedef);
                }
                else
                    return new TemplateEngine.Models.LibraryTemplate();
            }
            return new TemplateEngine.Models.LibraryTemplate();
        }

        public string getSupplierGUID()
        {
            return supplierGUID;
        }

        public void setPartialPageDefinition(TemplatePageDefinition pagedef)
        {
            partialPageDefinition = js.Serialize(pagedef);
        }

        /// <summary>
        /// The index is sent as a string, and nothing here checks it against any list.
        /// </summary>
        public void selectItemWithIndex(int index)
        {
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(_ownerWindowGUID, ActionInformation.Actions.SetSelectedItemWithIndex, index.ToString()));
        }
        /// <summary>
        /// The scope makes _ownerWindowGUID belong to the given supplier while the action is queued
        /// and then switches back. A non-string itemGUID queues nothing.
        /// </summary>
        public void setSelectedItemGUID(object itemGUID, string supplierGUID = null)
        {
            using (new SupplierScope(this, supplierGUID))
            {
                if (itemGUID is string)
                    ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(_ownerWindowGUID, ActionInformation.Actions.SetSelectedItemGUID, (string)itemGUID));
            }
        }



        /// <summary>
        /// Queues the same action as setSelectedItemGUID, but always for the current supplier
        /// window.
        /// </summary>
        public void selectItemWithGUID(object itemguid = null)
        {
            if (itemguid != null && itemguid is string)
            {
                ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(_ownerWindowGUID, ActionInformation.Actions.SetSelectedItemGUID, (string)itemguid));
            }
        }

        public String GetSupplierPath()
        {
            return Helpers.GetSupplierFolderPath(supplierGUID);
        }

        /// <summary>
        /// Creates one item row per entry of SupplierItemData.json in the supplier folder; each key
        /// becomes the item name and its inner dictionary maps property names to values. For each
        /// value defined on the category, an override row is added for the new item when the JSON
        /// has a value under that property's name. The other category values stay inherited. For
        /// example, {"A1":{"Width":"20"}} gives an item 'A1' with Width overridden to '20'.
        /// </summary>
        public void generateItems(String categoryGUID)
        {
            var obj = js.Deserialize<Dictionary<String, Dictionary<String, String>>>(File.ReadAllText(Path.Combine(Helpers.GetSupplierFolderPath(supplierGUID), "SupplierItemData.json")));
            var category = _supplierdataset.Categories.FindByGUID(categoryGUID);
            var attachment = _supplierdataset.Attachments.Where(a => a.ParentGUID.Equals(categoryGUID));

            foreach (KeyValuePair<String, Dictionary<String, String>> it in obj)
            {
                var itemId = it.Key;
                var itemObjectProperties = it.Value;
                var itemGUID = Helpers.CreateGUID();
                // Declared inside the loop, so itemIndex++ passes 0 for every generated row.
                var itemIndex = 0;
                // Every generated item points to the Files row named 'Item level.html'. First
                // throws InvalidOperationException when there is no such row.
                var itemLHtmlGUID = _supplierdataset.Files.Where(z => z.Filename.Equals("Item level.html")).First().GUID;
                var pvs = _supplierdataset.PropertyValues.Where(x => x.ParentGUID.Equals(categoryGUID)).ToList();

                var itemRow = _supplierdataset.Items.AddItemsRow(
                                Helpers.CreateGUID(),
                                itemId,
                                "",
                                categoryGUID,
                                itemLHtmlGUID,
                                itemIndex++,
                                Int32.MaxValue,
                                false,
                                "",
                                "",
                                "",
                                false,
                                "",
                                "",
                                "",
                                false,
                                false,
                                true,
                                false,
                                0,
                                false,
                                false);


                foreach (var pv in pvs)
                {
                    // The property is looked up by name in the JSON, so a JSON key that matches no
                    // category-level property is not used.
                    var prop = _supplierdataset.Properties.FindByGUID(pv.PropertyGUID);
                    if (itemObjectProperties.ContainsKey(prop.Name))
                    {
                        _supplierdataset.OverriddenPropertyValues.AddOverriddenPropertyValuesRow(
                            Helpers.CreateGUID(),
                            itemRow.GUID,
                            pv.PropertyGUID,
                            itemObjectProperties[prop.Name],
                            false,
                            "",
                            false
                            );
                    }
                    else
                    {
                        continue;
                    }
                }
            }


            _supplierdataset.Items.Where(i => i.ParentCategoryGUID.Equals(categoryGUID)).Select(x => ToTE(x)).ToList();
        }

        /// <summary>
        /// Creates an item from a JSON object of property values. d[itemref] gives the item name,
        /// and every category-level value whose property name is a key in d gets an override for
        /// the new item. These rows stay in _supplierdataset after the call. writeDxfFile runs on
        /// the category's first attachment with the new item's values, and the written file is
        /// opened. A missing itemref key throws KeyNotFoundException, and a category with no
        /// attachments makes First throw.
        /// </summary>
        public void openItem(String values, String categoryGUID, String itemref, String logitemguid = "")
        {
            var d = js.Deserialize<Dictionary<String, String>>(values);

            var itemRow = _supplierdataset.Items.AddItemsRow(
                                Helpers.CreateGUID(),
                                d[itemref],
                                "",
                                categoryGUID,
                                "",
                                0,
                                Int32.MaxValue,
                                false,
                                "",
                                "",
                                "",
                                false,
                                "",
                                "",
                                "",
                                false,
                                false,
                                true,
                                false,
                                0,
                                false,
                                false);

            foreach (var pv in _supplierdataset.PropertyValues.Where(x => x.ParentGUID.Equals(categoryGUID)).ToList())
            {
                var prop = _supplierdataset.Properties.FindByGUID(pv.PropertyGUID);
                if (d.ContainsKey(prop.Name))
                {
                    _supplierdataset.OverriddenPropertyValues.AddOverriddenPropertyValuesRow(
                        Helpers.CreateGUID(),
                        itemRow.GUID,
                        pv.PropertyGUID,
                        d[prop.Name],
                        false,
                        "",
                        false
                        );
                }
                else
                {
                    continue;
                }
            }

            // Only the first group from GetPropertyValuesWithInfo is used, so properties in later
            // type groups are not passed on. ToDictionary throws ArgumentException if two
            // properties in that group share a name.
            var propertyvaluesCat = GetPropertyValuesWithInfo(_supplierdataset, _solritiadataset, itemRow.GUID, "").First()
                        .ToDictionary(x => x.PropertyName, y => y);
            var category = _supplierdataset.Categories.FindByGUID(categoryGUID);
            var attachments = _supplierdataset.Attachments.Where(a => a.ParentGUID.Equals(categoryGUID));
            MainWindow.openAttachment(MainWindow.writeDxfFile(itemRow.GUID, propertyvaluesCat, attachments.First().FileGUID, _supplierdataset), logitemguid);
        }

        /// <summary>
        /// Creates the item in the same way as openItem. The result is queued as
        /// InsertItemWithPropertyValues, carrying both the Alternative and the property dictionary,
        /// so the insertion runs where the queue is processed.
        /// </summary>
        public void insertItem(String values, String categoryGUID, String itemref, String logitemguid = "")
        {
            var d = js.Deserialize<Dictionary<String, String>>(values);

            var itemRow = _supplierdataset.Items.AddItemsRow(
                                Helpers.CreateGUID(),
                                d[itemref],
                                "",
                                categoryGUID,
                                "",
                                0,
                                Int32.MaxValue,
                                false,
                                "",
                                "",
                                "",
                                false,
                                "",
                                "",
                                "",
                                false,
                                false,
                                true,
                                false,
                                0,
                                false,
                                false);

            var pvs = _supplierdataset.PropertyValues.Where(x => x.ParentGUID.Equals(categoryGUID)).ToList();

            var category = _supplierdataset.Categories.FindByGUID(categoryGUID);
            var attachments = _supplierdataset.Attachments.Where(a => a.ParentGUID.Equals(categoryGUID));
            foreach (var pv in pvs)
            {
                var prop = _supplierdataset.Properties.FindByGUID(pv.PropertyGUID);
                if (d.ContainsKey(prop.Name))
                {
                    _supplierdataset.OverriddenPropertyValues.AddOverriddenPropertyValuesRow(
                        Helpers.CreateGUID(),
                        itemRow.GUID,
                        pv.PropertyGUID,
                        d[prop.Name],
                        false,
                        "",
                        false
                        );
                }
                else
                {
                    continue;
                }
            }

            var propertyvaluesCat = GetPropertyValuesWithInfo(_supplierdataset, _solritiadataset, itemRow.GUID, "").First()
                        .ToDictionary(x => x.PropertyName, y => y);
            // Built as a DynamoScript alternative with the Roof structural type at index 0.
            // logitemguid fills the itemOrCatGUID slot, so it becomes the alternative's ItemGUID.
            // createAlternative sets Filetype to 'pdf' when the attachment type is
            // 'atttype_textdocument' and to 'dxf' otherwise.
            var alternative = this.createAlternative(_supplierdataset, propertyvaluesCat, attachments.First(), Alternative.AlternativeTypes.DynamoScript, ConstsAndEnums.StructuralTypes.Roof, 0, logitemguid, supplierGUID, true);
            var data = new Dictionary<string, object>();
            data.Add("alt", alternative);
            data.Add("pvals", propertyvaluesCat);
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(_ownerWindowGUID, ActionInformation.Actions.InsertItemWithPropertyValues, data));
        }

        /// <summary>
        /// Same steps as openItem, except that the written file is handed to
        /// MainWindow.dragAndDropAttachment instead of being opened.
        /// </summary>
        public void dragAndDrop(String values, String categoryGUID, String itemref, String logitemguid = "")
        {
            var d = js.Deserialize<Dictionary<String, String>>(values);

            var itemRow = _supplierdataset.Items.AddItemsRow(
                                Helpers.CreateGUID(),
                                d[itemref],
                                "",
                                categoryGUID,
                                "",
                                0,
                                Int32.MaxValue,
                                false,
                                "",
                                "",
                                "",
                                false,
                                "",
                                "",
                                "",
                                false,
                                false,
                                true,
                                false,
                                0,
                                false,
                                false);

            foreach (var pv in _supplierdataset.PropertyValues.Where(x => x.ParentGUID.Equals(categoryGUID)).ToList())
            {
                var prop = _supplierdataset.Properties.FindByGUID(pv.PropertyGUID);
                if (d.ContainsKey(prop.Name))
                {
                    _supplierdataset.OverriddenPropertyValues.AddOverriddenPropertyValuesRow(
                        Helpers.CreateGUID(),
                        itemRow.GUID,
                        pv.PropertyGUID,
                        d[prop.Name],
                        false,
                        "",
                        false
                        );
                }
                else
                {
                    continue;
                }
            }

            var propertyvaluesCat = GetPropertyValuesWithInfo(_supplierdataset, _solritiadataset, itemRow.GUID, "").First()
                        .ToDictionary(x => x.PropertyName, y => y);
            var category = _supplierdataset.Categories.FindByGUID(categoryGUID);
            var attachments = _supplierdataset.Attachments.Where(a => a.ParentGUID.Equals(categoryGUID));
            MainWindow.dragAndDropAttachment(MainWindow.writeDxfFile(itemRow.GUID, propertyvaluesCat, attachments.First().FileGUID, _supplierdataset), logitemguid);
        }

        /// <summary>
        /// Creates the item in the same way as openItem and writes no file. It returns JSON holding
        /// the new item GUID, its first property group keyed by name and a fixed model GUID.
        /// </summary>
        public string createItem(String values, String categoryGUID, String itemref)
        {
            var d = js.Deserialize<Dictionary<String, String>>(values);

            var itemRow = _supplierdataset.Items.AddItemsRow(
                                Helpers.CreateGUID(),
                                d[itemref],
                                "",
                                categoryGUID,
                                "",
                                0,
                                Int32.MaxValue,
                                false,
                                "",
                                "",
                                "",
                                false,
                                "",
                                "",
                                "",
                                false,
                                false,
                                true,
                                false,
                                0,
                                false,
                                false);

            foreach (var pv in _supplierdataset.PropertyValues.Where(x => x.ParentGUID.Equals(categoryGUID)).ToList())
            {
                var prop = _supplierdataset.Properties.FindByGUID(pv.PropertyGUID);
                if (d.ContainsKey(prop.Name))
                {
                    _supplierdataset.OverriddenPropertyValues.AddOverriddenPropertyValuesRow(
                        Helpers.CreateGUID(),
                        itemRow.GUID,
                        pv.PropertyGUID,
                        d[prop.Name],
                        false,
                        "",
                        false
                        );
                }
                else
                {
                    continue;
                }
            }

            var propertyvaluesCat = GetPropertyValuesWithInfo(_supplierdataset, _solritiadataset, itemRow.GUID, "").First()
                        .ToDictionary(x => x.PropertyName, y => y);
            CustomItem ci = new CustomItem(itemRow.GUID, propertyvaluesCat, "84a9c979a56a4aa28d69304e35b9e7c5");
            return js.Serialize(ci);
        }

        /// <summary>
        /// The host enum value as an int, for callers that compare numbers.
        /// </summary>
        public int getPlatform()
        {
            return (int)_cadSoftware;
        }

        /// <summary>
        /// Creates an item row named from values['_ID_'] and reads shapes from the category's first
        /// attachment, passing the parsed values as parameters. The primitives are rendered to a
        /// square PNG of iconsize pixels per side. The PNG is written to the temp folder under the
        /// new item GUID, with no file extension, and that path is returned.
        /// </summary>
        public String createAndGetThumbnailPath(String values, String categoryGUID, String sparameters, int iconsize)
        {
            Dictionary<String, Object> obj = js.Deserialize<Dictionary<String, Object>>(values);

            var itemRow = _supplierdataset.Items.AddItemsRow(
                                    Helpers.CreateGUID(),
                                    obj["_ID_"].ToString(),
                                    "",
                                    categoryGUID,
                                    "",
                                    0,
                                    Int32.MaxValue,
                                    false,
                                    "",
                                    "",
                                    "",
                                    false,
                                    "",
                                    "",
                                    "",
                                    false,
                                    false,
                                    true,
                                    false,
                                    0,
                                    false,
                                    false);

            var category = _supplierdataset.Categories.FindByGUID(categoryGUID);
            var attachments = _supplierdataset.Attachments.Where(a => a.ParentGUID.Equals(categoryGUID));


            var filePath = Helpers.GetFullFilePathOnDisk(_supplierdataset, attachments.First().FileGUID);
            FileInfo filePathInfo = new FileInfo(filePath);
            var shortName = Path.GetFileNameWithoutExtension(filePath);
            var directory = filePathInfo.Directory;

            List<Shape2D> shapes = null;
            List<DrawingPrimitiveBase> prims = null;
            var dictionaryFour = MainWindow.getLocalizedTranslations();
            string tsString = "";
            CrossSection.ReadShapesAndDrawingPrimitives(shortName, directory.FullName, obj, false, false, dictionaryFour, out shapes, out prims, out tsString);

            var stream = SolriTia.CADTools.GDIHelpers.GetShapePNGContents(prims, iconsize, iconsize);
            var fileStream = File.Create(Path.Combine(Helpers.GetSolriTiaTempFolder(), itemRow.GUID));
            stream.CopyTo(fileStream);
            fileStream.Close();
            return Path.Combine(Helpers.GetSolriTiaTempFolder(), itemRow.GUID);
        }

        public string getPartialPageDefinition()
        {
            return partialPageDefinition;

        }

        public string getWebUIPath()
        {
            return Helpers.GetSolriTiaWebUIFolderPath();
        }

        /// <summary>
        /// Returns only the file name of the Files row, or '' when the GUID is unknown.
        /// </summary>
        public string getItemHtmlfile(string htmlfileGUID)
        {
            if (_supplierdataset.Files.FindByGUID(htmlfileGUID) != null)
                return _supplierdataset.Files.FindByGUID(htmlfileGUID).Filename;
            return "";
        }

        /// <summary>
        /// Gathers what the page needs for one item: raw values, their Properties rows, product
        /// images, the item row, a merged PropertyValueInfo list and the value lists in use.
        /// _propertyValuesWithInfos is loaded before GetModifiedPropertyValues because that method
        /// reads the field.
        /// </summary>
        public string getSupplierItem(string GUID, bool propertyvalues, bool productimages)
        {
            ItemTemplate item = new ItemTemplate();

            var propval = Helpers.GetAllItemProperties(_supplierdataset, GUID, "");

            item.PropertyValues = propval.Select(x => ToTE(x)).ToList();

            item.Properties = propval.Select(x => ToTE(_supplierdataset.Properties.FindByGUID(x.PropertyGUID))).ToList();

            item.ProductImages = _supplierdataset.ProductImages.Where(pv => pv.ParentGUID.Equals(GUID)).Select(x => ToTE(x)).ToList();

            item.Item = ToTE(_supplierdataset.Items.FindByGUID(GUID));

            _propertyValuesWithInfos = GetPropertyValuesWithInfo(_supplierdataset, _solritiadataset, GUID, "");

            item.PropertyValueInfos = new List<TE_PropertyValueInfo>();

            // The merged values are wrapped in a one-group list so that ToTE flattens them into a
            // single TE_PropertyValueInfo for this GUID.
            item.PropertyValueInfos.Add(ToTE(GUID, new List<List<PropertyValueInfo>> { GetModifiedPropertyValues(GUID).Values.ToList() }));

            var vlrl = new List<ValueList>();
            // Each value with a value list adds that list, so two values that share a list add it
            // twice. The list values below are gathered the same way.
            propval.Where(x => !x.IsValueListGUIDNull()).Select(xx => _supplierdataset.ValueLists.Where(vl => vl.GUID.Equals(xx.ValueListGUID)).Select(y => ToTE(y)).ToList()).ToList().ForEach(x => vlrl.AddRange(x));

            item.ValueLists = vlrl;

            var vlvl = new List<ValueListValue>();
            propval.Where(x => !x.IsValueListGUIDNull()).Select(xx => _supplierdataset.ValueListValues.Where(vl => vl.ValueListGUID.Equals(xx.ValueListGUID)).Select(y => ToTE(y)).ToList()).ToList().ForEach(x => vlvl.AddRange(x));

            item.ValueListValues = vlvl;

            return js.Serialize(item);
        }

        /// <summary>
        /// Includes values and images whose parent is the supplier GUID, plus the top-level
        /// categories, which are those with no parent.
        /// </summary>
        public string getSupplierFrontpage()
        {
            CategoryTemplate item = new CategoryTemplate();

            item.PropertyValues = _supplierdataset.PropertyValues.Where(x => x.ParentGUID.Equals(supplierGUID)).Select(y => ToTE(y)).ToList();

            item.ProductImages = _supplierdataset.ProductImages.Where(x => x.ParentGUID.Equals(supplierGUID)).Select(y => ToTE(y)).ToList();

            item.ChildCategories = _supplierdataset.Categories.Where(c => c.IsParentCategoryGUIDNull()).Select(x => ToTE(x)).ToList();

            return js.Serialize(item);
        }

        /// <summary>
        /// PropertyValueInfos gets the category's own merged values first, then one entry per child
        /// category and one per child item, in that order. Only direct children are included:
        /// categories and items whose parent GUID equals GUID.
        /// </summary>
        public string getSupplierCategory(
            string GUID,
            bool ChildCategories = true,
            bool ChildItems = true,
            bool OwnPropertyValues = true,
            bool ChildItemPropertyValues = true,
            bool ChildCategoryPropertyValues = true,
            bool ProductImages = true
            )
        {

            CategoryTemplate category = new CategoryTemplate();

            var propval = Helpers.GetAllItemProperties(_supplierdataset, GUID, "");

            category.Category = ToTE(_supplierdataset.Categories.FindByGUID(GUID));

            _propertyValuesWithInfos = GetPropertyValuesWithInfo(_supplierdataset, _solritiadataset, GUID, "");

            category.PropertyValues = propval.Select(x => ToTE(x)).ToList();

            category.Properties = propval.Select(x => ToTE(_supplierdataset.Properties.FindByGUID(x.PropertyGUID))).ToList();

            category.PropertyValueInfos = new List<TE_PropertyValueInfo>();

            category.PropertyValueInfos.Add(ToTE(GUID, new List<List<PropertyValueInfo>> { GetModifiedPropertyValues(GUID).Values.ToList() }));

            category.ProductImages = _supplierdataset.ProductImages.Where(pv => pv.ParentGUID.Equals(GUID)).Select(x => ToTE(x)).ToList();

            var cats = _supplierdataset.Categories.Where(c => !c.IsParentCategoryGUIDNull()).Where(cc => cc.ParentCategoryGUID.Equals(GUID)).Select(x => x).ToList();

            category.ChildCategories = cats.Select(x => ToTE(x)).ToList();

            // Child entries come straight from GetPropertyValuesWithInfo, so user edits from
            // GetModifiedPropertyValues are applied only to the category's own entry.
            category.ChildCategories.ForEach(x => category.PropertyValueInfos.Add(ToTE(x.GUID, GetPropertyValuesWithInfo(_supplierdataset, _solritiadataset, x.GUID, ""))));

            category.ChildItems = _supplierdataset.Items.Where(i => i.ParentCategoryGUID.Equals(GUID)).Select(x => ToTE(x)).ToList();

            category.ChildItems.ForEach(x => category.PropertyValueInfos.Add(ToTE(x.GUID, GetPropertyValuesWithInfo(_supplierdataset, _solritiadataset, x.GUID, ""))));

            var vlrl = new List<ValueList>();
            propval.Where(x => !x.IsValueListGUIDNull()).Select(xx => _supplierdataset.ValueLists.Where(vl => vl.GUID.Equals(xx.ValueListGUID)).Select(y => ToTE(y)).ToList()).ToList().ForEach(x => vlrl.AddRange(x));
            category.ValueLists = vlrl;

            var vlvl = new List<ValueListValue>();
            propval.Where(x => !x.IsValueListGUIDNull()).Select(xx => _supplierdataset.ValueListValues.Where(vl => vl.ValueListGUID.Equals(xx.ValueListGUID)).Select(y => ToTE(y)).ToList()).ToList().ForEach(x => vlvl.AddRange(x));
            category.ValueListValues = vlvl;

            return js.Serialize(category);
        }

        /// <summary>
        /// Differs from getSupplierItem by running SolveAreaProperties on a name-keyed view of the
        /// loaded values before the merge. dic holds the same PropertyValueInfo objects that
        /// GetModifiedPropertyValues later reads, so changes made to those objects carry into the
        /// result. Entries that exist only in dic do not.
        /// </summary>
        public String getSupplierItem2(String GUID)
        {
            ItemTemplate item = new ItemTemplate();

            var propval = Helpers.GetAllItemProperties(_supplierdataset, GUID, "");

            item.PropertyValues = propval.Select(x => ToTE(x)).ToList();

            item.Properties = propval.Select(x => ToTE(_supplierdataset.Properties.FindByGUID(x.PropertyGUID))).ToList();

            item.ProductImages = _supplierdataset.ProductImages.Where(pv => pv.ParentGUID.Equals(GUID)).Select(x => ToTE(x)).ToList();

            item.Item = ToTE(_supplierdataset.Items.FindByGUID(GUID));

            _propertyValuesWithInfos = GetPropertyValuesWithInfo(_supplierdataset, _solritiadataset, GUID, "");

            Dictionary<string, PropertyValueInfo> dic = new Dictionary<string, PropertyValueInfo>();

            // dic.Add throws ArgumentException when two groups contain the same property name.
            foreach (List<PropertyValueInfo> listPVI in _propertyValuesWithInfos)
            {
                foreach (PropertyValueInfo pvi in listPVI)
                {
                    dic.Add(pvi.PropertyName, pvi);
                }
            }

            var crosspvi = new List<SupplierDataset.AttachmentsRow>();
            crosspvi = Helpers.GetAllAttachments(_supplierdataset, GUID, _supplierGUID);
            Helpers.SolveAreaProperties(_supplierdataset, dic, crosspvi, GUID);

            item.PropertyValueInfos = new List<TE_PropertyValueInfo>();

            item.PropertyValueInfos.Add(ToTE(GUID, new List<List<PropertyValueInfo>> { GetModifiedPropertyValues(GUID).Values.ToList() }));

            var vlrl = new List<ValueList>();
            propval.Where(x => !x.IsValueListGUIDNull()).Select(xx => _supplierdataset.ValueLists.Where(vl => vl.GUID.Equals(xx.ValueListGUID)).Select(y => ToTE(y)).ToList()).ToList().ForEach(x => vlrl.AddRange(x));

            item.ValueLists = vlrl;

            var vlvl = new List<ValueListValue>();
            propval.Where(x => !x.IsValueListGUIDNull()).Select(xx => _supplierdataset.ValueListValues.Where(vl => vl.ValueListGUID.Equals(xx.ValueListGUID)).Select(y => ToTE(y)).ToList()).ToList().ForEach(x => vlvl.AddRange(x));

            item.ValueListValues = vlvl;

            return js.Serialize(item);
        }

        /// <summary>
        /// Works like getSupplierCategory, with SolveAreaProperties also applied to the category's
        /// own values. Its value lists cover every list and every list value in the dataset, not
        /// only the ones in use.
        /// </summary>
        public String getSupplierCategory2(String GUID)
        {

            CategoryTemplate category = new CategoryTemplate();

            var propval = Helpers.GetAllItemProperties(_supplierdataset, GUID, "");

            category.Category = ToTE(_supplierdataset.Categories.FindByGUID(GUID));

            _propertyValuesWithInfos = GetPropertyValuesWithInfo(_supplierdataset, _solritiadataset, GUID, "");

            category.PropertyValues = propval.Select(x => ToTE(x)).ToList();

            category.Properties = propval.Select(x => ToTE(_supplierdataset.Properties.FindByGUID(x.PropertyGUID))).ToList();

            category.PropertyValueInfos = new List<TE_PropertyValueInfo>();

            Dictionary<string, PropertyValueInfo> dic = new Dictionary<string, PropertyValueInfo>();

            foreach (List<PropertyValueInfo> listPVI in _propertyValuesWithInfos)
            {
                foreach (PropertyValueInfo pvi in listPVI)
                {
                    dic.Add(pvi.PropertyName, pvi);
                }
            }

            var crosspvi = new List<SupplierDataset.AttachmentsRow>();
            crosspvi = Helpers.GetAllAttachments(_supplierdataset, GUID, _supplierGUID);
            Helpers.SolveAreaProperties(_supplierdataset, dic, crosspvi, GUID);

            category.PropertyValueInfos.Add(ToTE(GUID, new List<List<PropertyValueInfo>> { GetModifiedPropertyValues(GUID).Values.ToList() }));

            category.ProductImages = _supplierdataset.ProductImages.Where(pv => pv.ParentGUID.Equals(GUID)).Select(x => ToTE(x)).ToList();

            var cats = _supplierdataset.Categories.Where(c => !c.IsParentCategoryGUIDNull()).Where(cc => cc.ParentCategoryGUID.Equals(GUID)).Select(x => x).ToList();

            category.ChildCategories = cats.Select(x => ToTE(x)).ToList();

            category.ChildCategories.ForEach(x => category.PropertyValueInfos.Add(ToTE(x.GUID, GetPropertyValuesWithInfo(_supplierdataset, _solritiadataset, x.GUID, ""))));

            category.ChildItems = _supplierdataset.Items.Where(i => i.ParentCategoryGUID.Equals(GUID)).Select(x => ToTE(x)).ToList();

            category.ChildItems.ForEach(x => category.PropertyValueInfos.Add(ToTE(x.GUID, GetPropertyValuesWithInfo(_supplierdataset, _solritiadataset, x.GUID, ""))));

            category.ValueLists = _supplierdataset.ValueLists.Select(y => ToTE(y)).ToList();

            category.ValueListValues = _supplierdataset.ValueListValues.Select(y => ToTE(y)).ToList();

            return js.Serialize(category);
        }

        /// <summary>
        /// Counts only the items whose direct parent is GUID, and returns the count as a string.
        /// </summary>
        public string getChildCount(string GUID)
        {
            return _supplierdataset.Items.Where(i => i.ParentCategoryGUID.Equals(GUID)).Select(x => ToTE(x)).ToList().Count.ToString();
        }

        public void filterItems()
        {
        }

        /// <summary>
        /// Returns one page of cached children from supplierCategory, from index f up to but not
        /// including t; f=0 and t=20 give 20 entries. The same index i is read from both ChildItems
        /// and PropertyValueInfos. Returns '' when the GUID is not cached. An index beyond either
        /// list throws ArgumentOutOfRangeException.
        /// </summary>
        public string getCatChildItemsWithProp(string GUID, int f, int t)
        {
            if (supplierCategory.ContainsKey(GUID))
            {
                CategoryTemplate tempCat = new CategoryTemplate();
                tempCat.ChildItems = new List<Item>();
                tempCat.PropertyValueInfos = new List<TE_PropertyValueInfo>();
                List<Item> x = new List<Item>();
                for (int i = f; i < t; i++)
                {
                    tempCat.ChildItems.Add(supplierCategory[GUID].ChildItems[i]);
                    tempCat.PropertyValueInfos.Add(supplierCategory[GUID].PropertyValueInfos[i]);
                }
                return js.Serialize(tempCat);
            }
            return "";
        }
        #region Helpers

        /// <summary>
        /// Cuts the list into consecutive slices of the given size, with a shorter last slice; 10
        /// items with size 3 give slices of 3, 3, 3 and 1. An empty input gives an empty result.
        /// size must be positive, since i advances by size.
        /// </summary>
        public static List<List<T>> SplitList<T>(List<T> me, int size = 50)
        {
            List<List<T>> list = new List<List<T>>();
            for (int i = 0; i < me.Count; i += size)
            {
                list.Add(me.GetRange(i, Math.Min(size, me.Count - i)));
            }
            return list;
        }

        /// <summary>
        /// Null optional columns become false or ''. The other columns are read directly, so they
        /// must not be null.
        /// </summary>
        public Item ToTE(SupplierDataset.ItemsRow i)
        {
            return new Item()
            {
                GUID = i.GUID,
                Name = i.Name,
                ParentCategoryGUID = i.ParentCategoryGUID,
                Index = i.Index,
                CADPlatforms = i.CADPlatforms,
                ExcludeFromWebView = i.IsExcludeFromWebViewNull() ? false : i.ExcludeFromWebView,
                HTMLFileGUID = i.IsHTMLFileGUIDNull() ? "" : i.HTMLFileGUID,
                FilenameFilter = i.IsFileNameFilterNull() ? "" : i.FileNameFilter
            };
        }

        /// <summary>
        /// A null parent becomes '', and a null HTML file GUID also becomes ''.
        /// </summary>
        public Category ToTE(SupplierDataset.CategoriesRow c)
        {
            return new Category()
            {
                GUID = c.GUID,
                Name = c.Name,
                ParentCategoryGUID = c.IsParentCategoryGUIDNull() ? "" : c.ParentCategoryGUID,
                Index = c.Index,
                CADPlatforms = c.CADPlatforms,
                ExcludeFromWebView = c.IsExcludeFromWebViewNull() ? false : c.ExcludeFromWebView,
                DisplaySubItemsAsPage = c.IsDisplaySubItemsAsPageNull() ? false : c.DisplaySubItemsAsPage,
                HtmlFileGUID = c.IsHTMLFileGUIDNull() ? "": c.HTMLFileGUID,
                IsDivider = c.IsDivider,
            };
        }

        /// <summary>
        /// Looks up the Properties row to fill PropertyName, so the row must exist. Nullable
        /// columns become '' or false.
        /// </summary>
        public PropertyValue ToTE(SupplierDataset.PropertyValuesRow pv)
        {
            SupplierDataset.PropertiesRow prop = this._supplierdataset.Properties.FindByGUID(pv.PropertyGUID);
            return new PropertyValue()
            {
                GUID = pv.GUID,
                ParentGUID = pv.ParentGUID,
                PropertyGUID = pv.PropertyGUID,
                Value = pv.IsValueNull() ? "" : pv.Value,
                UnitGUID = pv.IsUnitGUIDNull() ? "" : pv.UnitGUID,
                UIEditingMode = pv.UIEditingMode,
                CADPlatforms = pv.CADPlatforms,
                NotInheritable = pv.NotInheritable,
                ValueListGUID = pv.IsValueListGUIDNull() ? "" : pv.ValueListGUID,
                IsProjectProperty = pv.IsProjectProperty,
                MinValue = pv.IsMinValueNull() ? "" : pv.MinValue,
                MaxValue = pv.IsMaxValueNull() ? "" : pv.MaxValue,
                AttachmentFilenamePattern = pv.IsAttachmentFilenamePatternNull() ? "" : pv.AttachmentFilenamePattern,
                BelongsToTableView = (pv.IsBelongsToTableViewNull()) ? false : pv.BelongsToTableView,
                PropertyName = prop.IsNameNull() ? "" : prop.Name,
                ToolTip = pv.IsToolTipNull() ? "" : pv.ToolTip,
                IsAttachmentFilter = (pv.IsIsAttachmentFilterNull()) ? false : pv.IsAttachmentFilter
            };
        }

        /// <summary>
        /// Flattens all the groups, in group order, into one list under the given GUID.
        /// </summary>
        public TE_PropertyValueInfo ToTE(string GUID, List<List<PropertyValueInfo>> pvi)
        {
            return new TE_PropertyValueInfo()
            {
                GUID = GUID,
                propertyValueInfos = pvi.SelectMany(x => x).ToList()
            };
        }

        public Property ToTE(SupplierDataset.PropertiesRow p)
        {
            return new Property()
            {
                GUID = p.GUID,
                Name = p.Name,
                PropertyTypeGUID = p.IsPropertyTypeGUIDNull() ? "" : p.PropertyTypeGUID,
                ValueTypeGUID = p.IsValueTypeGUIDNull() ? "" : p.ValueTypeGUID,
                UnitGUID = p.IsUnitGUIDNull() ? "" : p.UnitGUID,
                UnitTypeGUID = p.IsUnitTypeGUIDNull() ? "" : p.UnitTypeGUID,
                AutoCADPropertyName = p.IsAutoCADPropertyNameNull() ? "" : p.AutoCADPropertyName,
                RevitPropertyName = p.IsRevitPropertyNameNull() ? "" : p.RevitPropertyName
            };
        }

        /// <summary>
        /// ImageNumber is the highest-numbered flag that is set, because the checks run in order
        /// and each later match overwrites the number. If IsImage2 and IsImage5 are both true, the
        /// result is 5. A gallery flag alone, or no flag at all, gives 0.
        /// </summary>
        public ProductImage ToTE(SupplierDataset.ProductImagesRow pi)
        {
            String fpath = Helpers.GetFullFilePathOnDisk(_supplierdataset, pi.ImageFileGUID);

            int imageNum = 0;
            if (!pi.IsIsGalleryImageNull() && pi.IsGalleryImage == true)
                imageNum = 0;
            if (!pi.IsIsImage1Null() && pi.IsImage1 == true)
                imageNum = 1;
            if (!pi.IsIsImage2Null() && pi.IsImage2 == true)
                imageNum = 2;
            if (!pi.IsIsImage3Null() && pi.IsImage3 == true)
                imageNum = 3;
            if (!pi.IsIsImage4Null() && pi.IsImage4 == true)
                imageNum = 4;
            if (!pi.IsIsImage5Null() && pi.IsImage5 == true)
                imageNum = 5;
            if (!pi.IsIsImage6Null() && pi.IsImage6 == true)
                imageNum = 6;
            return new ProductImage()
            {
                GUID = pi.GUID,
                ParentGUID = pi.ParentGUID,
                Language = pi.IsLanguageNull() ? "" : pi.Language,
                IsGalleryImage = !pi.IsIsGalleryImageNull() && pi.IsGalleryImage,
                ImageNumber = imageNum,
                FilePath = fpath,
                ImageFileGUID = pi.ImageFileGUID
            };
        }

        /// <summary>
        /// ImageFilePath is resolved only when an image GUID is set. Value and Index are read
        /// directly.
        /// </summary>
        public ValueListValue ToTE(SupplierDataset.ValueListValuesRow vlv)
        {
            return new ValueListValue()
            {
                GUID = vlv.GUID,
                ValueListGUID = vlv.IsValueListGUIDNull() ? "" : vlv.ValueListGUID,
                PropertyValueGUID = vlv.IsPropertyValueGUIDNull() ? "" : vlv.PropertyValueGUID,
                Value = vlv.Value,
                DisplayName = vlv.IsDisplayNameNull() ? "" : vlv.DisplayName,
                Data = vlv.IsDataNull() ? "" : vlv.Data,
                SubValueListGUID = vlv.IsSubValueListGUIDNull() ? "" : vlv.SubValueListGUID,
                ImageFileGUID = vlv.IsImageFileGUIDNull() ? "" : vlv.ImageFileGUID,
                ImageFilePath = vlv.IsImageFileGUIDNull() ? "" : Helpers.GetFullFilePathOnDisk(_supplierdataset, vlv.ImageFileGUID),
                IndexOrder = vlv.Index
            };
        }

        public ValueList ToTE(SupplierDataset.ValueListsRow vl)
        {
            return new ValueList()
            {
                GUID = vl.GUID,
                Name = vl.Name
            };
        }
        

        ///
        ///     Try to parse version information from the end of a file name.
        ///
        private string getFileNameWithoutVersionTag(string filename)
        {
            // Splits the name on '_' and drops the last part when its text before the first '.' is
            // four digits. 'Door_A_2019.dwg' gives 'Door'+'A' = 'DoorA', while 'Door_A.dwg' keeps
            // every part and gives 'DoorA.dwg'. The parts are joined with no separator.
            var tags = filename.Split('_');
            var lastTag = tags.Last().Split('.').First();
            if (lastTag.Length == 4)
            {
                if (lastTag.All(c => char.IsNumber(c)))
                {
                    tags = Enumerable.Reverse(tags).Skip(1).Reverse().ToArray();
                }
            }
            return tags.Aggregate((a, b) => a + b);
        }

        ///
        ///     Approve attachment by visibility rules.
        ///
        private void filterAttachmentsByRules(SupplierWindow supplierWnd, List<SupplierDataset.AttachmentsRow> allattachments, Dictionary<string, PropertyValueInfo> propertyvalues)
        {
            // Removes rejected attachments from the list in place. An attachment stays only if it
            // passes, in this order, the version rule, the language rule, the item's file-name
            // pattern and the value-list link. Each test returns true to remove the attachment.
            allattachments.RemoveAll(att =>
            {
                // check software compatibility
                if (_cadSoftware.HasFlag(ConstsAndEnums.CADSoftware.AutoCAD) ||
                    _cadSoftware.HasFlag(ConstsAndEnums.CADSoftware.Revit) ||
                    _cadSoftware.HasFlag(ConstsAndEnums.CADSoftware.Browser))
                {
                    // Applies only when _cadSoftware has the AutoCAD, Revit or Browser flag. An
                    // attachment is removed when it is newer than the host, or when a file with
                    // the same base name has a higher version that still fits the host. With a
                    // 2020 host and files X_2018, X_2019 and X_2021, X_2021 is removed as too new,
                    // X_2018 is removed because X_2019 qualifies, and X_2019 stays.
                    if (att.SoftwareVersion > _softwareVersion || allattachments.Exists(att2 =>
                    {
                        return att2.GUID != att.GUID &&
                               !att2.IsFileGUIDNull() &&
                               !att.IsFileGUIDNull() &&
                               getFileNameWithoutVersionTag(supplierWnd._supplierdataset.Files.FindByGUID(att2.FileGUID).Filename)
                               == getFileNameWithoutVersionTag(supplierWnd._supplierdataset.Files.FindByGUID(att.FileGUID).Filename) &&
                               att2.SoftwareVersion > att.SoftwareVersion
                               && att2.SoftwareVersion <= _softwareVersion;
                    }))
                        return true;
                }

                // check language compatibility
                if (!att.IsLanguagesNull() &&
                    att.Languages != "" &&
                    !att.Languages.Replace("  ", "").Replace(" ", "").Split(',').Any(language => language == MainWindow._selectedlocalization || language == "*"))
                {
                    // Reached when Languages is set and, with spaces removed, its comma list lacks
                    // both the selected localization code and the all-languages '*'. A null or
                    // empty Languages keeps the attachment for every language.
                    return true;
                }

                // check filename filter
                {
                    // Applies only when the attachment's parent is an item with a non-empty
                    // FileNameFilter. <%Name%> placeholders are filled with final values before
                    // the pattern is compiled, without escaping, so characters in a value act as
                    // regex syntax. With filter 'Beam_<%Size%>' and Size '200', 'beam_200_a.dxf'
                    // stays (case is ignored and the match may be anywhere) and 'beam_300.dxf' is
                    // removed. An attachment with no file cannot match, so it is removed.
                    var filenameFilterEnabled = false;
                    var filenamePattern = "";

                    SupplierDataset.ItemsRow z = supplierWnd._supplierdataset.Items.FindByGUID(att.ParentGUID);
                    
                    if (z != null && !z.IsFileNameFilterNull())
                    {
                        filenamePattern = z.FileNameFilter;
                        if(filenamePattern != "")
                        {
                            filenameFilterEnabled = true;

                        }
                        foreach (var v in propertyvalues.Values)
                        {
                            filenamePattern = filenamePattern.Replace("<%" + v.PropertyName + "%>", v.FinalValue);
                        }

                        var regex = new Regex(filenamePattern, RegexOptions.IgnoreCase);

                        if (!att.IsFileGUIDNull() && !String.IsNullOrEmpty(att.FileGUID))
                        {
                            if (regex.IsMatch(supplierWnd._supplierdataset.Files.FindByGUID(att.FileGUID).Filename))
                            {
                                filenameFilterEnabled = false;
                            }
                        }

                        if (filenameFilterEnabled) return true;

                    }
                }

                // check that ConnectToValues works
                foreach (var pvi in propertyvalues.Values)
                {
                    // Only the first property value that has a value list, is marked
                    // IsAttachmentFilter and meets an attachment with ConnectToValues is checked,
                    // because break stops the loop after it. The attachment stays only if
                    // ConnectToValues contains, as a substring, the GUID of the list entry whose
                    // text before '|' equals the final value. With FinalValue 'Oak', entry 'Oak|x'
                    // with GUID g1 and ConnectToValues 'g1,g2', the attachment stays. When no
                    // entry matches, it also stays.
                    if (pvi.PropertyValueRow != null && pvi.PropertyValueRow.ValueListGUID != null && pvi.PropertyValueRow.IsAttachmentFilter && !att.IsConnectToValuesNull())
                    {
                        foreach (var vlvr in supplierWnd._supplierdataset.ValueListValues.Cast<SupplierDataset.ValueListValuesRow>().Where(vlvr => vlvr.ValueListGUID == pvi.PropertyValueRow.ValueListGUID))
                        {
                            if (!vlvr.IsValueNull() && pvi.FinalValue == vlvr.Value.Split(new char[] { '|' }).First())
                            {
                                return !att.ConnectToValues.Contains(vlvr.GUID);
                            }
                        }
                        break;
                    }
                }

                return false;
            });
        }

        ///
        ///     Gather property values together with the user edited overrides.
        ///
        public Dictionary<string, PropertyValueInfo> GetModifiedPropertyValues(string itemguid)
        {
            // Returns one entry per property name, built in two passes over
            // _propertyValuesWithInfos. If the field was never loaded, the result is an empty
            // dictionary. itemguid only selects which user edits apply.
            var retdic = new Dictionary<string, PropertyValueInfo>();

            if (_propertyValuesWithInfos == null)
            {
                return retdic;
            }

            //split the multi-properties and add them to dictionary
            foreach (List<PropertyValueInfo> group in _propertyValuesWithInfos)
            {
                foreach (PropertyValueInfo valueInfo in group)
                {
                    // A multi-property dropdown stores its options as 'names;value' pairs
                    // separated by '|', with each names part a comma list. The selected names are
                    // the user edit when there is one, otherwise the names part of the first pair
                    // in FinalValue. Each option name becomes a boolean pseudo-property, '1' when
                    // selected and '0' otherwise. OriginalValue 'A,B;Opt1|C;Opt2' with no edit
                    // gives A=1, B=1, C=0; an edit of 'C' gives A=0, B=0, C=1.
                    if (valueInfo.ValueTypeGUID == "valuetype_multipropertydropdown")
                    {
                        var origstrval = valueInfo.FinalValue;
                        bool valueoverriden = false;
                        if (_usereditedpropertyvalues.ContainsKey(itemguid) && _usereditedpropertyvalues[itemguid].ContainsKey(Helpers.ModifyParameterName(valueInfo.PropertyName)))
                        {
                            origstrval = _usereditedpropertyvalues[itemguid][Helpers.ModifyParameterName(valueInfo.PropertyName)];
                            valueoverriden = true;
                        }
                        if (!valueoverriden)
                        {
                            string[] propstr_v = origstrval.Split(new char[] { '|' });
                            if (propstr_v.Length > 0)
                            {
                                string[] propstr_v2 = propstr_v[0].Split(new char[] { ';' });
                                if (propstr_v2.Length > 0)
                                {
                                    origstrval = propstr_v2[0];
                                }
                            }
                        }
                        var vals = origstrval.Split(new char[] { ',' });
                        List<string> valuesarray = new List<string>();
                        foreach (string val in vals)
                        {
                            valuesarray.Add(val);
                        }

                        var opts = valueInfo.OriginalValue.Split(new char[] { '|' });
                        foreach (string optionpair in opts)
                        {
                            var optionpairarr = optionpair.Split(new char[] { ';' });
                            if (optionpairarr.Length >= 2)
                            {
                                var propertynames = optionpairarr[0];
                                var propertyvalue = optionpairarr[1];
                                var propertynamesarr = propertynames.Split(new char[] { ',' });
                                foreach (string propname in propertynamesarr)
                                {
                                    if (!retdic.ContainsKey(propname))
                                    {
                                        PropertyValueInfo pvi = new PropertyValueInfo();
                                        pvi.PropertyName = propname;
                                        pvi.AutoCADPropertyName = propname;
                                        pvi.RevitPropertyName = propname;

                                        pvi.ValueTypeGUID = "valuetype_boolean";
                                        if (valuesarray.Contains(propname))
                                        {
                                            pvi.FinalValue = "1";
                                        }
                                        else
                                        {
                                            pvi.FinalValue = "0";
                                        }
                                        if (!retdic.ContainsKey(propname)) retdic.Add(propname, pvi);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            foreach (List<PropertyValueInfo> group in _propertyValuesWithInfos)
            {
                foreach (PropertyValueInfo valueInfo in group)
                {
                    //override some property values by the user edited ones
                    var name = Helpers.ModifyParameterName(valueInfo.PropertyName);
                    if (_usereditedpropertyvalues.ContainsKey(itemguid) && _usereditedpropertyvalues[itemguid].ContainsKey(name))
                    {
                        // The edit is written into the shared object, so _propertyValuesWithInfos
                        // keeps the edited FinalValue after this call. Edits are looked up under
                        // Helpers.ModifyParameterName of the name, while the result is keyed by
                        // the plain name.
                        valueInfo.FinalValue = _usereditedpropertyvalues[itemguid][name];
                    }

                    // Names must be unique across all groups. A repeat is shown in a message box
                    // and the later property is skipped.
                    if (retdic.ContainsKey(valueInfo.PropertyName))
                    {
                        // Pseudo-properties from the first pass are already in retdic. A real
                        // property with the same name as a dropdown option therefore also shows
                        // the message and is left out.
                        System.Windows.MessageBox.Show("Property '" + valueInfo.PropertyName + "' is defined more than once");
                    }
                    else
                    {
                        retdic.Add(valueInfo.PropertyName, valueInfo);
                    }
                }
            }
            return retdic;
        }
        #endregion

        /// <summary>
        /// The host as mapped by MainWindow.GetRelatedCADSoftware from _cadSoftware and the
        /// version. IsAlternativeActive tests this value's Revit flag rather than _cadSoftware.
        /// </summary>
        public ConstsAndEnums.CADSoftware RelatedCadSoftware
        {
            get { return MainWindow.GetRelatedCADSoftware(_cadSoftware, _softwareVersion); }
        }

        /// <summary>
        /// Switches a TemplateNetScripting to another supplier for the length of a using block and
        /// restores the previous supplier on Dispose. It records state only when a switch is asked
        /// for, so a null, empty or unchanged GUID does nothing. With current supplier 'A' and a
        /// scope for 'B', it calls setSupplierGUID('B') and then, on Dispose, setSupplierGUID('A').
        /// If no window exists for 'B', both the switch and the restore leave 'A' in place.
        /// </summary>
        public class SupplierScope : IDisposable
        {
            private TemplateNetScripting _tns;
            private string _previousSupplierGUID;

            public SupplierScope(TemplateNetScripting tns, string supplierGUID)
            {
                if (!String.IsNullOrEmpty(supplierGUID) && supplierGUID != tns.getSupplierGUID())
                {
                    _tns = tns;
                    _previousSupplierGUID = tns.getSupplierGUID();
                    _tns.setSupplierGUID(supplierGUID);
                }
            }

            public void Dispose()
            {
                // When there was no previous supplier (null), nothing is restored, so the scoped
                // supplier stays active.
                if (_tns != null && _previousSupplierGUID != null)
                {
                    _tns.setSupplierGUID(_previousSupplierGUID);
                }
            }
        }

        /// <summary>
        /// The shape of the JSON returned by createItem.
        /// </summary>
        class CustomItem
        {
            public string GUID { get; set; }
            public Dictionary<string, PropertyValueInfo> PropertyValueInfos { get; set; }
            public string ModelGUID { get; set; }

            public CustomItem(string gUID, Dictionary<string, PropertyValueInfo> propertyValueInfos, string mOdelGUID)
            {
                this.GUID = gUID;
                this.PropertyValueInfos = propertyValueInfos;
                this.ModelGUID = mOdelGUID;
            }
        }
        /// <summary>
        /// Decides whether an attachment's alternative is clickable for this host. An extension on
        /// OpenAttachmentBlacklist turns it off unless the related host has the Revit flag. An
        /// attachment usable by CADSoftware.Revit is off on any other host, unless the library is
        /// custom. A Bricscad host needs Bricscad support at its version. Bcad insert items are off
        /// elsewhere, and Tekla items and profiles are off on every host except Tekla.
        /// </summary>
        bool IsAlternativeActive(SupplierWindow supplierWnd, SupplierDataset.AttachmentsRow att, List<SupplierDataset.AttachmentsRow> allattachments, Dictionary<string, PropertyValueInfo> propertyvalues)
        {
            // The blacklist key is the text after the last '_' of FileTypeGUID; 'Filetype_rfabeam'
            // gives 'rfabeam'.
            if (!RelatedCadSoftware.HasFlag(ConstsAndEnums.CADSoftware.Revit) &&
                    supplierWnd._supplierdataset.OpenAttachmentBlacklist.FindByExtension(att.FileTypeGUID.Split('_').Last()) != null)
            {
                return false;
            }

            Alternative.AlternativeTypes altType;
            ConstsAndEnums.StructuralTypes structuralType;
            getAlternativeTypesWithFileTypeGUID(att.FileTypeGUID, out altType, out structuralType);

            // The chain is else-if, so the Bricscad and InsertBcadItem tests run only when this
            // Revit rule did not return. The InsertBcadItem test is also skipped for a Bricscad
            // host.
            if (_cadSoftware != ConstsAndEnums.CADSoftware.Revit &&
                IsAlternativeSupportedBy(att, ConstsAndEnums.CADSoftware.Revit) &&
                !supplierWnd._isCustomLibrary)
            {
                return false;
            }

            else if (_cadSoftware == ConstsAndEnums.CADSoftware.Bricscad)
            {
                if (!IsAlternativeSupportedBy(att, _cadSoftware, _softwareVersion))
                {
                    return false;
                }
            }
            else if (altType == Alternative.AlternativeTypes.InsertBcadItem)
            {
                return false;
            }
            if (_cadSoftware != ConstsAndEnums.CADSoftware.Tekla)
            {
                if (altType == Alternative.AlternativeTypes.InsertTeklaItem || altType == Alternative.AlternativeTypes.TeklaProfile)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Built-in CAD software reaction to Filetype_ proprty.
        /// </summary>
        void getAlternativeTypesWithFileTypeGUID(String fileTypeGUID, out Alternative.AlternativeTypes altType, out ConstsAndEnums.StructuralTypes structuralType)
        {
            // Unknown strings, and strings in a different letter case, keep these defaults of
            // GenericFile and UNDEFINED. Only the rfa variants set a structural type. Plain
            // 'Filetype_rfa' stays UNDEFINED, and 'Filetype_rfabrace' maps to Beam just as
            // 'Filetype_rfabeam' does.
            altType = Alternative.AlternativeTypes.GenericFile;
            structuralType = ConstsAndEnums.StructuralTypes.UNDEFINED;

            switch (fileTypeGUID)
            {
                // Revit with fixed structural type
                case "Filetype_rfa":
                    altType = Alternative.AlternativeTypes.RevitFamily;
                    break;
                case "Filetype_rfabeam":
                    altType = Alternative.AlternativeTypes.RevitFamily;
                    structuralType = ConstsAndEnums.StructuralTypes.Beam;
                    break;
                case "Filetype_rfacolumn":
                    altType = Alternative.AlternativeTypes.RevitFamily;
                    structuralType = ConstsAndEnums.StructuralTypes.Column;
                    break;
                case "Filetype_rfacurtainpanel":
                    altType = Alternative.AlternativeTypes.RevitFamily;
                    structuralType = ConstsAndEnums.StructuralTypes.CurtainPanel;
                    break;
                case "Filetype_rfacurtainmullion":
                    altType = Alternative.AlternativeTypes.RevitFamily;
                    structuralType = ConstsAndEnums.StructuralTypes.CurtainMullion;
                    break;
                case "Filetype_rfabrace":
                    altType = Alternative.AlternativeTypes.RevitFamily;
                    structuralType = ConstsAndEnums.StructuralTypes.Beam;
                    break;

                case "Filetype_dwg":
                    altType = Alternative.AlternativeTypes.AutoCADDWG;
                    break;
                case "Filetype_pdf":
                    altType = Alternative.AlternativeTypes.PDF;
                    break;
                case "Filetype_csharp":
                    altType = Alternative.AlternativeTypes.DynamoScript;
                    break;
                case "Filetype_vb":
                    altType = Alternative.AlternativeTypes.DynamoScript;
                    break;
                case "Filetype_dxf":
                    altType = Alternative.AlternativeTypes.AutoCADDXF;
                    break;
                case "Filetype_revittxt":
                    altType = Alternative.AlternativeTypes.RevitTXT;
                    break;
                case "Filetype_dmd":
                    altType = Alternative.AlternativeTypes.IESDMD;
                    break;
                case "Filetype_3D":
                    altType = Alternative.AlternativeTypes.Model3D;
                    break;
                case "Filetype_skp":
                    altType = Alternative.AlternativeTypes.SketchUpModel;
                    break;
                case "Filetype_revititemdll":
                    altType = Alternative.AlternativeTypes.InsertRevitItem;
                    break;
                case "Filetype_bcaditemdll":
                    altType = Alternative.AlternativeTypes.InsertBcadItem;
                    break;
                case "Filetype_teklaitemuel":
                    altType = Alternative.AlternativeTypes.InsertTeklaItem;
                    break;
                case "Filetype_teklaprofile":
                    altType = Alternative.AlternativeTypes.TeklaProfile;
                    break;
                case "Filetype_productcard":
                    altType = Alternative.AlternativeTypes.ProductCatalogCard;
                    break;
            }
        }

        //! Expects all supported file extensions to be in lower case.
        void getAlternativeTypesWithFileTypeGUID(String fileTypeGUID, ref Alternative alternative)
        {
            // Fills an existing Alternative instead of returning out values. It is used when types
            // are rebuilt from a file extension, for example 'Filetype_' + 'dxf'.
            Alternative.AlternativeTypes altType;
            ConstsAndEnums.StructuralTypes structuralType;
            getAlternativeTypesWithFileTypeGUID(fileTypeGUID, out altType, out structuralType);
            alternative.AlternativeType = altType;
            alternative.StructuralType = structuralType;
        }


        /// <summary>
        /// Uses the host support rules from IsAlternativeSupportedBy, except that a DynamoScript
        /// alternative whose Filetype is 'pdf' is never insertable. createAlternative and the dmd
        /// expansion use the answer to choose between createWhenClicked and openWhenClicked.
        /// </summary>
        bool IsAlternativeSupportedForInsertion(Alternative alt, ConstsAndEnums.CADSoftware cadSoftware, decimal cadSoftwareVersion = 0)
        {
            if (IsAlternativeSupportedBy(alt, cadSoftware, cadSoftwareVersion))
            {
                switch (cadSoftware)
                {
                    default:
                        if (alt.AlternativeType == Alternative.AlternativeTypes.DynamoScript && alt.Filetype == "pdf")
                        {
                            return false;
                        }
                        return true;
                }
            }
            return false;
        }

        
        /// <summary>
        /// Returns true as soon as the job is queued. The PNG at target is written later by the
        /// csToPng handler, so the file may not exist yet when the caller uses the path. A DXF that
        /// cannot be imported shows a message box and returns false.
        /// </summary>
        bool dxfToPng(string source, string target)
        {
            List<DrawingPrimitiveBase> primitives = netDxfHelpers.ImportDXFFile(source);
            if (primitives == null)
            {
                System.Windows.MessageBox.Show("Could not generate thumbnail image for this DXF file");
                return false;
            }
            var drawing = new DrawingObjectDictionary();
            foreach (var dp in primitives)
            {
                drawing.Add(dp);
            }
            var d = new Dictionary<string, object>();
            d.Add("drawing", drawing);
            d.Add("target", target);
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(_ownerWindowGUID, ActionInformation.Actions.csToPng, d));

            return true;
        }

        /// <summary>
        /// Keys are bare lower-case extensions such as 'pdf'. Any other text, for example 'PDF',
        /// falls through to icon_file.png.
        /// </summary>
        String filetypeToImage(String filetype)
        {
            var webUIPath = Helpers.GetPublicSolritiaDataFolderPath() + @"\webUI\resources\icons";
            switch (filetype)
            {
                case "pdf":
                    return FileHelpers.PathCombine(webUIPath, "icon_pdf.png");
                case "ifc":
                    return FileHelpers.PathCombine(webUIPath, "icon_revit.png");
                case "obj":
                    return FileHelpers.PathCombine(webUIPath, "icon_3d.png");
                case "iges":
                    return FileHelpers.PathCombine(webUIPath, "icon_3d.png");
                case "dwg":
                    return FileHelpers.PathCombine(webUIPath, "icon_autocad.png");
                case "dxf":
                    return FileHelpers.PathCombine(webUIPath, "icon_autocad.png");
                case "rfa":
                    return FileHelpers.PathCombine(webUIPath, "icon_revit.png");
                case "html":
                    return FileHelpers.PathCombine(webUIPath, "icon_html.png");
                default:
                    return FileHelpers.PathCombine(webUIPath, "icon_file.png");
            }
        }

        /// <summary>
        /// Filetype decides first, and only a filetype other than dxf, dwg, pdf or ifc falls
        /// through to AlternativeType. 'rfa' with RevitFamily gives BIM, while 'ifc' gives None
        /// whatever the type. A type not listed leaves the category as it was.
        /// </summary>
        private static void setAlternativeCategory(ref Alternative alternative)
        {
            switch (alternative.Filetype)
            {
                case "dxf":
                case "dwg":
                    alternative.AlternativeCategory = Alternative.AlternativeCategories.CAD;
                    break;

                case "pdf":
                    alternative.AlternativeCategory = Alternative.AlternativeCategories.Brochure;
                    break;

                case "ifc":
                    alternative.AlternativeCategory = Alternative.AlternativeCategories.None;
                    break;

                default:
                    switch (alternative.AlternativeType)
                    {
                        case Alternative.AlternativeTypes.AutoCADDWG: alternative.AlternativeCategory = Alternative.AlternativeCategories.CAD; break;
                        case Alternative.AlternativeTypes.AutoCADDXF: alternative.AlternativeCategory = Alternative.AlternativeCategories.CAD; break;

                        case Alternative.AlternativeTypes.PDF: alternative.AlternativeCategory = Alternative.AlternativeCategories.Brochure; break;

                        case Alternative.AlternativeTypes.InsertRevitItem: alternative.AlternativeCategory = Alternative.AlternativeCategories.BIM; break;
                        case Alternative.AlternativeTypes.RevitFamily: alternative.AlternativeCategory = Alternative.AlternativeCategories.BIM; break;
                        case Alternative.AlternativeTypes.RevitTXT: alternative.AlternativeCategory = Alternative.AlternativeCategories.BIM; break;

                        case Alternative.AlternativeTypes.InsertBcadItem: alternative.AlternativeCategory = Alternative.AlternativeCategories.BCad; break;

                        case Alternative.AlternativeTypes.InsertTeklaItem: alternative.AlternativeCategory = Alternative.AlternativeCategories.Tekla; break;
                        case Alternative.AlternativeTypes.TeklaProfile: alternative.AlternativeCategory = Alternative.AlternativeCategories.Tekla; break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns false when the attachment has no file type. Each structural type listed in
        /// StructuralTypes is tried; when none are listed, the type implied by the file type is
        /// used. One supported combination is enough.
        /// </summary>
        bool IsAlternativeSupportedBy(SupplierDataset.AttachmentsRow att, ConstsAndEnums.CADSoftware cadSoftware, decimal cadSoftwareVersion = 0)
        {
            if (att.IsFileTypeGUIDNull())
            {
                return false;
            }

            Alternative.AlternativeTypes altType;
            ConstsAndEnums.StructuralTypes structuralType;
            getAlternativeTypesWithFileTypeGUID(att.FileTypeGUID, out altType, out structuralType);
            List<ConstsAndEnums.StructuralTypes> availableStructuralTypes = ConstsAndEnums.StructuralTypesFromString(att.StructuralTypes);

            if (availableStructuralTypes.Count == 0)
            {
                availableStructuralTypes.Add(structuralType);
            }
            foreach (var sType in availableStructuralTypes)
            {
                if (IsAlternativeSupportedBy(altType, sType, cadSoftware, cadSoftwareVersion))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Chooses the image in this order: an explicit thumbnail file (unless its GUID is '' or
        /// 'none'), a bare icon name for Revit-like and Bcad types, a rendered preview for script
        /// and DXF files, and otherwise an icon chosen by extension. Names such as
        /// 'Icon_revit_beam' are keys, not file paths, unlike the other results.
        /// </summary>
        string getAlternativeImage(SupplierDataset supplierDataset, SupplierDataset.AttachmentsRow attachmentsrow, Alternative.AlternativeTypes alternativeType, ConstsAndEnums.StructuralTypes structuralType)
        {
            if (attachmentsrow != null && !attachmentsrow.IsThumbnailImageFileGUIDNull() && attachmentsrow.ThumbnailImageFileGUID != "" && attachmentsrow.ThumbnailImageFileGUID != "none")
            {
                return Helpers.GetFullFilePathOnDisk(supplierDataset, attachmentsrow.ThumbnailImageFileGUID);
            }
            switch (alternativeType)
            {
                case Alternative.AlternativeTypes.RevitFamily:
                case Alternative.AlternativeTypes.TeklaProfile:
                    switch (structuralType)
                    {
                        case ConstsAndEnums.StructuralTypes.Beam: return "Icon_revit_beam";
                        case ConstsAndEnums.StructuralTypes.Column: return "Icon_revit_column";
                        case ConstsAndEnums.StructuralTypes.Wall: return "Icon_revit_wall";
                        case ConstsAndEnums.StructuralTypes.Floor: return "Icon_revit_floor";
                        case ConstsAndEnums.StructuralTypes.Roof: return "Icon_revit_roof";
                        default: return "Icon_revit_generic";
                    }

                case Alternative.AlternativeTypes.InsertRevitItem:
                    return "Icon_revit_generic";

                case Alternative.AlternativeTypes.InsertBcadItem:
                    return "Icon_revit_generic";

                case Alternative.AlternativeTypes.RevitTXT:
                    return "Icon_revit_generic";

                default:
                    if (attachmentsrow == null)
                    {
                        return "Icon_generic";
                    }

                    // The script runs with the merged property values as parameters. Those come
                    // from _propertyValuesWithInfos, which holds the item loaded last, with user
                    // edits looked up under the attachment's ParentGUID. A non-empty signal from
                    // the script reader is shown in a message box, and the method then carries on.
                    if (attachmentsrow.FileTypeGUID == "Filetype_csharp" || attachmentsrow.FileTypeGUID == "Filetype_vb")
                    {
                        var csection = new CrossSection();
                        var parameters = new Dictionary<string, object>();
                        foreach (var propval in GetModifiedPropertyValues(attachmentsrow.ParentGUID).Values)
                        {
                            if (propval.PropertyName != "" && propval.FinalValue != null)
                                parameters.Add(propval.PropertyName, propval.FinalValue);
                        }
                        if (attachmentsrow.IsFileGUIDNull())
                        {
                            return "";
                        }
                        var filePath = Helpers.GetFullFilePathOnDisk(supplierDataset, attachmentsrow.FileGUID);
                        FileInfo filePathInfo = new FileInfo(filePath);
                        var shortName = Path.GetFileNameWithoutExtension(filePath);
                        var directory = filePathInfo.Directory;
                        List<Shape2D> shapes = null;
                        List<DrawingPrimitiveBase> prims = null;
                        var returnstring = "";

                        var signal = CrossSection.ReadShapesAndDrawingPrimitives(shortName, directory.FullName, parameters, false, true, null, out shapes, out prims, out returnstring);
                        if (signal != "")
                        {
                            System.Windows.MessageBox.Show(signal);
                        }

                        csection.Shapes = shapes;

                        if (prims == null)
                        {
                            return "";
                        }

                        var drawing = new DrawingObjectDictionary();
                        foreach (var dp in prims)
                        {
                            drawing.Add(dp);
                        }
                        var target = Helpers.GetSolriTiaTempFolder() + "\\" + attachmentsrow.GUID;
                        var d = new Dictionary<string, object>();
                        d.Add("drawing", drawing);
                        d.Add("target", target);
                        // The path is returned at once. Writing the image is left to the queued
                        // csToPng action (the main window), which gets the drawing and the target.
                        ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(_ownerWindowGUID, ActionInformation.Actions.csToPng, d));
                        return target;

                    }
                    else if (attachmentsrow.FileTypeGUID == "Filetype_dxf")
                    {
                        // If import fails, the bundled file.png is returned instead. On success,
                        // the returned path is only filled once the queued render has run.
                        var target = Helpers.GetSolriTiaTempFolder() + "\\" + attachmentsrow.GUID;
                        if (dxfToPng(Helpers.GetFullFilePathOnDisk(supplierDataset, attachmentsrow.FileGUID), target))
                        {
                            return target;
                        }
                        else
                        {
                            return FileHelpers.PathCombine(MainWindow.AssemblyDirectory, @"resources\file.png");
                        }
                    }
                    else
                    {
                        // Revit-family and Bcad file types return the generic icon key here. Only
                        // the remaining types reach the extension-based icon.
                        if (!attachmentsrow.IsFileTypeGUIDNull())
                        {
                            if (attachmentsrow.FileTypeGUID == "Filetype_rfa"
                                || attachmentsrow.FileTypeGUID == "Filetype_revittxt"
                                || attachmentsrow.FileTypeGUID == "Filetype_revititemdll"
                                || attachmentsrow.FileTypeGUID == "Filetype_bcaditemdll")

                            {
                                return "Icon_revit_generic";
                            }
                        }
                        var fileExtension = Path.GetExtension(Helpers.GetFullFilePathOnDisk(supplierDataset, attachmentsrow.FileGUID));
                        return filetypeToImage(fileExtension);
                    }
            }
        }

        /// <summary>
        /// When done creating alternathives, hard lock until definitely done rendering
        /// </summary>
        private void AllowUIToUpdate()
        {
            // Runs a nested dispatcher loop until a callback queued at Render priority executes
            // and clears Continue, which makes PushFrame return. Work queued at higher priority,
            // rendering included, is processed first. The caller waits while the current thread's
            // dispatcher pumps messages.
            System.Windows.Threading.DispatcherFrame frame = new System.Windows.Threading.DispatcherFrame();
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render,
            new System.Windows.Threading.DispatcherOperationCallback(delegate (object parameter)
            {
                //stop the frame
                frame.Continue = false;
                return null;
            }), null);

            System.Windows.Threading.Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// 
        /// Built-in further control for hard-wired features per host software.
        /// </summary>
        /// <returns>true if the software and the version is most probably the correct one for the alternative</returns>
        bool IsAlternativeSupportedBy(Alternative.AlternativeTypes altType, ConstsAndEnums.StructuralTypes strType, ConstsAndEnums.CADSoftware cadSoftware, decimal cadSoftwareVersion)
        {
            // A table of host and type pairs that count as supported; every pair not listed is
            // false. AutoCAD, Bricscad and Tekla accept DXF, DWG, scripts and DMD, while Revit
            // accepts families, insert items and TXT. Bricscad also accepts its insert item and,
            // from version 2018, Revit families with no structural type. Bricscad 2019 with
            // RevitFamily and UNDEFINED gives true; with Beam, or at version 2017, it gives false.
            if (cadSoftware == ConstsAndEnums.CADSoftware.AutoCAD
                || cadSoftware == ConstsAndEnums.CADSoftware.Bricscad
                || cadSoftware == ConstsAndEnums.CADSoftware.Tekla)
            {
                if (altType == Alternative.AlternativeTypes.AutoCADDXF || altType == Alternative.AlternativeTypes.DynamoScript
                    || altType == Alternative.AlternativeTypes.IESDMD
                    || altType == Alternative.AlternativeTypes.AutoCADDWG)
                {
                    return true;
                }
            }

            if (cadSoftware == ConstsAndEnums.CADSoftware.Revit)
            {
                switch (altType)
                {
                    case Alternative.AlternativeTypes.RevitFamily: return true;
                    case Alternative.AlternativeTypes.InsertRevitItem: return true;
                    case Alternative.AlternativeTypes.RevitTXT: return true;
                }
            }

            if (cadSoftware == ConstsAndEnums.CADSoftware.Bricscad)
            {
                if (altType == Alternative.AlternativeTypes.InsertBcadItem)
                {
                    return true;
                }
                else if (cadSoftwareVersion >= 2018M && altType == Alternative.AlternativeTypes.RevitFamily && strType == ConstsAndEnums.StructuralTypes.UNDEFINED)
                {
                    return true; //include Revit Families to BricsCAD libraries
                }
            }

            if (cadSoftware == ConstsAndEnums.CADSoftware.SketchUp && altType == Alternative.AlternativeTypes.SketchUpModel)
            {
                return true;
            }

            if (cadSoftware == ConstsAndEnums.CADSoftware.Tekla
                && (altType == Alternative.AlternativeTypes.InsertTeklaItem || altType == Alternative.AlternativeTypes.TeklaProfile))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 
        /// Built-in further control for hard-wired features per host software.
        /// </summary>
        /// <returns>true if the software and the version is most probably the correct one for the alternative</returns>
        bool IsAlternativeSupportedBy(Alternative alt, ConstsAndEnums.CADSoftware cadSoftware, decimal cadSoftwareVersion)
        {
            return IsAlternativeSupportedBy(alt.AlternativeType, alt.StructuralType, cadSoftware, cadSoftwareVersion);
        }

        //! Create alternatives for the item.
        public List<Alternative> CreateAlternatives(string supplierGUID, string itemOrCatGUID, bool includeInherited, bool alwaysHideAlternatives, String alternativenamefilter = "", String translation = "", bool isInitialShow = true, bool recomputeDMD = false)
        {
            // Builds the sorted alternatives for one item or category. Returns null when no window
            // exists for the supplier. Returns an empty list when the category neither shows
            // sub-items as a page nor shows attachments. As side effects, the window's
            // SelectedItemGUID becomes itemOrCatGUID and _propertyValuesWithInfos is replaced.
            SupplierWindow supplierWindow = MainWindow.GetSupplierWindow(supplierGUID);
            if (supplierWindow == null)
            {
                return null;
            }

            List<Alternative> returnalts = new List<Alternative>();

            // Set before GetModifiedPropertyValues below, which reads the user edits for
            // SelectedItemGUID, so the edits of this item are the ones applied.
            supplierWindow.SelectedItemGUID = itemOrCatGUID;

            var cat = supplierWindow._supplierdataset.Categories.FindByGUID(itemOrCatGUID);
            if (cat == null)
            {
                // A GUID that is not found as a category may be mapped by
                // SystemExtension.MapExternalGuid. The mapped value is used only for the category
                // check; everything below uses the original GUID.
                string mappedGUID = itemOrCatGUID;
                if (SystemExtension.MapExternalGuid(supplierGUID, supplierWindow._supplierdataset, ref mappedGUID))
                {
                    cat = supplierWindow._supplierdataset.Categories.FindByGUID(mappedGUID);
                }
            }
            if (cat != null) {
                if(cat.IsDisplaySubItemsAsPageNull() || !cat.DisplaySubItemsAsPage)
                {
                    if (cat.IsShowAttachmentsNull() || !cat.ShowAttachments)
                    {
                        return new List<Alternative>();
                    }
                }
            }

            // Loads the values through Helpers.GetPropertyValuesWithInfo with the selected
            // localization, not through the static method of this class.
            _propertyValuesWithInfos = Helpers.GetPropertyValuesWithInfo(supplierWindow._supplierdataset, supplierWindow._solritiadataset, itemOrCatGUID, MainWindow._selectedlocalization, supplierGUID, true);
            Dictionary<string, PropertyValueInfo> propertyvalues = GetModifiedPropertyValues(supplierWindow.SelectedItemGUID);

            var attachmentsrows = Helpers.GetAttachments(supplierWindow._supplierdataset, itemOrCatGUID);
            // includeInherited replaces the item's own attachments with Helpers.GetAllAttachments,
            // after the first lookup has already run.
            if (includeInherited) attachmentsrows = Helpers.GetAllAttachments(supplierWindow._supplierdataset, itemOrCatGUID, supplierGUID);

            // Filtering runs before SolveAreaProperties, so area properties are solved only over
            // the attachments that remain.
            filterAttachmentsByRules(supplierWindow, attachmentsrows, propertyvalues);

            Helpers.SolveAreaProperties(supplierWindow._supplierdataset, propertyvalues, attachmentsrows, itemOrCatGUID);

            int alternativeindex = 0;
            foreach (SupplierDataset.AttachmentsRow attachmentsrow in attachmentsrows)
            {
                // Attachments without a file are skipped here, after filtering.
                if (attachmentsrow.IsFileGUIDNull()) continue;

                bool isActive = IsAlternativeActive(supplierWindow, attachmentsrow, attachmentsrows, propertyvalues);

                Alternative.AlternativeTypes alternativeType;
                ConstsAndEnums.StructuralTypes structuralType;
                getAlternativeTypesWithFileTypeGUID(attachmentsrow.FileTypeGUID, out alternativeType, out structuralType);

                // One alternative is made per structural type, so an attachment listing Beam and
                // Column yields two. alternativeindex counts the alternatives created and feeds
                // the 1000-plus fallback index in createAlternative. A null result from
                // createAlternative, which happens in update mode, does not advance it.
                List<ConstsAndEnums.StructuralTypes> availableStructuralTypes = ConstsAndEnums.StructuralTypesFromString(attachmentsrow.StructuralTypes);
                if (availableStructuralTypes.Count == 0)
                {
                    availableStructuralTypes.Add(structuralType);
                }
                foreach (var sType in availableStructuralTypes)
                {
                    Alternative temp = createAlternative(supplierWindow._supplierdataset, propertyvalues, attachmentsrow, alternativeType, sType, alternativeindex, itemOrCatGUID, supplierGUID, isActive);
                    if (temp != null)
                    {
                        returnalts.Add(temp);
                        ++alternativeindex;
                    }
                }
            }

            {
                // On a CADSoftware.Revit host, each structural flag found among the property names
                // (its value is not checked) adds an attachment-less RevitFamily alternative,
                // unless one with that structural type already exists. For example,
                // IsStructuralWallObject with no Wall family adds an 'Insert as wall' entry. These
                // entries take the plain running index, so they sort before all attachment
                // alternatives.
                if (_cadSoftware == ConstsAndEnums.CADSoftware.Revit)
                {
                    // generate three Alternatives when there was no .rfa file
                    List<ConstsAndEnums.StructuralTypes> types_ = new List<ConstsAndEnums.StructuralTypes>();
                    if (propertyvalues.ContainsKey("IsStructuralFloorObject"))
                    {
                        types_.Add(ConstsAndEnums.StructuralTypes.Floor);
                    }
                    if (propertyvalues.ContainsKey("IsStructuralRoofObject"))
                    {
                        types_.Add(ConstsAndEnums.StructuralTypes.Roof);
                    }
                    if (propertyvalues.ContainsKey("IsStructuralWallObject"))
                    {
                        types_.Add(ConstsAndEnums.StructuralTypes.Wall);
                    }
                    foreach (var strType in types_)
                    {
                        if (returnalts.Find(x => x.AlternativeType == Alternative.AlternativeTypes.RevitFamily && x.StructuralType == strType) == null)
                        {
                            Alternative wAlt = createAlternative(supplierWindow._supplierdataset, propertyvalues, null, Alternative.AlternativeTypes.RevitFamily, strType, alternativeindex, itemOrCatGUID, supplierGUID, true);
                            if (wAlt != null)
                            {
                                returnalts.Add(wAlt);
                                ++alternativeindex;
                            }
                        }
                    }
                }

                // Each dmd alternative is replaced in place. With DMDNotInitialized it becomes one
                // placeholder; otherwise it becomes one entry per DXF and export path that
                // FreeCADHelper reports for its file. Other alternatives are copied across in
                // order.
                if (returnalts.Any(x => x.Filetype == "dmd"))
                {
                    List<Alternative> newalts = new List<Alternative>();
                    foreach (var alt in returnalts) {
                        if (alt.Filetype == "dmd")
                        {
                            if (DMDNotInitialized)
                            {
                                Alternative newAlternative = new Alternative();
                                newAlternative.Text = "Loading...";

                                newAlternative.ImagePath = FileHelpers.PathCombine(Helpers.GetPublicSolritiaDataFolderPath(), @"webUI\resources\icons\solritia_loadingicon_transparent.gif");
                                newAlternative.Filetype = "";
                                newAlternative.AlternativeType = Alternative.AlternativeTypes.UNDEFINED;
                                newAlternative.AlternativeFunctionality = alt.AlternativeFunctionality;
                                newAlternative.AttachmentGUID = "";
                                newAlternative.FilePath = "";
                                newAlternative.ItemGUID = alt.ItemGUID;
                                newAlternative.Index = alt.Index;

                                newalts.Add(newAlternative);
                            }
                            else
                            {

                                var dxepathslist = FreeCADHelper.getDxfFilePaths(alt.FilePath);
                                var exportpathslist = FreeCADHelper.getExportFilePaths(alt.FilePath);
                                foreach (var filePath in dxepathslist.Concat(exportpathslist).ToList())
                                {
                                    //Create alternatives
                                    Alternative newAlternative = new Alternative();
                                    var filenameparts = Path.GetFileNameWithoutExtension(filePath);
                                    var fileNameParts = filenameparts.Split(new Char[] { '_' });
                                    // The text is the second '_' part in upper case, so
                                    // 'Beam_side_v2.dxf' gives 'SIDE'. A name without '_' is used
                                    // whole.
                                    if (fileNameParts.Length > 1)
                                        newAlternative.Text = fileNameParts[1].ToUpperInvariant();
                                    else
                                        newAlternative.Text = filenameparts;
                                    newAlternative.Filetype = Path.GetExtension(filePath).Replace(".", "");
                                    // The type comes from the extension through the 'Filetype_'
                                    // mapping, so an upper-case extension maps to GenericFile.
                                    getAlternativeTypesWithFileTypeGUID("Filetype_" + newAlternative.Filetype, ref newAlternative);
                                    if (IsAlternativeSupportedForInsertion(newAlternative, _cadSoftware, _softwareVersion))
                                    {
                                        newAlternative.AlternativeFunctionality = Alternative.AlternativeFunctionalities.createWhenClicked;
                                    }
                                    else
                                    {
                                        newAlternative.AlternativeFunctionality = Alternative.AlternativeFunctionalities.openWhenClicked;
                                    }

                                    // Only with recomputeDMD are the exported files treated as
                                    // present. A DXF preview is rendered from
                                    // '<name>_THUMBNAIL.dxf' next to the file, other types get an
                                    // icon, and FilePath is kept. Without recomputeDMD, the image
                                    // is the loading gif and FilePath is ''.
                                    if (recomputeDMD) {
                                        if (newAlternative.AlternativeType == Alternative.AlternativeTypes.AutoCADDXF)
                                        {
                                            var thumbnailPath = (Path.GetDirectoryName(filePath) + "\\" + Path.GetFileNameWithoutExtension(filePath) + "_THUMBNAIL" + Path.GetExtension(filePath));
                                            var resultPath = Helpers.GetSolriTiaTempFolder() + "\\" + Helpers.CreateGUID() + ".png";

                                            var check = dxfToPng(thumbnailPath, resultPath);
                                            newAlternative.ImagePath = check ? resultPath : FileHelpers.PathCombine(MainWindow.AssemblyDirectory, @"resources\file.png");
                                        }
                                        else
                                        {
                                            newAlternative.ImagePath = filetypeToImage(newAlternative.Filetype);
                                        }
                                    }
                                    else
                                    {
                                        newAlternative.ImagePath = FileHelpers.PathCombine(Helpers.GetPublicSolritiaDataFolderPath(), @"webUI\resources\icons\solritia_loadingicon_transparent.gif");
                                    }

                                    newAlternative.AttachmentGUID = "";
                                    newAlternative.FilePath = recomputeDMD ? filePath : "";
                                    newAlternative.ItemGUID = alt.ItemGUID;
                                    newAlternative.Index = alt.Index;
                                    // DXF text settings are copied from the dmd alternative. Other
                                    // types get '' and '0;0'.
                                    newAlternative.TextInDXF = (newAlternative.AlternativeType == Alternative.AlternativeTypes.AutoCADDXF) ? alt.TextInDXF : "";
                                    newAlternative.TextPositionInDXF = (newAlternative.AlternativeType == Alternative.AlternativeTypes.AutoCADDXF) ? alt.TextPositionInDXF : "0;0";
                                    setAlternativeCategory(ref newAlternative);
                                    newalts.Add(newAlternative);
                                }
                            }
                        }
                        else
                        {
                            newalts.Add(alt);
                        }
                    }
                    returnalts = newalts;
                }

                // Clickable alternatives are renamed 'Update' (both Text and FunctionalityText)
                // when updates are enabled for the item, and removed otherwise. Those whose text
                // contains 'legend', in any letter case, are kept unchanged, and open-only
                // alternatives pass through as they are.
                if (updateMode)
                {
                    List<Alternative> updatealts = new List<Alternative>();
                    foreach (var alt in returnalts)
                    {
                        if(alt.AlternativeFunctionality == Alternative.AlternativeFunctionalities.createWhenClicked && !alt.Text.ToLower().Contains("legend"))
                        {
                            if(Helpers.IsRevitUpdateEnabledForItem(supplierWindow._supplierdataset, supplierGUID, itemOrCatGUID))
                                alt.Text = alt.FunctionalityText = "Update";
                            else
                                continue;
                        }
                        updatealts.Add(alt);
                    }
                    returnalts = updatealts;
                }


                // On these hosts, alternatives the host cannot use are moved back by 100000 so
                // they sort after every usable one; an unsupported 10003 becomes 110003.
                if (_cadSoftware == ConstsAndEnums.CADSoftware.Revit
                    || _cadSoftware == ConstsAndEnums.CADSoftware.AutoCAD
                    || _cadSoftware == ConstsAndEnums.CADSoftware.Bricscad
                    || _cadSoftware == ConstsAndEnums.CADSoftware.Tekla)
                {
                    returnalts.ForEach(a =>
                    {
                        if (!IsAlternativeSupportedBy(a, _cadSoftware, _softwareVersion))
                        {
                            a.Index += 100000;
                        }
                    });
                }

                // Index order: Revit fallbacks use the bare running index (0, 1, ...), attachments
                // without an Index use 1000 plus that index, and attachments with an Index use
                // 10000 plus it. List.Sort is not stable, so alternatives with equal indexes can
                // change places.
                returnalts.Sort(delegate (Alternative a, Alternative b)
                {
                    return a.Index.CompareTo(b.Index);
                });

                return returnalts;
            }
        }

        /// <summary>
        /// Turns one attachment and one structural type into an Alternative, or builds an
        /// attachment-less Revit family entry when attachmentsrow is null. Returns null only in
        /// update mode, for a RevitFamily whose item does not allow updates; callers skip nulls.
        /// </summary>
        private Alternative createAlternative(SupplierDataset supplierDataset, Dictionary<string, PropertyValueInfo> propertyvalues, SupplierDataset.AttachmentsRow attachmentsrow, Alternative.AlternativeTypes alternativetype, ConstsAndEnums.StructuralTypes structuralType, int index, string itemOrCatGUID, string supplierGUID, bool isActive)
        {
            Alternative r = new Alternative();
            r.ItemGUID = itemOrCatGUID;
            r.SupplierGUID = supplierGUID;
            r.IsActive = isActive;
            r.AlternativeCategory = Alternative.AlternativeCategories.None;
            // With no attachment, the entry is always clickable, labelled 'Revit file' and classed
            // as BIM. The insert-label step below then renames it after its structural type.
            if (attachmentsrow == null)
            // Alternatives which contain no info from a SupplierDataset.AttachmentsRow
            {
                r.AlternativeType = alternativetype;
                r.AlternativeFunctionality = Alternative.AlternativeFunctionalities.createWhenClicked;
                r.Index = index;
                r.StructuralType = structuralType;
                r.Text = MainWindow.getLocalizedText("Revit file");
                r.Filetype = "";
                r.AlternativeCategory = Alternative.AlternativeCategories.BIM;
            }
            else
            {
                // A null Name is written back as '' into the dataset row. An empty name leaves
                // Text unset here, so later steps or the defaults fill it.
                if (attachmentsrow.IsNameNull()) attachmentsrow.Name = "";

                if (!attachmentsrow.IsNameNull() && attachmentsrow.Name != "")
                {
                    r.Text = MainWindow.getLocalizedText(attachmentsrow.Name);
                }
                r.FilePath = Helpers.GetFullFilePathOnDisk(supplierDataset, attachmentsrow.FileGUID);
                r.AlternativeType = alternativetype;
                r.StructuralType = structuralType;
                r.AttachmentGUID = attachmentsrow.GUID;

                // Script output is typed by attachment type: 'atttype_textdocument' scripts
                // produce a pdf brochure, and all other scripts produce a dxf CAD file.
                if (r.AlternativeType == Alternative.AlternativeTypes.DynamoScript)
                {
                    if (attachmentsrow.AttachmentTypeGUID == "atttype_textdocument")
                    {
                        r.Filetype = "pdf";
                        r.AlternativeCategory = Alternative.AlternativeCategories.Brochure;
                    }
                    else
                    {
                        r.Filetype = "dxf";
                        r.AlternativeCategory = Alternative.AlternativeCategories.CAD;
                    }
                }
                else if (r.AlternativeType == Alternative.AlternativeTypes.InsertRevitItem)
                {
                    r.Filetype = "Revit";
                    r.AlternativeCategory = Alternative.AlternativeCategories.BIM;
                    if (String.IsNullOrEmpty(r.Text))
                    {
                        r.Text = "Insert";
                    }
                }
                else if (r.AlternativeType == Alternative.AlternativeTypes.InsertBcadItem)
                {
                    r.Filetype = "Bcad";
                    r.AlternativeCategory = Alternative.AlternativeCategories.BCad;
                    if (String.IsNullOrEmpty(r.Text))
                    {
                        r.Text = "Insert";
                    }
                }
                else
                {
                    // Filetype is the text after the last '.' of the path, in lower case, so
                    // 'Beam.DWG' gives 'dwg'. A path with no '.' yields the whole path.
                    r.Filetype = r.FilePath.Split(new char[] { '.' }).Last().ToLower();
                    setAlternativeCategory(ref r);
                }
                if (IsAlternativeSupportedForInsertion(r, _cadSoftware, _softwareVersion))
                {
                    r.AlternativeFunctionality = Alternative.AlternativeFunctionalities.createWhenClicked;
                }
                else
                {
                    r.AlternativeFunctionality = Alternative.AlternativeFunctionalities.openWhenClicked;
                }

                // Attachments with an Index get 10000 plus it, and the others get 1000 plus the
                // running index. Indexed attachments therefore sort after unindexed ones: Index 3
                // gives 10003, and running index 2 gives 1002.
                if (attachmentsrow.IsIndexNull())
                {
                    r.Index = 1000 + index;
                }
                else
                {
                    r.Index = 10000 + attachmentsrow.Index;
                }

                // TextInDXF comes from the parent item, or from the parent category when no item
                // has that GUID. Its <%Name%> placeholders are filled with final values, so 'Size
                // <%W%>' with W '200' gives 'Size 200'. The text position defaults to '0;0' when
                // the row has none.
                SupplierDataset.ItemsRow itemsRow = supplierDataset.Items.FindByGUID(attachmentsrow.ParentGUID);
                SupplierDataset.CategoriesRow category = (itemsRow == null) ? supplierDataset.Categories.FindByGUID(attachmentsrow.ParentGUID) : null;
                String textInDXF = "";

                if (itemsRow != null)
                {
                    textInDXF = itemsRow.IsTextInDXFNull() ? null : itemsRow.TextInDXF;
                }
                else {
                    textInDXF = category.IsTextInDXFNull() ? null : category.TextInDXF;
                }

                if (textInDXF != null && textInDXF != "")
                {
                    foreach (var v in propertyvalues.Values)
                    {
                        textInDXF = textInDXF.Replace("<%" + v.PropertyName + "%>", v.FinalValue);
                    }
                    r.TextInDXF = textInDXF;
                    var textPositionInDXF = (!attachmentsrow.IsTextPositionInDXFNull() && attachmentsrow.TextPositionInDXF != "") ? attachmentsrow.TextPositionInDXF : "0;0";
                    r.TextPositionInDXF = textPositionInDXF;
                }
                if (!attachmentsrow.IsFunctionalityTextNull() && attachmentsrow.FunctionalityText != "")
                {
                    r.FunctionalityText = attachmentsrow.FunctionalityText;
                }

                // update revit items
                if (updateMode && r.AlternativeType == Alternative.AlternativeTypes.RevitFamily)
                {
                    // Runs after FunctionalityText has been read from the row, so 'Update'
                    // replaces it. A null result makes CreateAlternatives skip this attachment for
                    // this structural type.
                    if (Helpers.IsRevitUpdateEnabledForItem(supplierDataset, supplierGUID, itemOrCatGUID))
                        r.FunctionalityText = "Update";
                    else
                        return null;
                }

                if (!attachmentsrow.IsFunctionalityImageGUIDNull() && attachmentsrow.FunctionalityImageGUID != "" && attachmentsrow.FunctionalityImageGUID != "<none>")
                {
                    r.FunctionalityImagePath = Helpers.GetFullFilePathOnDisk(supplierDataset, attachmentsrow.FunctionalityImageGUID);
                }
            }

            // && binds tighter than ||, so the label is replaced either when FunctionalityText
            // starts with 'insert' in any case or when there is no attachment. Only Wall, Floor,
            // Roof, Beam and Column have labels; other structural types keep the text already set.
            if (!String.IsNullOrEmpty(r.FunctionalityText) && r.FunctionalityText.ToLower().StartsWith("insert") || attachmentsrow == null)
            {
                switch (r.StructuralType)
                {
                    case ConstsAndEnums.StructuralTypes.Wall:
                        r.Text = MainWindow.getLocalizedText("Insert as wall");
                        break;
                    case ConstsAndEnums.StructuralTypes.Floor:
                        r.Text = MainWindow.getLocalizedText("Insert as floor");
                        break;
                    case ConstsAndEnums.StructuralTypes.Roof:
                        r.Text = MainWindow.getLocalizedText("Insert as roof");
                        break;
                    case ConstsAndEnums.StructuralTypes.Beam:
                        r.Text = MainWindow.getLocalizedText("Insert as beam");
                        break;
                    case ConstsAndEnums.StructuralTypes.Column:
                        r.Text = MainWindow.getLocalizedText("Insert as column");
                        break;
                }
            }

            // The image is chosen last, from the final type and structural type.
            // getAlternativeImage may queue a render and return its path before the file exists.
            r.ImagePath = getAlternativeImage(supplierDataset, attachmentsrow, r.AlternativeType, r.StructuralType);
            return r;
        }

    }
}
