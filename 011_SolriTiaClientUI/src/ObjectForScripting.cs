/*
 * Serves as the object the supplier web UI calls from JavaScript. Each public method reads the
 * current supplier's SupplierDataset, SolriTiaDataset and settings, then returns plain values or
 * JSON built with JavaScriptSerializer, or enqueues an ActionInformation on
 * ThreadMessageHandler.MessageQueue for processing on another thread. Most calls depend on the
 * current-supplier state (_supplierGUID, _supplierdataset, _solritiadataset, _ownerWindowGUID and
 * supplierWebRoot), and only setSupplierGUID sets it; the constructor leaves the datasets null, so
 * setSupplierGUID must run before any dataset-reading method. SupplierScope switches that state
 * for the length of a using block, so one call can read another supplier's data. Work finished
 * elsewhere comes back by polling: the script requests and then calls pollAlternatives,
 * pollLibraryVersion, pollSoftwareVersion, nodePageReady or callExtensionEx again until a result
 * is there.
 */
using ElreRia;
using VeldeVo;
using DaldeVo;
using SolriTia.UserManager;
using SolriTia.CADTools;
using System;
using System.IO;
using System.Windows;

using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Web.Script.Serialization;
using System.Text.RegularExpressions;
using static VeldeVo.ConstsAndEnums;

namespace SolriTia.ClientUI
{
    public class ObjectForScripting
    {
        /// <summary>
        /// Screen rectangle of the UI window, read only by getScreenGrab. The fields are static, so
        /// every instance shares one rectangle. Width and height must be positive before a grab,
        /// because a zero-sized Bitmap cannot be created.
        /// </summary>
        public static double WindowLeft = 0;
        public static double WindowTop = 0;
        public static double WindowWidth = 0;
        public static double WindowHeight = 0;

        /// <summary>
        /// Instance GUID of the supplier window that owns the current supplier, stamped on every
        /// queued ActionInformation so the handler can route it. setSupplierGUID sets it to null
        /// when the supplier has no open window.
        /// </summary>
        private string _ownerWindowGUID;

        /// <summary>
        /// CAD-side data. Its Levels feed getCADLevels and the LevelOpenings rows written by
        /// saveConfiguration, and its FamilyInstances feed getFamilyInstances.
        /// </summary>
        private CADData _caddata;

        /// <summary>
        /// _supplierdataset is used to fetch attributes from the component product library.
        /// </summary>
        private SupplierDataset _supplierdataset;
        /// <summary>
        /// _solritiadataset is only to be used internally by the SolriTia user interface and to fetch the supplier id's present in the UI.
        /// </summary>
        private SolriTiaDataset _solritiadataset;
        /// <summary>
        /// _librarysettingsdataset is used to fetch/set properties in the current component library.
        /// </summary>
        private LibrarySettings _librarysettingsdataset;
        /// <summary>
        /// The user's property overrides, indexed first by item GUID and then by property name.
        /// getPropertyValue and saveConfiguration let these values win over dataset values, and the
        /// user-configuration methods merge into and out of this collection.
        /// </summary>
        private PropertyValues _usereditedpropertyvalues;
        /// <summary>
        /// Host CAD version. getDllPath picks extension builds against it, and getCADVersion
        /// truncates it to an int.
        /// </summary>
        private decimal _softwareVersion;
        private UserSettings _usersettings;
        /// <summary>
        /// Readiness of the node page named by itemInProgress. renderNodePage clears it when it
        /// queues a render, and setNodePageReady sets it only for the same item, so a completion
        /// for an earlier item does not mark the current one ready.
        /// </summary>
        private bool htmlReady = false;
        /// <summary>
        /// GUID of the current supplier. It is null until the first setSupplierGUID call, which is
        /// its only writer, and setSupplierGUID compares it with the incoming GUID to skip
        /// reloading the same supplier.
        /// </summary>
        private string _supplierGUID = null;
        /// <summary>
        /// Disk folder that holds the current supplier's front-page HTML file. It is recomputed on
        /// each supplier switch and handed to the script with forward slashes by
        /// getSupplierWebRoot.
        /// </summary>
        string supplierWebRoot;
        string solritiaDataFolder = Helpers.GetPublicSolritiaDataFolderPath();
        /// <summary>
        /// Item GUID that the script stores and reads back through setPreselectedItemGuid and
        /// getPreselectedItemGuid.
        /// </summary>
        string preselectedItemGuid = null;
        public bool alternativesReady;

        public bool isNewUI() { return true; }

        /// <summary>
        /// Source of alternative request ids. Random.Next never returns a negative number, so a
        /// fresh id can never equal the initial -1 response id.
        /// </summary>
        Random rand = new Random();
        /// <summary>
        /// Host CAD platform as a flags value. getPlatformName decodes its bits, while equality
        /// tests pick the alternative-category order and decide whether a partner library opens in
        /// this UI.
        /// </summary>
        CADSoftware _cadSoftware = CADSoftware.All;

        /// <summary>
        /// Request/response pair for the alternatives list. requestAlternatives draws a new request
        /// id, and pollAlternatives returns the list only once alternativeResponseId equals that
        /// id. Both start at -1, so a poll before any request returns the current list.
        /// </summary>
        public int alternativeRequestId = -1;
        public int alternativeResponseId = -1;
        /// <summary>
        /// Current download alternatives. dragDrop, openAttachment, insertAttachment and
        /// downloadAttachment address them by position, and pollAlternatives serializes the whole
        /// list.
        /// </summary>
        public List<Alternative> alternatives = new List<Alternative>();
        /// <summary>
        /// GUID of the node page most recently requested through renderNodePage.
        /// saveUserConfigurationForCurrentNode also treats it as the current node to save.
        /// </summary>
        string itemInProgress = "";
        /// <summary>
        /// Attachment GUIDs whose download was requested and not yet reported finished. Because
        /// this is a List and Remove drops one occurrence, a GUID requested twice needs two finish
        /// reports before attachmentDownloading turns false.
        /// </summary>
        List<string> _downloadingAttQueue = new List<string>();
        /// <summary>
        /// Static, so every instance shares the flag; the script writes it through
        /// setShellExecuteDownloads.
        /// </summary>
        public static bool ShellExecuteDownloads = false;

        /// <summary>
        /// Four-state result of an asynchronous yes/no check. A request sets Awaiting, the
        /// answering side sets True or False, and the matching poll hands out True or False once
        /// before resetting to Undefined.
        /// </summary>
        public enum BoolRequestStatus { True, False, Awaiting, Undefined }
        public BoolRequestStatus libraryUpdateAvailable = BoolRequestStatus.Undefined;
        public BoolRequestStatus softwareUpdateAvailable = BoolRequestStatus.Undefined;

        string downloadedFilePath = "";

        /// <summary>
        /// Datasets of suppliers that have no open window, keyed by supplier GUID.
        /// GetSupplierDataset loads each from disk on first use and keeps it for the life of this
        /// object.
        /// </summary>
        Dictionary<string, SupplierDataset> _windowlessSuppliersDatasets = new Dictionary<string, SupplierDataset>();

        /// <summary>
        /// Only stores the collaborators. The supplier datasets and the owner window stay null
        /// until setSupplierGUID picks a supplier, so any dataset-reading method called before then
        /// dereferences null.
        /// </summary>
        public ObjectForScripting(CADData caddata, LibrarySettings librarysettingsdataset, PropertyValues usereditedpropertyvalues, CADSoftware cadSoftware, decimal softwareVersion, UserSettings usersettings)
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

        // Utility
        public string getPlatformName()
        {
            // Maps every CADSoftware member name to its int value, so the loop can test each
            // member's bits against the host platform.
            Dictionary<string, int> enumDict = Enum.GetValues(typeof(CADSoftware)).Cast<CADSoftware>().ToDictionary(t => t.ToString(), t => (int)t);

            string returnText = "";
            foreach (KeyValuePair<string, int> pair in enumDict)
            {
                // Treats _cadSoftware as bit flags: a member is listed, lowercased and
                // comma-prefixed, when it shares at least one bit with the host value. All and
                // zero-valued members never pass. For a host value equal to one single-bit member,
                // the result is that member's lowercase name; a member whose value combines
                // several bits also matches if any one of them is set.
                if ((((int)_cadSoftware) & pair.Value) > 0 && (pair.Key.ToLower() != "all"))
                {
                    returnText += "," + pair.Key.ToLower();
                }
            }

            // Drops the leading comma. A host value with no matching bits yields an empty string.
            if (returnText.Length > 0)
                returnText = returnText.Substring(1);

            return returnText;
        }

        public int getCADVersion()
        {
            // Casting the decimal truncates toward zero, so a version such as 2021.5 is reported
            // as 2021.
            return (int)_softwareVersion;
        }

        public int getPlatform()
        {
            return (int)_cadSoftware;
        }

        public void setShellExecuteDownloads(bool _execute)
        {
            ObjectForScripting.ShellExecuteDownloads = _execute;
        }

        public void addActionReturnValues(string guid, string value)
        {
            // Appends to the shared static ThreadMessageHandler.ActionReturnValues list; adding
            // the same guid twice gives two entries.
            ThreadMessageHandler.ActionReturnValues.Add(new ActionReturnValue(guid, value));
        }

        public object callExtension(string requestGUID, string extensionname, string parameters)
        {
            // Passes the current supplier, so the SupplierScope inside callExtensionEx switches
            // nothing.
            return callExtensionEx(_supplierGUID, requestGUID, extensionname, parameters);
        }

        public void activateConfiguratorBrowser(string browserId, string url)
        {
            // Queued rather than run here; the URL travels as the action's second argument, next
            // to the browser id.
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.ActivateConfiguratorBrowser, browserId, url, ""));
        }

        public void hideConfiguratorBrowsers(string currentpageid)
        {
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.HideConfiguratorBrowsers, currentpageid, ""));
        }

        public object callExtensionEx(string supplierGUID_, string requestGUID, string extensionname, string parameters)
        {
            // Polling protocol: the first call for a requestGUID registers an ExtensionCallData
            // and queues CallCADExtension. Every call then returns "Awaiting" until the other
            // thread sets HasFinished, after which the next call removes the entry and returns
            // ResultValue. The scope makes _supplierGUID and _supplierdataset those of
            // supplierGUID_ for the whole call, so the DLL lookup and the stored SupplierGuid
            // belong to that supplier. Once a result has been handed out, reusing the same
            // requestGUID starts a new call.
            using (new SupplierScope(this, supplierGUID_))
            {
                if (ThreadMessageHandler.ExtensionCallDatas.ContainsKey(requestGUID))
                {
                    ExtensionCallData extensionCallData = ThreadMessageHandler.ExtensionCallDatas[requestGUID];
                    if (extensionCallData.HasFinished == false)
                    {
                        //The requested operation has not yet been completed. Tell JavaScript it should call this function again.
                        return "Awaiting";
                    }
                    else
                    {
                        //We have a result, we can remove the operation and return the result.
                        ThreadMessageHandler.ExtensionCallDatas.Remove(requestGUID);
                        return extensionCallData.ResultValue;
                    }
                }
                else
                {
                    //The operation with the given requestGUID has not yet been queued, we must queue it for processing to the other thread.
                    ExtensionCallData callData = new ExtensionCallData()
                    {
                        SupplierGuid = _supplierGUID,
                        Parameters = parameters,
                        DllFilePath = getDllPath(extensionname)
                    };
                    // Registered before enqueuing, so the entry already exists under requestGUID
                    // when the other thread takes the message and looks it up.
                    ThreadMessageHandler.ExtensionCallDatas.Add(requestGUID, callData);

                    ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.CallCADExtension, requestGUID));
                    return "Awaiting";
                }
            }
        }

        string getDllPath(string extensionname)
        {
            // Selects every extension row with this exact name, in ascending SoftwareVersion order
            // with null read as 0. The query is deferred, so Count, the loop and Last each run it
            // again over the table.
            var matchingRows = _supplierdataset.CADExtensions.Cast<SupplierDataset.CADExtensionsRow>().Where(row => row.Name == extensionname).OrderBy(row => row.IsSoftwareVersionNull() ? 0 : row.SoftwareVersion);
            if (matchingRows.Count() > 0)
            {
                // An empty GUID means no row has fitted yet. The version starts at -1, so any
                // non-negative fitting version replaces it.
                string guidOfFittedVersion = "";
                decimal versionOfFittedVersion = -1;
                foreach (SupplierDataset.CADExtensionsRow row in matchingRows)
                {
                    decimal softwareVersion = row.IsSoftwareVersionNull() ? 0 : row.SoftwareVersion;
                    // A row with no version, or version zero, applies to every host version and is
                    // taken at once. In ascending order such a row comes before every positive
                    // version.
                    if (softwareVersion == 0)
                    {
                        guidOfFittedVersion = row.FileGUID;
                        versionOfFittedVersion = softwareVersion;
                        break;
                    }

                    // Otherwise keeps the highest version that is not above the host version. With
                    // rows 2019, 2021 and 2023 and host 2022, the loop takes 2019, replaces it
                    // with 2021, and skips 2023.
                    if (softwareVersion <= _softwareVersion &&
                        softwareVersion > versionOfFittedVersion)
                    {
                        guidOfFittedVersion = row.FileGUID;
                        versionOfFittedVersion = softwareVersion;
                    }
                }

                // When no row fits, for example host 2018 against rows 2019 and 2021, the
                // highest-version row (2021) is used instead.
                if (guidOfFittedVersion == "")
                    guidOfFittedVersion = matchingRows.Last().FileGUID;

                // An empty path means the file GUID did not resolve on disk. The user is told, and
                // the empty path is still returned to the caller.
                string filePath = Helpers.GetFullFilePathOnDisk(_supplierdataset, guidOfFittedVersion);
                if (filePath == "")
                    MessageBox.Show("File GUID not valid for extension: " + extensionname);
                return filePath;
            }
            else
                MessageBox.Show("Cannot find extension with name: " + extensionname);

            // Reached only when no extension has this name, after the message box.
            return "";
        }

        public void selectItemWithIndex(int index)
        {
            // The index travels as a string in the action arguments.
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.SetSelectedItemWithIndex, index.ToString()));
        }

        //Some things are not ready at the time of the first load of the web page so we need these wrapper api's
        public string[] getAttachments(object itemguid)
        {
            // Returns attachment GUIDs in the order Helpers.GetAllAttachments yields them for the
            // item, passing the main supplier's GUID along. itemguid must be a string, or the cast
            // throws.
            List<string> ret = new List<string>();
            List<SupplierDataset.AttachmentsRow> allAtachments = Helpers.GetAllAttachments(_supplierdataset, (string)itemguid, getMainSupplierGUID());
            foreach (SupplierDataset.AttachmentsRow attachment in allAtachments)
            {
                ret.Add(attachment.GUID);
            }

            return ret.ToArray();
        }

        //Some things are not ready at the time of the first load of the web page so we need these wrapper api's
        public string[] getAttachmentNames(object itemguid)
        {
            // Same attachment list as getAttachments, mapped to each attachment's file name
            // through the Files table, so positions in the two arrays line up. Each attachment's
            // FileGUID is expected to exist in Files.
            List<string> ret = new List<string>();
            List<SupplierDataset.AttachmentsRow> allAtachments = Helpers.GetAllAttachments(_supplierdataset, (string)itemguid, getMainSupplierGUID());
            foreach (SupplierDataset.AttachmentsRow attachment in allAtachments)
            {
                ret.Add(_supplierdataset.Files.FindByGUID(attachment.FileGUID).Filename);
            }

            return ret.ToArray();
        }

        public string getClickedItemGuid(string supplierGUID = null)
        {
            // The scope switches supplier only when supplierGUID is given. The window lookup then
            // uses the scoped supplier, and an empty string means that supplier has no open
            // window.
            using (new SupplierScope(this, supplierGUID))
            {
                var supplierWindow = MainWindow.GetSupplierWindow(_supplierGUID);

                if (supplierWindow == null)
                    return "";

                return supplierWindow.LastClickedItemGUID;
            }
        }

        public object[] getSiblingCategoryGUIDs(object parentCatGuid)
        {
            // Returns the GUIDs of categories whose parent is parentCatGuid, that is, its
            // children, in table order. The array is empty when it has none.
            object[] ret = _supplierdataset.Categories.Cast<SupplierDataset.CategoriesRow>()
                .Where(child => child != null && ((string)parentCatGuid).Equals(child.ParentCategoryGUID))
                .Select(child => child.GUID).ToArray();

            return ret;
        }

        public string getGroups(object propertyname, object itemguid)
        {
            // Localization is passed empty here, unlike the other property lookups, which pass the
            // selected one.
            List<List<PropertyValueInfo>> propVsInfo = Helpers.GetPropertyValuesWithInfo(_supplierdataset, _solritiadataset, (string)itemguid, "");
            string groupName = "";
            // The result is propertyname itself when the item has a property of that name, and an
            // empty string otherwise.
            foreach (List<PropertyValueInfo> vert in propVsInfo)
            {
                foreach (PropertyValueInfo info in vert)
                {
                    if (info.PropertyName.Equals((string)propertyname))
                        groupName = info.PropertyName;
                }
            }

            return groupName;
        }

        public string getClickedItemParentGuid(object itemguid)
        {
            // Category rows are searched first, so a GUID present in both tables reports the
            // category's parent. Returns null when neither table has the GUID.
            SupplierDataset.CategoriesRow rowInfoCat = _supplierdataset.Categories.FirstOrDefault(x => x.GUID == (string)itemguid);
            if (rowInfoCat != null)
                return rowInfoCat.ParentCategoryGUID;

            SupplierDataset.ItemsRow rowInfoItem = _supplierdataset.Items.FirstOrDefault(x => x.GUID == (string)itemguid);
            if (rowInfoItem != null)
                return rowInfoItem.ParentCategoryGUID;

            return null;
        }

        public string getLocalization()
        {
            return MainWindow.getLocalization();
        }
        public string getTranslatedText(object nativeword)
        {
            return MainWindow.getLocalizedText((string)nativeword);
        }

        public object[] getPropertyValueListsByName(object name)
        {
            List<string> ret = new List<string>();

            string keyName = "";
            // When several value lists share the name, the last one in table order wins. With no
            // match, keyName stays empty and only values whose ValueListGUID is empty are
            // collected.
            foreach (SupplierDataset.ValueListsRow listsRow in _supplierdataset.ValueLists)
            {
                if (listsRow.Name.Equals((string)name))
                {
                    keyName = listsRow.GUID;
                }
            }
            foreach (SupplierDataset.ValueListValuesRow valueRow in _supplierdataset.ValueListValues)
            {
                if (valueRow.ValueListGUID.Equals(keyName))
                {
                    ret.Add(valueRow.Value);
                }
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Converts a BindingValueListValue row to its plain view object, turning null columns into
        /// empty strings. Any exception while reading the row, for example from the GUID accessor,
        /// makes it return null, and getFilteringGroupData places that null into its list as it is.
        /// </summary>
        public BindingValueListValue ToFB(SupplierDataset.BindingValueListValueRow bindingValueListValueRow)
        {
            try
            {
                string guid = bindingValueListValueRow.GUID;
                string value = bindingValueListValueRow.IsValueNull() ? "" : bindingValueListValueRow.Value;
                string displayName = bindingValueListValueRow.IsDisplayNameNull() ? "" : bindingValueListValueRow.DisplayName;
                string index = bindingValueListValueRow.IsIndexNull() ? "" : bindingValueListValueRow.Index;
                string subValueListGUID = bindingValueListValueRow.IsSubValueListGUIDNull() ? "" : bindingValueListValueRow.SubValueListGUID;
                string excludeGUIDs = bindingValueListValueRow.IsExcludeGUIDsNull() ? "" : bindingValueListValueRow.ExcludeGUIDs;
                string valueListGUID = bindingValueListValueRow.IsValueListGUIDNull() ? "" : bindingValueListValueRow.ValueListGUID;
                string valueListValueGUID = bindingValueListValueRow.IsValueListValueGUIDNull() ? "" : bindingValueListValueRow.ValueListValueGUID;
                string language = bindingValueListValueRow.IsLanguageNull() ? "" : bindingValueListValueRow.Language;
                return new BindingValueListValue(guid, value, displayName, index, subValueListGUID,
                excludeGUIDs, valueListGUID, valueListValueGUID, language);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Same conversion for a BindingValueList row. The integer columns Index and Data default
        /// to 0 when null, and the Type column becomes filterType.
        /// </summary>
        public BindingValueList ToFB(SupplierDataset.BindingValueListRow bindingValueListRow)
        {
            try
            {
                string guid = bindingValueListRow.GUID;
                string name = bindingValueListRow.IsNameNull() ? "" : bindingValueListRow.Name;
                string valueListGUID = bindingValueListRow.IsValueListGUIDNull() ? "" : bindingValueListRow.ValueListGUID;
                int index = bindingValueListRow.IsIndexNull() ? 0 : bindingValueListRow.Index;
                int data = bindingValueListRow.IsDataNull() ? 0 : bindingValueListRow.Data;
                string filterType = bindingValueListRow.IsTypeNull() ? "" : bindingValueListRow.Type;
                string language = bindingValueListRow.IsLanguageNull() ? "" : bindingValueListRow.Language;
                return new BindingValueList(guid, name, valueListGUID, index, data, filterType, language);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Same conversion for a FilterBinding row into a FilteringBinding, with null text columns
        /// sent as empty strings.
        /// </summary>
        public FilteringBinding ToFB(SupplierDataset.FilterBindingRow filterBindingRow)
        {
            try
            {
                string guid = filterBindingRow.GUID;
                string bindingGuids = filterBindingRow.IsBindingGUIDsNull() ? "" : filterBindingRow.BindingGUIDs;
                string hashCode = filterBindingRow.IsHashCodeNull() ? "" : filterBindingRow.HashCode;
                string targetGUID = filterBindingRow.IsTargetGUIDNull() ? "" : filterBindingRow.TargetGUID;
                return new FilteringBinding(guid, bindingGuids, hashCode, targetGUID);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public List<FilteringDropdownData> getFilteringGroupData()
        {
            TemplateNetScripting _templatescripting = new TemplateNetScripting();

            // Builds one FilteringDropdownData per BindingValueList row, in table order. Each
            // group is paired with the value rows whose ValueListGUID equals that group's GUID.
            SupplierDataset.BindingValueListDataTable bindings = _supplierdataset.BindingValueList;
            List<FilteringDropdownData> returnList = new List<FilteringDropdownData>();


            foreach (SupplierDataset.BindingValueListRow bvl in bindings)
            {
                FilteringDropdownData data = new FilteringDropdownData();
                data.Group = ToFB(bvl);

                List<SupplierDataset.BindingValueListValueRow> returnValues = _supplierdataset.BindingValueListValue.Where(x => x.ValueListGUID.Equals(bvl.GUID)).ToList();

                // Values is assigned only when the group has value rows; otherwise it keeps
                // whatever a new FilteringDropdownData starts with.
                if (returnValues.Count > 0)
                {
                    List<BindingValueListValue> _bindingValueListValue = returnValues.Select(x => (ToFB(x))).ToList();
                    data.Values = _bindingValueListValue;
                }
                returnList.Add(data);
            }
            return returnList;
        }

        public string getFilteringHashCode(string filteringSelections)
        {
            // filteringSelections must be valid JSON for a list of strings, or Deserialize throws
            // before any lookup.
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            List<string> deserializedResult = serializer.Deserialize<List<string>>(filteringSelections);

            SupplierDataset.FilterBindingDataTable _filterBindingTable = _supplierdataset.FilterBinding;
            string hashCode = "";

            foreach (SupplierDataset.FilterBindingRow row in _filterBindingTable)
            {
                // Compares the raw input string with BindingGUIDs, so the caller's serialization
                // must match the stored text character for character. The last matching row wins,
                // and no match gives an empty string.
                if (row.BindingGUIDs.Equals(filteringSelections))
                {
                    hashCode = row.HashCode;
                }
            }
            return hashCode;
        }

        //Retrieves all items that have the same propertyname as the currently clicked item and sorts the list of item guids by the clicked property name
        public string[] getSortedGrid(object propertyName)
        {
            // Returns null when the current supplier has no open window. Otherwise the last
            // clicked GUID is read as a category, and its direct items are examined.
            SupplierWindow supplierWindow = MainWindow.GetSupplierWindow(_supplierGUID);
            if (supplierWindow == null)
                return null;

            string[] itemGUIDS = getItemGUIDs(supplierWindow.LastClickedItemGUID);
            string propName = (string)propertyName;
            List<string> retItems = new List<string>();
            string desiredProperty = propName;
            // Keeps the items' Index order from getItemGUIDs and adds an item GUID once for every
            // PropertyValueInfo carrying the requested name.
            for (int i = 0; i < itemGUIDS.Count(); i++)
            {
                List<List<PropertyValueInfo>> propVsInfo = Helpers.GetPropertyValuesWithInfo(_supplierdataset, _solritiadataset, itemGUIDS[i], MainWindow._selectedlocalization);

                foreach (List<PropertyValueInfo> vert in propVsInfo)
                {
                    foreach (PropertyValueInfo info in vert)
                    {
                        if (info.PropertyName == desiredProperty)
                        {
                            retItems.Add(itemGUIDS[i]);
                        }
                    }
                }
            }
            return retItems.ToArray();
        }

        public string getWebUIPath()
        {
            // String.Replace changes every case-sensitive occurrence of "Shapes" in the path, not
            // only the last folder name.
            return Helpers.GetSolriTiaShapesFolderPath().Replace("Shapes", "webUI");
        }

        /// <summary>
        /// A null path counts as downloaded. Otherwise the file must exist. For an .xml file (the
        /// extension is compared in lower case), every product card file that
        /// MainWindow.getProductCardFiles lists for it must exist too.
        /// </summary>
        public bool isFileDownloaded(object filepath)
        {
            if (filepath == null)
                return true;

            string filePath = (string)filepath;
            if (!File.Exists(filePath))
                return false;

            if (Path.GetExtension(filePath).ToLower() == ".xml")
            {
                foreach (string probableProductcardFile in MainWindow.getProductCardFiles(filePath).Values)
                {
                    if (!File.Exists(probableProductcardFile))
                        return false;
                }
            }
            return true;
        }

        public string GetMultipleItemPropertyValues(object[] itemguids, object[] properties)
        {
            // lookup the guids
            string[] propertyGUIDs = new string[properties.Length];
            // Resolves each requested property name to a property GUID by scanning the whole
            // Properties table. If names repeat, the last row wins; an unknown name leaves its
            // slot null.
            foreach (SupplierDataset.PropertiesRow munkatars in _supplierdataset.Properties)
            {
                for (int i = 0; i < properties.Length; i++)
                {
                    if (munkatars.Name == (string)properties[i])
                    {
                        propertyGUIDs[i] = munkatars.GUID;
                    }
                }
            }

            Dictionary<string, string[]> m_ReturnList = new Dictionary<string, string[]>();
            // For each item, scans every PropertyValues row and fills the slot of each matching
            // property, keeping the request order. Example: properties Width and Height, for an
            // item with only Width 10, give that item ["10", null]. A repeated item GUID makes
            // Dictionary.Add throw.
            foreach (string itemguid in itemguids)
            {
                string[] propValues = new string[propertyGUIDs.Length];
                foreach (SupplierDataset.PropertyValuesRow propertyValuesRow in _supplierdataset.PropertyValues)
                {
                    if (propertyValuesRow.ParentGUID == itemguid)
                    {
                        for (int i = 0; i < propertyGUIDs.Length; i++)
                        {
                            if (propertyValuesRow.PropertyGUID == propertyGUIDs[i])
                            {
                                propValues[i] = propertyValuesRow.Value;
                            }
                        }
                    }
                }
                m_ReturnList.Add(itemguid, propValues);
            }

            // Serialized as a JSON object keyed by item GUID, whose values are arrays in the order
            // of the requested properties.
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Serialize(m_ReturnList);
        }

        public string[] getItemGUIDs(object categoryguid)
        {
            string scatguid = (string)categoryguid;

            // Selects only the category's direct child items, ordered by Index. Items without a
            // parent category are skipped, and an unknown GUID gives an empty array.
            List<SupplierDataset.ItemsRow> queryResult = (from itemsrow in _supplierdataset.Items.Cast<SupplierDataset.ItemsRow>()
                                                          where (!itemsrow.IsParentCategoryGUIDNull()) && (itemsrow.ParentCategoryGUID == scatguid)
                                                          orderby itemsrow.Index
                                                          select itemsrow).ToList<SupplierDataset.ItemsRow>();

            string[] returnList = new string[queryResult.Count];
            for (int i = 0; i < queryResult.Count(); i++)
            {
                SupplierDataset.ItemsRow item = queryResult[i];
                returnList[i] = item.GUID;
            }

            return returnList;
        }

        void getItemGuidsRecursive(string categoryguid, IList<string> itemGuids)
        {
            // Depth first: this category's items are appended before the method descends into each
            // child category, all into the caller's list. Parent links must form a tree, because a
            // cycle would recurse without end.
            foreach (SupplierDataset.ItemsRow item in _supplierdataset.Items.Where(x => !x.IsParentCategoryGUIDNull() && x.ParentCategoryGUID == categoryguid))
                itemGuids.Add(item.GUID);
            foreach (SupplierDataset.CategoriesRow cat in _supplierdataset.Categories.Where(x => !x.IsParentCategoryGUIDNull() && x.ParentCategoryGUID == categoryguid))
                getItemGuidsRecursive(cat.GUID, itemGuids);
        }

        public string[] selectedGroup()
        {
            // Returns null when the current supplier has no window. Otherwise lists every
            // non-empty property name of every item under the last clicked category, with repeats
            // when several items share a name.
            SupplierWindow supplierWindow = MainWindow.GetSupplierWindow(_supplierGUID);
            if (supplierWindow == null)
                return null;

            string[] itemGUIDS = getItemGUIDs(supplierWindow.LastClickedItemGUID);
            List<string> groups = new List<string>();
            for (int i = 0; i < itemGUIDS.Count(); i++)
            {
                List<List<PropertyValueInfo>> propVsInfo = Helpers.GetPropertyValuesWithInfo(_supplierdataset, _solritiadataset, itemGUIDS[i], MainWindow._selectedlocalization);

                foreach (List<PropertyValueInfo> vert in propVsInfo)
                {
                    foreach (PropertyValueInfo info in vert)
                    {
                        if (info.PropertyName != "")
                        {
                            groups.Add(info.PropertyName);
                        }
                    }
                }
            }
            return groups.ToArray();
        }

        public int getPropertiesAmount(object GUID)
        {
            // Counts the entries of the first list returned for the GUID; an empty outer list
            // makes First throw InvalidOperationException.
            return Helpers.GetPropertyValuesWithInfo(_supplierdataset, _solritiadataset, GUID.ToString(), MainWindow._selectedlocalization).First().Count();
        }

        public string getImage(string itemOrCatGUID, string imagetype)
        {
            // For the BuildUp supplier, the incoming GUID is first mapped through MapExternalGuid,
            // so the lookups below use the mapped value.
            if (_supplierGUID == SystemExtension.BuildUpSupplierGUID)
                SystemExtension.MapExternalGuid(_supplierGUID, _supplierdataset, ref itemOrCatGUID);

            // Tries every loaded supplier in turn, each under its own scope, and returns the first
            // hit. The order of GetSuppliersGuids therefore decides which supplier's image wins.
            foreach (string supplierGuid in MainWindow.GetSuppliersGuids())
            {
                using (new SupplierScope(this, supplierGuid))
                {
                    // At most one flag can be true. An unknown imagetype leaves all of them false,
                    // so the typed query finds nothing and the language-only fallback below is
                    // used.
                    bool gallery = imagetype == "gallery";
                    bool image1 = imagetype == "image1";
                    bool image2 = imagetype == "image2";
                    bool image3 = imagetype == "image3";
                    bool image4 = imagetype == "image4";
                    bool image5 = imagetype == "image5";
                    bool image6 = imagetype == "image6";

                    //First prioritise images of the requested type
                    IEnumerable<SupplierDataset.ProductImagesRow> rt = _supplierdataset.ProductImages.Cast<SupplierDataset.ProductImagesRow>().Where(row => !row.IsParentGUIDNull() && row.ParentGUID == itemOrCatGUID
                           && (row.IsLanguageNull() || row.Language == MainWindow._selectedlocalization || row.Language.Trim() == "")
                           && ((!row.IsIsGalleryImageNull() && (gallery ? row.IsGalleryImage : false)) ||
                               (!row.IsIsImage1Null() && (image1 ? row.IsImage1 : false)) ||
                               (!row.IsIsImage2Null() && (image2 ? row.IsImage2 : false)) ||
                               (!row.IsIsImage3Null() && (image3 ? row.IsImage3 : false)) ||
                               (!row.IsIsImage4Null() && (image4 ? row.IsImage4 : false)) ||
                               (!row.IsIsImage5Null() && (image5 ? row.IsImage5 : false)) ||
                               (!row.IsIsImage6Null() && (image6 ? row.IsImage6 : false))));
                    // An image row qualifies for this item when its language is unset, blank or
                    // the selected one, and its flag for the requested type is set. If the first
                    // qualifying row has no file GUID, nothing is returned here and the search
                    // moves on to the next supplier without trying the fallback.
                    if (rt.Count() > 0)
                    {
                        SupplierDataset.ProductImagesRow returnRow = rt.First();
                        if (!returnRow.IsImageFileGUIDNull())
                            return Helpers.GetFullFilePathOnDisk(_supplierdataset, returnRow.ImageFileGUID);
                    }
                    else
                    {
                        //Then fall back to any image that matches the language requirements
                        IEnumerable<SupplierDataset.ProductImagesRow> rtWithoutLanguage = _supplierdataset.ProductImages.Cast<SupplierDataset.ProductImagesRow>().Where(row => !row.IsParentGUIDNull() && row.ParentGUID == itemOrCatGUID
                           && (row.IsLanguageNull() || row.Language == MainWindow._selectedlocalization || row.Language.Trim() == ""));
                        // With no typed match, the first row for this item in a suitable language
                        // is taken, whatever its type flags.
                        if (rtWithoutLanguage.Count() > 0)
                        {
                            return Helpers.GetFullFilePathOnDisk(_supplierdataset, rtWithoutLanguage.First().ImageFileGUID);
                        }
                    }
                }
            }

            // Reached when no supplier had a suitable image.
            return "";
        }
        public string getAllImagesWithPaths(string itemguid)
        {
            // Collects image-GUID-to-disk-path pairs: first the item's product images, then every
            // value-list value in the whole dataset that carries an image, not only the item's. A
            // GUID that appears twice makes Add throw.
            List<SupplierDataset.ProductImagesRow> productimages = Helpers.GetAllProductImages(_supplierdataset, itemguid);
            Dictionary<string, object> ret = new Dictionary<string, object>();
            foreach (SupplierDataset.ProductImagesRow image in productimages)
            {
                ret.Add(image.GUID, Helpers.GetFullFilePathOnDisk(_supplierdataset, image.ImageFileGUID));
            }

            foreach (SupplierDataset.ValueListValuesRow imageRow in _supplierdataset.ValueListValues.Where(x => !string.IsNullOrEmpty(x.ImageFileGUID)).ToList())
            {
                ret.Add(imageRow.GUID, Helpers.GetFullFilePathOnDisk(_supplierdataset, imageRow.ImageFileGUID));
            }

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Serialize(ret);
        }

        public string getFilePathByFileGUID(string fileguid)
        {
            return Helpers.GetFullFilePathOnDisk(_supplierdataset, fileguid);
        }

        public string getProductImage(object itemguid, string supplierGUID = null)
        {
            using (new SupplierScope(this, supplierGUID))
            {
                string itemguid_ = (string)itemguid;
                List<SupplierDataset.ProductImagesRow> productimages = Helpers.GetAllProductImages(_supplierdataset, itemguid_);
                string productimageLocation = "";
                string activeLocalization = MainWindow._selectedlocalization;
                SupplierDataset.ProductImagesRow activeLocalizationImage = null;
                SupplierDataset.ProductImagesRow defaultImage = null;
                // One pass picks the image. Language-neutral rows become the fallback, with the
                // last one seen winning, and the first row in the selected language ends the
                // search. A lone image in another language is also accepted because Count is 1.
                // Example: rows neutral, en and fi with fi selected give fi; a single de row with
                // en selected gives de.
                foreach (SupplierDataset.ProductImagesRow image in productimages)
                {
                    if (image.IsLanguageNull() || image.Language == "")
                    {
                        defaultImage = image;
                        continue;
                    }
                    else if (image.Language == activeLocalization || productimages.Count == 1)
                    {
                        activeLocalizationImage = image;
                        break;
                    }
                }
                // Prefers the localized image, then the neutral one, and otherwise returns an
                // empty string.
                if (activeLocalizationImage != null)
                {
                    productimageLocation = Helpers.GetFullFilePathOnDisk(_supplierdataset, activeLocalizationImage.ImageFileGUID);
                }
                else if (defaultImage != null)
                {
                    productimageLocation = Helpers.GetFullFilePathOnDisk(_supplierdataset, defaultImage.ImageFileGUID);
                }

                return productimageLocation;
            }
        }

        public void test(object itemguid)
        {
            _supplierdataset.Items.FindByGUID((string)itemguid)[16] = true;
        }

        /// <param name="itemGUID">can be either item or category guid</param>
        public string itemName(object itemGUID)
        {
            // In each supplier, under its own scope, looks the GUID up first as an item and then
            // as a category, returning the first name found. A null name and an unknown GUID both
            // give an empty string.
            foreach (string supplierGuid in MainWindow.GetSuppliersGuids())
            {
                using (new SupplierScope(this, supplierGuid))
                {
                    SupplierDataset.ItemsRow returnRow = _supplierdataset.Items.FindByGUID(itemGUID.ToString());
                    if (returnRow == null)
                    {
                        SupplierDataset.CategoriesRow returnRow2 = _supplierdataset.Categories.FindByGUID(itemGUID.ToString());
                        if (returnRow2 != null)
                            return returnRow2.IsNameNull() ? "" : returnRow2.Name;
                    }
                    else
                        return returnRow.IsNameNull() ? "" : returnRow.Name;
                }
            }

            return "";
        }

        //This method is used to retrieve what the currently selected item is, so it can be selected again if an user goes to webUI again
        public void setSelectedItemGUID(object itemGUID, string supplierGUID = null)
        {
            // The action is built inside the scope, so it carries the owner window of supplierGUID
            // rather than that of the current supplier. A non-string GUID is dropped.
            using (new SupplierScope(this, supplierGUID))
            {
                if (itemGUID is string) //object is a string so send it down to the main thread
                    ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.SetSelectedItemGUID, itemGUID as string));
            }
        }

        public void selectItemWithGUID(object itemguid = null)
        {
            // Same action as setSelectedItemGUID, but always for the current supplier's window.
            if (itemguid != null && itemguid is string)
                ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.SetSelectedItemGUID, itemguid as string));
        }

        public string getSelectedItemGUID(string supplierGUID_ = null)
        {
            // Returns null when the scoped supplier has no open window.
            using (new SupplierScope(this, supplierGUID_))
            {
                var supplierWindow = MainWindow.GetSupplierWindow(_supplierGUID);
                if (supplierWindow != null)
                    return supplierWindow.SelectedItemGUID;
            }

            return null;
        }

        public bool isUsingCentralizedDataStorage()
        {
            return MainWindow.UseCentralizedDataStorage;
        }

        public string getRepresentorGUID(string itemOrCatGUID, string supplierGUID, string representorSupplierGuid)
        {
            // Maps the GUID through the dataset of the representor supplier's window; the ref
            // argument changes only the local copy. Returns null when that window is not open or
            // the mapping fails.
            var representor = MainWindow.GetSupplierWindow(representorSupplierGuid);
            if (representor != null && SystemExtension.MapExternalGuid(supplierGUID, representor._supplierdataset, ref itemOrCatGUID))
                return itemOrCatGUID;
            return null;
        }

        public string getSolritiaDataFolder()
        {
            return solritiaDataFolder;
        }

        public SupplierDataset GetSupplierDataset(string supplierGuid)
        {
            // An open window's dataset is preferred, so changes seen there are seen here too.
            // Otherwise the dataset is read from disk once and cached, and later calls return the
            // cached copy without rereading the file.
            var supplier = MainWindow.GetSupplierWindow(supplierGuid);
            if (supplier != null)
                return supplier._supplierdataset;

            if (!_windowlessSuppliersDatasets.ContainsKey(supplierGuid))
            {
                var ds = new SupplierDataset();
                string supplierDatasetPath = Helpers.GetSupplierDatasetPath(supplierGuid);
                ds.SafeReadXml(supplierDatasetPath);
                _windowlessSuppliersDatasets[supplierGuid] = ds;
            }

            return _windowlessSuppliersDatasets[supplierGuid];
        }

        public void setSupplierGUID(string GUID)
        {
            // Does nothing when the supplier is already current, which keeps SupplierScope cheap
            // in the common case.
            if (_supplierGUID == GUID)
                return;

            var supplierWindow = MainWindow.GetSupplierWindow(GUID);
            // A supplier with an open window lends its two datasets and its owner GUID. Without a
            // window, only the supplier dataset is loaded: _solritiadataset keeps whatever it held
            // before, and the owner becomes null, so queued actions carry no window.
            if (supplierWindow != null)
            {
                _solritiadataset = supplierWindow._solritiadataset;
                _supplierdataset = supplierWindow._supplierdataset;
                _ownerWindowGUID = supplierWindow.InstanceGUID;
            }
            else
            {
                _supplierdataset = GetSupplierDataset(GUID);
                _ownerWindowGUID = null;
            }

            // Assigned before the web root lookup, because that lookup reads _supplierGUID. The
            // supplier row for this GUID and its HTML file row must exist in the dataset, or this
            // method throws.
            _supplierGUID = GUID;
            string htmlguid = _supplierdataset.Files.FindByGUID(_supplierdataset.Supplier.FindByGUID(_supplierGUID).HTMLFileGUID).FolderGUID;
            supplierWebRoot = Helpers.GetFullFolderPathOnDisk(_supplierdataset, htmlguid);
        }

        public string getSupplierGUID()
        {
            return _supplierGUID;
        }
        public string getMainSupplierGUID()
        {
            return MainWindow.MainSupplierGUID;
        }

        public string getSupplierWebRoot(string supplierGUID_ = null)
        {
            using (new SupplierScope(this, supplierGUID_))
            {
                // Backslashes become forward slashes and a slash is appended, so C:\lib\web comes
                // back as C:/lib/web/ for use as a web base path.
                return supplierWebRoot.Replace('\\', '/') + "/";
            }
        }

        public string getSupplierProperties()
        {
            // Throws instead of returning empty, so the script learns the object was never given a
            // supplier.
            if (_supplierGUID == null)
                throw new Exception("Supplier GUID was never passed to the browser object.");

            // The first Supplier row supplies the library's own data. The SolriTia dataset's row
            // for this GUID, which may be null, supplies the display name, website and long
            // description.
            SupplierDataset.SupplierRow supplier = _supplierdataset.Supplier.First();
            SolriTiaDataset.SuppliersRow solritia_supplier = _solritiadataset.Suppliers.FindByGUID(_supplierGUID);

            // Keeps pages whose language list is absent, blank, or contains the current
            // localization as a substring. Each kept page becomes a supplierPageProperties with
            // disk paths for its HTML and icon.
            List<supplierPageProperties> pages = _supplierdataset.Pages.Where(p => p.IsLanguagesNull() || p.Languages.Trim() == "" || p.Languages.Contains(getLocalization()))
                                                                       .Select(p => new supplierPageProperties(p.Name, p.Index,
                                                                                                               Helpers.GetFullFilePathOnDisk(_supplierdataset, p.HTMLFileGUID),
                                                                                                               Helpers.GetFullFilePathOnDisk(_supplierdataset, p.ImageFileGUID),
                                                                                                               supplierGuid: _supplierGUID,
                                                                                                               plainBrowserInstance: !p.IsPlainBrowserInstanceNull() && p.PlainBrowserInstance,
                                                                                                               plainInstanceUrl: p.IsPlainInstanceUrlNull() ? "" : p.PlainInstanceUrl,
                                                                                                               isItemPage: false))
                                                                       .ToList();
            supplierProperties ret = new supplierProperties();
            // The group names are passed to groupFilter twice, as two lists with the same content.
            List<string> groupNames = _supplierdataset.Groups.Select(g => g.Name).ToList();

            ret.supplierGUID = _supplierGUID;
            //The solritia_supplier variable can be null if the library has been accidentally opened by file explorer,
            //Due to this the supplier name can not be found by the GUID.
            ret.name = solritia_supplier == null ? supplier.Name : solritia_supplier.Name;
            // Falls back to "#" when the supplier is not listed or has no hyperlink.
            ret.website = solritia_supplier == null ? "#" : solritia_supplier.IsSupplierHyperlinkNull() ? "#" : solritia_supplier.SupplierHyperlink;
            ret.pages = pages;
            ret.webrootFolder = supplierWebRoot;
            ret.frontpage = Helpers.GetFullFilePathOnDisk(_supplierdataset, supplier.HTMLFileGUID);
            ret.logoPath = Helpers.GetFullFilePathOnDisk(_supplierdataset, supplier.LogoImageFileGUID);
            ret.groupFilter = new groupFilter(supplier.IsFilteringOFFTextNull() ? "Filter" : supplier.FilteringOFFText, "Show all", groupNames, groupNames);
            // Takes the newest fifteen version notes for this supplier, with dates converted to
            // local time and formatted as short date text.
            ret.versionHistory = _supplierdataset.VersionHistory.Where(v => v.SupplierGUID == _supplierGUID).OrderByDescending(v => v.Date).Select(v => new versionNoteProperties(v.Date.ToLocalTime().ToShortDateString(), v.Note)).Take(15).ToList();

            // With no override page, the contact and social fields are filled, and null columns
            // become empty strings. With an override page, only that page's file name is sent.
            if (supplier.IsOverriddeInfoPageNull() || supplier.OverriddeInfoPage == "")
            {
                ret.overrideInfoPage = false;
                ret.companyName = supplier.IsCompanyNameNull() ? "" : supplier.CompanyName;
                ret.longDescription = solritia_supplier == null ? "" : solritia_supplier.IsLongDescriptionNull() ? "" : solritia_supplier.LongDescription;
                ret.address = supplier.IsAddressNull() ? "" : supplier.Address;
                ret.fax = supplier.IsFaxNull() ? "" : supplier.Fax;
                ret.phone = supplier.IsTelephoneNull() ? "" : supplier.Telephone;
                ret.email = supplier.IsEmailNull() ? "" : supplier.Email;
                ret.contactPerson = supplier.IsContactPersonNull() ? "" : supplier.ContactPerson;
                ret.facebook = supplier.IsFacebookLinkNull() ? "" : supplier.FacebookLink;
                ret.linkedIn = supplier.IsLinkedinLinkNull() ? "" : supplier.LinkedinLink;
                ret.twitter = supplier.IsTwitterLinkNull() ? "" : supplier.TwitterLink;
                ret.youtube = supplier.IsYoutubeLinkNull() ? "" : supplier.YoutubeLink;
            }
            else
            {
                ret.overrideInfoPage = true;
                // Cuts the resolved path after the last slash or backslash, so either separator
                // style leaves just the file name.
                string fileName = Helpers.GetFullFilePathOnDisk(_supplierdataset, supplier.OverriddeInfoPage).Split(new char[] { '/' }).Last().Split(new char[] { '\\' }).Last();
                ret.overridingPagePath = fileName;
            }

            // A null ShowTutorial counts as true, so the tutorial shows until setTutorialClosed
            // stores false.
            ret.showTutorial = _usersettings.Singles[0].IsShowTutorialNull() || _usersettings.Singles[0].ShowTutorial;

            //Check which filtering tables are present
            ret.filteringDropdownDatas = getFilteringGroupData();
            ret.filteringBindings = _supplierdataset.FilterBinding.Select(x => ToFB(x)).ToList();
            ret.supplierContacts = getSupplierContacts();

            ret.defaultLanguage = "";
            ret.globalLanguage = "";
            // The last row flagged DefaultLanguage and the last row flagged IsGlobal win; with
            // none flagged, both stay empty.
            foreach (SupplierDataset.LocalizationsRow row in _supplierdataset.Localizations)
            {
                if (!row.IsDefaultLanguageNull() && row.DefaultLanguage)
                    ret.defaultLanguage = row.Name;
                if (!row.IsIsGlobalNull() && row.IsGlobal)
                    ret.globalLanguage = row.Name;
            }

            // A non-BuildUp library with EnableBuildUp above 0 has its page list rebuilt around
            // the BuildUp supplier's pages, but only while the BuildUp window is open. A null
            // EnableBuildUp counts as 0.
            if (_supplierGUID != SystemExtension.BuildUpSupplierGUID)
            {
                int enableBuildUp = 0;
                SupplierDataset.SupplierRow sr = _supplierdataset.Supplier.FirstOrDefault();
                if (sr != null && !sr.IsEnableBuildUpNull())
                    enableBuildUp = sr.EnableBuildUp;

                if (enableBuildUp > 0)
                {
                    SupplierWindow buildUpWindow = MainWindow.GetSupplierWindow(SystemExtension.BuildUpSupplierGUID);
                    if (buildUpWindow != null)
                    {
                        ret.pages = new List<supplierPageProperties>();

                        // Index counter: the BuildUps overview page takes 1 and the counter
                        // becomes 2, so each BuildUp page gets its own Index plus 2.
                        int buildUpSpId = 1;
                        var supplierPage = new supplierPageProperties("BuildUps", buildUpSpId++, "", "", SystemExtension.BuildUpSupplierGUID, false, "", true);
                        // The overview page is listed only when EnableBuildUp is above 1. With
                        // exactly 1, only the BuildUp pages and the library's own pages appear.
                        if (enableBuildUp > 1)
                            ret.pages.Add(supplierPage);

                        var buildUpPages = buildUpWindow._supplierdataset.Pages;
                        foreach (var buildUpPage in buildUpPages)
                        {
                            var sp = new supplierPageProperties(buildUpPage.Name,
                                                                buildUpPage.Index + buildUpSpId,
                                                                Helpers.GetFullFilePathOnDisk(buildUpWindow._supplierdataset, buildUpPage.HTMLFileGUID),
                                                                Helpers.GetFullFilePathOnDisk(buildUpWindow._supplierdataset, buildUpPage.ImageFileGUID),
                                                                SystemExtension.BuildUpSupplierGUID, false, "", false);
                            ret.pages.Add(sp);

                            // While the overview page has no icon, it takes the first BuildUp
                            // page's icon path with "_buildups" removed.
                            if (string.IsNullOrEmpty(supplierPage.iconPath))
                                supplierPage.iconPath = sp.iconPath.Replace("_buildups", "");
                        }

                        //Shift current supplier pages to accommodate BuildUp overview page
                        buildUpSpId++;
                        // After the increment the counter is 3, so each of the library's own pages
                        // has its index raised by 3; for example, own page 0 becomes 3. The page
                        // objects built earlier are changed in place and appended after the
                        // BuildUp pages.
                        foreach (var sp in pages)
                        {
                            sp.index += buildUpSpId;
                            ret.pages.Add(sp);
                        }

                    }
                }
            }

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Serialize(ret);
        }

        public string getAlternativeCategories()
        {
            // Puts the host platform first: Revit, BricsCAD and Tekla hosts each lead with their
            // own category. Any other value, including a combined flags value, starts with
            // Dwg/Dxf. The OrderedDictionary keeps insertion order, and the keys of the JSON
            // object follow that order.
            System.Collections.Specialized.OrderedDictionary ret = new System.Collections.Specialized.OrderedDictionary();
            if (_cadSoftware == CADSoftware.Revit)
            {
                ret.Add("Revit", Alternative.AlternativeCategories.REVIT);
                ret.Add("Dwg/Dxf", Alternative.AlternativeCategories.DWG);
                ret.Add("Pdf", Alternative.AlternativeCategories.PDF);
                ret.Add("Tekla", Alternative.AlternativeCategories.TEKLA);
                ret.Add("BricsCAD", Alternative.AlternativeCategories.BRICSCAD);
                ret.Add("Others", Alternative.AlternativeCategories.OTHERS);
            }
            else if (_cadSoftware == CADSoftware.BricsCAD)
            {
                ret.Add("BricsCAD", Alternative.AlternativeCategories.BRICSCAD);
                ret.Add("Dwg/Dxf", Alternative.AlternativeCategories.DWG);
                ret.Add("Pdf", Alternative.AlternativeCategories.PDF);
                ret.Add("Revit", Alternative.AlternativeCategories.REVIT);
                ret.Add("Tekla", Alternative.AlternativeCategories.TEKLA);
                ret.Add("Others", Alternative.AlternativeCategories.OTHERS);
            }
            else if (_cadSoftware == CADSoftware.Tekla)
            {
                ret.Add("Tekla", Alternative.AlternativeCategories.TEKLA);
                ret.Add("Dwg/Dxf", Alternative.AlternativeCategories.DWG);
                ret.Add("Pdf", Alternative.AlternativeCategories.PDF);
                ret.Add("Revit", Alternative.AlternativeCategories.REVIT);
                ret.Add("BricsCAD", Alternative.AlternativeCategories.BRICSCAD);
                ret.Add("Others", Alternative.AlternativeCategories.OTHERS);
            }
            else
            {
                ret.Add("Dwg/Dxf", Alternative.AlternativeCategories.DWG);
                ret.Add("Pdf", Alternative.AlternativeCategories.PDF);
                ret.Add("Revit", Alternative.AlternativeCategories.REVIT);
                ret.Add("Tekla", Alternative.AlternativeCategories.TEKLA);
                ret.Add("BricsCAD", Alternative.AlternativeCategories.BRICSCAD);
                ret.Add("Others", Alternative.AlternativeCategories.OTHERS);
            }

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Serialize(ret);
        }

        public string getCategories()
        {
            // The BuildUp supplier gets only its own tree. Any other supplier gets the combined
            // BuildUp tree while the BuildUp window is open, and its plain tree otherwise.
            if (_supplierGUID == SystemExtension.BuildUpSupplierGUID)
                return getBuildUpCategories(false);
            else if (MainWindow.GetSupplierWindow(SystemExtension.BuildUpSupplierGUID) != null)
                return getBuildUpCategories(true);

            categoryOrItem[] ret = getCategoriesImpl();

            // Checks top-level nodes only: a root with more than 1000 children is sent with an
            // empty child list, while deeper levels are left untouched.
            ret.ToList().ForEach(dummy => { if (dummy.children.Count() > 1000) dummy.children = new List<categoryOrItem>(); });  // don't send whole dataset just for display purpose

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Serialize(ret);
        }

        public void GetCategoryWithInfo(string itemguid)
        {
            // Writes the selection straight onto the supplier window without queuing. The window
            // must be open, because a null window throws here.
            SupplierWindow win = MainWindow.GetSupplierWindow(_supplierGUID);
            win.SelectedItemGUID = itemguid;
        }

        public void getCategoryAllAlternatives()
        {
        }

        public bool IsItemUsingTemplate(string guid)
        {
            // The item row's flag takes precedence over the category row's. An empty GUID or unset
            // flags give false.
            if (!string.IsNullOrEmpty(guid))
            {
                SupplierDataset.ItemsRow itemsRowResult = _supplierdataset.Items.FindByGUID(guid);
                if (itemsRowResult != null && !itemsRowResult.IsUsingTemplatesNull())
                    return itemsRowResult.UsingTemplates;

                SupplierDataset.CategoriesRow categoryRowResult = _supplierdataset.Categories.FindByGUID(guid);
                if (categoryRowResult != null && !categoryRowResult.IsUsingTemplatesNull())
                    return categoryRowResult.UsingTemplates;
            }

            return false;
        }


        public bool usingTemplate(string guid = "")
        {
            // Every branch reduces to the same rule: use the item's UsingTemplates flag if set,
            // else the category's if set, else return true only when the supplier row has
            // EnableTemplates true. Example: EnableTemplates true with an item lacking the flag
            // gives true; EnableTemplates false with an item flagged true also gives true. The
            // Supplier table must have a row, or First throws.
            if (!_supplierdataset.Supplier.First().IsEnableTemplatesNull())
            {
                if (_supplierdataset.Supplier.First().EnableTemplates)
                {
                    if (!string.IsNullOrEmpty(guid))
                    {
                        SupplierDataset.ItemsRow itemsRowResult = _supplierdataset.Items.FindByGUID(guid);
                        if (itemsRowResult != null && !itemsRowResult.IsUsingTemplatesNull())
                            return itemsRowResult.UsingTemplates;

                        SupplierDataset.CategoriesRow categoryRowResult = _supplierdataset.Categories.FindByGUID(guid);
                        if (categoryRowResult != null && !categoryRowResult.IsUsingTemplatesNull())
                            return categoryRowResult.UsingTemplates;
                    }

                    return _supplierdataset.Supplier.First().EnableTemplates;
                }
                else
                {
                    if (!string.IsNullOrEmpty(guid))
                    {
                        SupplierDataset.ItemsRow itemsRowResult = _supplierdataset.Items.FindByGUID(guid);
                        if (itemsRowResult != null && !itemsRowResult.IsUsingTemplatesNull())
                            return itemsRowResult.UsingTemplates;

                        SupplierDataset.CategoriesRow categoryRowResult = _supplierdataset.Categories.FindByGUID(guid);
                        if (categoryRowResult != null && !categoryRowResult.IsUsingTemplatesNull())
                            return categoryRowResult.UsingTemplates;
                    }
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(guid))
                {
                    SupplierDataset.ItemsRow itemsRowResult = _supplierdataset.Items.FindByGUID(guid);
                    if (itemsRowResult != null && !itemsRowResult.IsUsingTemplatesNull())
                        return itemsRowResult.UsingTemplates;

                    SupplierDataset.CategoriesRow categoryRowResult = _supplierdataset.Categories.FindByGUID(guid);
                    if (categoryRowResult != null && !categoryRowResult.IsUsingTemplatesNull())
                        return categoryRowResult.UsingTemplates;
                }
            }

            return false;
        }

        categoryOrItem[] getCategoriesImpl(int startDepth = 0, HashSet<string> buildUps = null, bool onlyBuildUpItems = false, bool onlyBuildUpCategories = false)
        {
            // Index-based tree build: guids lists category GUIDs in table order, and parents holds
            // each category's parent position. A parent GUID not found in the table gives -1,
            // which marks the category as a root.
            var guids = _supplierdataset.Categories.Select(x => x.GUID).ToArray();
            var parents = _supplierdataset.Categories.Select(x => Array.IndexOf(guids, x.ParentCategoryGUID)).ToArray();
            // Builds (category position, parent position) pairs, sorted by parent position and
            // then by category Index, so roots sort first and siblings follow their Index.
            // Example: A (root, Index 2), B (root, Index 1) and C (child of A) give guids [A,B,C],
            // parents [-1,-1,0], and sorted pairs (1,-1),(0,-1),(2,0): B, then A, then C.
            var sortedParents = Enumerable.Range(0, guids.Count()).Zip(parents, (i, j) => Tuple.Create(i, j))
                .OrderBy(tuple => tuple.Item2)
                .ThenBy(tuple => _supplierdataset.Categories[tuple.Item1].Index)
                .ToArray();

            SupplierWindow supplierWindow = MainWindow.GetSupplierWindow(_supplierGUID);
            // A custom library gets an empty items table, so its tree holds categories only.
            var itemsData = (supplierWindow != null && supplierWindow._isCustomLibrary) ? new SupplierDataset.ItemsDataTable() : _supplierdataset.Items;

            var rootCategories = sortedParents.Where(tuple => tuple.Item2 < 0);
            // The counter i, not the category position, is passed as the sortedParents index. This
            // works because the roots occupy the first entries of sortedParents. Hidden roots are
            // dropped here, while hidden descendants stay in the tree with their hide flag set.
            return Enumerable.Range(0, rootCategories.Count()).Zip(rootCategories, (i, j) => Tuple.Create(i, j.Item1, j.Item2))
                .Select(tuple => createCategoryOrItem(tuple.Item1, startDepth, sortedParents, itemsData, buildUps, onlyBuildUpItems, onlyBuildUpCategories))
                .Where(x => !x.hide)
                .ToArray();
        }

        /// <summary>
        /// Holds one supplier's subtree plus the header name and front page used when several
        /// suppliers are shown. It is a struct, but _tree is a list reference, so nodes edited
        /// through a copy also change the stored tree.
        /// </summary>
        private struct SupplierCategories
        {
            public List<categoryOrItem> _tree;
            public string _name;
            public string _frontPage;
        }

        public string getBuildUpCategories(bool searchAllBuildUps = true)
        {
            // When not searching all BuildUps, returns the BuildUp supplier's own full tree, read
            // under its scope.
            if (!searchAllBuildUps)
            {
                using (new SupplierScope(this, SystemExtension.BuildUpSupplierGUID))
                {
                    categoryOrItem[] returnObj = getCategoriesImpl();
                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    return serializer.Serialize(returnObj);
                }
            }

            var buildUpSysExt = SystemExtension.Get(SystemExtension.BuildUpSupplierGUID);
            // The BuildUp system extension is told which supplier is asking before any related or
            // represented GUIDs are queried.
            buildUpSysExt.SetSupplierContext(_supplierGUID);

            Dictionary<string, SupplierCategories> subTrees = new Dictionary<string, SupplierCategories>();


            // Called from the BuildUp supplier, the tree covers several suppliers. When the main
            // supplier is BuildUp itself, the list is BuildUp followed by every related supplier;
            // otherwise it is the main supplier followed by BuildUp.
            if (_supplierGUID == SystemExtension.BuildUpSupplierGUID)
            {
                string mainSupplierGuid = MainWindow.MainSupplierWindow.SupplierGUID;

                List<string> bindedSuppliers = null;
                if (mainSupplierGuid == SystemExtension.BuildUpSupplierGUID)
                {
                    bindedSuppliers = SystemExtension.Get(SystemExtension.BuildUpSupplierGUID).GetRelatedSuppliers();
                    bindedSuppliers.Insert(0, SystemExtension.BuildUpSupplierGUID);
                }
                else
                {
                    bindedSuppliers = new List<string> { mainSupplierGuid, SystemExtension.BuildUpSupplierGUID };
                }

                foreach (string supplierGuid in bindedSuppliers)
                {
                    using (new SupplierScope(this, supplierGuid))
                    {
                        SupplierCategories data = new SupplierCategories();

                        // Subtrees start at depth 1 to leave room for a header node. BuildUp's own
                        // tree is cut down to items related to the main supplier, unless the main
                        // supplier is BuildUp. Other suppliers keep only the items and categories
                        // that BuildUp represents.
                        if (supplierGuid == SystemExtension.BuildUpSupplierGUID)
                        {
                            if (mainSupplierGuid != SystemExtension.BuildUpSupplierGUID)
                            {
                                var buildUpRelatedGuids = buildUpSysExt.GetRelatedGuids(mainSupplierGuid);
                                data._tree = getCategoriesImpl(startDepth: 1, buildUps: buildUpRelatedGuids, onlyBuildUpItems: true).ToList();
                            }
                            else
                            {
                                data._tree = getCategoriesImpl(startDepth: 1).ToList();
                            }
                        }
                        else
                        {
                            var buildUpGuids = buildUpSysExt.GetRepresentedGuids(supplierGuid);
                            data._tree = getCategoriesImpl(startDepth: 1, buildUps: buildUpGuids, onlyBuildUpItems: true, onlyBuildUpCategories: true).ToList();
                        }

                        //If no BuildUps found, don't give a path to a header           
                        if (data._tree.Count > 0)
                        {
                            // Suppliers without matching nodes are left out entirely, so they get
                            // no header.
                            var suppRow = _supplierdataset.Supplier.FirstOrDefault();
                            if (suppRow != null)
                            {
                                data._name = suppRow.Name;
                                data._frontPage = getTempHtmlPath(_supplierdataset, suppRow.HTMLFileGUID);
                            }
                            else //It should not happen bu let's keep it safe
                            {
                                // Without a Supplier row, the name is whatever follows the first
                                // underscore of the GUID, so supplier_x gives x. With no
                                // underscore, IndexOf returns -1 and the whole GUID is used.
                                data._name = supplierGuid.Substring(supplierGuid.IndexOf('_') + 1);
                            }

                            subTrees[supplierGuid] = data;
                        }
                    }
                }
            }
            else
            {
                // Called from any other supplier, builds only that supplier's own tree, at depth 0
                // and marked with the GUIDs BuildUp represents, so it is returned without a
                // header.
                var buildUpGuids = buildUpSysExt.GetRepresentedGuids(_supplierGUID);
                subTrees[_supplierGUID] = new SupplierCategories() { _tree = getCategoriesImpl(buildUps: buildUpGuids).ToList() };
            }

            // Under the BuildUp scope, _supplierdataset is BuildUp's, so the representor pages
            // looked up below come from BuildUp's items and categories.
            using (new SupplierScope(this, SystemExtension.BuildUpSupplierGUID))
            {
                foreach (var subtree in subTrees)
                {
                    if (subtree.Key != SystemExtension.BuildUpSupplierGUID)
                    {
                        SupplierDataset repSuppDataset = GetSupplierDataset(subtree.Key);
                        Action<categoryOrItem> applyBuildUpRepresentor = null;
                        // Declared as null first, so the lambda can call itself for child
                        // categories.
                        applyBuildUpRepresentor = x =>
                        {
                            var info = new SystemExtension.RepresentorInfo();
                            string id = buildUpSysExt.GetRepresentorGuid(x.GUID, info);
                            // A node that BuildUp represents, with the BuildUp UI shown, gets
                            // BuildUp's page for the representor GUID instead of its own. It gets
                            // null when that representor row has no HTML file.
                            if (info._showBuildUpUI && id != x.GUID)
                            {
                                x.htmlPath = null;

                                if (x.isItem)
                                {
                                    var t = _supplierdataset.Items.FindByGUID(id);
                                    if (t != null && !t.IsHTMLFileGUIDNull())
                                        x.htmlPath = getTempHtmlPath(_supplierdataset, t.HTMLFileGUID);
                                }
                                else
                                {
                                    var t = _supplierdataset.Categories.FindByGUID(id);
                                    if (t != null && !t.IsHTMLFileGUIDNull())
                                        x.htmlPath = getTempHtmlPath(_supplierdataset, t.HTMLFileGUID);
                                }
                            }

                            // Descends into categories only; items are leaves.
                            if (!x.isItem)
                                x.children.ForEach(applyBuildUpRepresentor);
                        };

                        subtree.Value._tree.ForEach(x => applyBuildUpRepresentor(x));
                    }
                }
            }

            //Resolve multiple BuildUp suppliers
            List<categoryOrItem> ret = new List<categoryOrItem>();
            // Several subtrees become header nodes carrying the supplier name and front page, with
            // each subtree as their children. A single subtree is sent bare, so the script needs
            // no header handling, and no subtree gives an empty JSON array.
            if (subTrees.Count > 1)
            {
                // return an array of objects
                foreach (var subtree in subTrees)
                {
                    categoryOrItem dummy = new categoryOrItem(subtree.Key, subtree.Value._name, false, false, false, new List<string>(), subtree.Value._frontPage, 0);
                    dummy.children = subtree.Value._tree;
                    ret.Add(dummy);
                }
            }
            else if (subTrees.Count > 0)
            {
                //Otherwise short cicuit JS-side handling
                ret = subTrees.First().Value._tree;
            }

            JavaScriptSerializer serializer2 = new JavaScriptSerializer();
            return serializer2.Serialize(ret);
        }

        public string getStartPageHtmlPath()
        {
            string Output = "";
            // Returns the disk path of the current supplier's start page. The result is an empty
            // string when no dataset is loaded, when the supplier row for the current GUID is
            // absent, or when its HTML file row is absent.
            if (_supplierdataset != null)
            {
                var supplier = _supplierdataset.Supplier.FirstOrDefault(x => x.GUID == _supplierGUID);
                if (supplier != null)
                {
                    var htmlFile = _supplierdataset.Files.FirstOrDefault(x => x.GUID == supplier.HTMLFileGUID);
                    if (htmlFile != null)
                        Output = Helpers.GetFullFilePathOnDisk(_supplierdataset, htmlFile.GUID);
                }
            }
            return Output;
        }

        public static string getTempHtmlPath(SupplierDataset dataset, string htmlFileGuid)
        {
            // Puts "~" before the file name, splitting on backslashes only. Example:
            // C:\lib\page.html becomes C:\lib\~page.html. An empty resolved path yields just "~"
            // before the user-name step.
            string[] ary = Helpers.GetFullFilePathOnDisk(dataset, htmlFileGuid)
                                  .Split(new char[] { '\\' });
            ary[ary.Length - 1] = "~" + ary.Last();
            string path = string.Join("\\", ary);
            if (MainWindow.UseCentralizedDataStorage)
                path = addUserNameToPath(path);
            return path;
        }

        categoryOrItem createCategoryOrItem(int index, int depth, Tuple<int, int>[] sortedParents, SupplierDataset.ItemsDataTable items, HashSet<string> buildUps, bool onlyBuildUpItems, bool onlyBuildUpCategories)
        {
            // Host platform bit mask, used to hide categories and items that do not list the host
            // platform.
            int Platform = (int)MainWindow.GetRelatedCADSoftware(_cadSoftware, _softwareVersion);

            SupplierDataset.CategoriesRow category = _supplierdataset.Categories[sortedParents[index].Item1];
            // A category ends up hidden if it is flagged HideInTreeView, shares no bit with the
            // platform mask, is excluded from the new UI, lists the selected language as excluded,
            // or is filtered out by onlyBuildUpCategories.
            bool hide = false;
            if (!category.IsHideInTreeViewNull())
                hide = category.HideInTreeView;

            // Example: with mask 4, CADPlatforms 5 shares a bit and the category stays visible,
            // while CADPlatforms 3 shares none and the category is hidden.
            if ((category.CADPlatforms & Platform) == 0)
                hide = true;

            if (!category.IsExcludeFromNewUINull() && category.ExcludeFromNewUI)
                hide = true;

            // The exclusion list is lowercased and searched for the selected localization as a
            // substring, so the localization must be lowercase to match.
            if (!category.IsExcludeFromLanguagesNull() && category.ExcludeFromLanguages.ToLower().Contains(MainWindow._selectedlocalization))
                hide = true;

            if (onlyBuildUpCategories && buildUps != null && !buildUps.Contains(category.GUID))
                hide = true;

            // Writes false into the dataset row itself, so later reads of this row no longer see a
            // null IsDivider.
            if (category.IsIsDividerNull())
                category.IsDivider = false;

            // Dividers and categories without a page link to "#"; the others get the path of their
            // temporary HTML copy.
            string categoryPath = "#";
            if (!category.IsDivider && !category.IsHTMLFileGUIDNull())
                categoryPath = getTempHtmlPath(_supplierdataset, category.HTMLFileGUID);

            // Names are translated, and the dataset name is kept when no translation comes back.
            string translatedName = getTranslatedText(category.Name);
            categoryOrItem ret = new categoryOrItem(category.GUID, translatedName == null ? category.Name : translatedName, false, category.IsDivider, hide, _supplierdataset.GroupBindings.Where(x => x.ItemGUID == category.GUID).Select(x => _supplierdataset.Groups.FindByGUID(x.GroupGUID).Name).ToList(), htmlPath: categoryPath, depth: depth);

            // Child categories are built recursively unless the category shows its sub-items as a
            // page, a rule that does not apply to categories in buildUps. The scan over all of
            // sortedParents keeps the sorted order, so children appear by Index.
            if (category.IsDisplaySubItemsAsPageNull() || !category.DisplaySubItemsAsPage || (buildUps != null && buildUps.Contains(category.GUID)))
            {
                for (int j = 0; j < sortedParents.Count(); j++)
                {
                    if (sortedParents[j].Item2 == sortedParents[index].Item1)//sortedParents[j].Item1 = categoryIndex, sortedParents[j].Item2 = categoryparentIndex
                        ret.children.Add(createCategoryOrItem(j, depth + 1, sortedParents, items, buildUps, onlyBuildUpItems, onlyBuildUpCategories));
                }
            }

            // add items to return object as well - they will be represented by a leaf node
            foreach (SupplierDataset.ItemsRow item in items.Where(x => x.ParentCategoryGUID == category.GUID
                                                                        && (x.IsExcludeFromNewUINull() || x.ExcludeFromNewUI == false)
                                                                        && (!onlyBuildUpItems || (buildUps != null && buildUps.Contains(x.GUID)))).OrderBy(x => x.Index))
            {
                // Items under this category arrive in Index order. Items excluded from the new UI
                // are skipped, and so are items outside buildUps when onlyBuildUpItems is set.
                // Each item becomes a leaf one level deeper than its category.
                string itemPath = "#";
                if (!item.IsHTMLFileGUIDNull())
                    itemPath = getTempHtmlPath(_supplierdataset, item.HTMLFileGUID);

                // An item is hidden when its category shows sub-items as a page (unless the
                // category is in buildUps), when it shares no bit with the platform mask, when the
                // selected language is excluded, or when it is flagged HideInTreeView.
                bool hideItem = false;
                if (!category.IsDisplaySubItemsAsPageNull() && category.DisplaySubItemsAsPage && (!(buildUps != null && buildUps.Contains(category.GUID))))
                {
                    hideItem = true;
                }

                if ((item.CADPlatforms & Platform) == 0)
                    hideItem = true;

                if (!item.IsExcludeFromLanguagesNull() && item.ExcludeFromLanguages.ToLower().Contains(MainWindow._selectedlocalization))
                    hideItem = true;

                if (!item.IsHideInTreeViewNull() && item.HideInTreeView)
                    hideItem = true;

                string translatedItemName = getTranslatedText(item.Name);
                ret.children.Add(new categoryOrItem(item.GUID, translatedItemName == null ? item.Name : (translatedItemName == null ? item.Name : translatedItemName), true, false, hideItem, _supplierdataset.GroupBindings.Where(x => x.ItemGUID == item.GUID).Select(x => _supplierdataset.Groups.FindByGUID(x.GroupGUID).Name).ToList(), htmlPath: itemPath, depth: depth + 1));
            }

            return ret;
        }

        private static string addUserNameToPath(string path)
        {
            FileInfo fi = new FileInfo(path);
            string dirName = Path.GetDirectoryName(path);
            // Inserts an underscore and the Windows user name before the extension, so ~page.html
            // becomes ~page_user1.html for user user1.
            string fileName = Path.GetFileNameWithoutExtension(path) + "_" + Environment.UserName + Path.GetExtension(path);
            return FileHelpers.PathCombine(dirName, fileName);
        }

        public string getSelectedLocalization()
        {
            return MainWindow._selectedlocalization;
        }

        public void renderNodePage(object itemGUID)
        {
            // A non-string GUID is ignored and the current node stays as it was.
            if (!(itemGUID is string))
                return;

            itemInProgress = itemGUID as string;

            // A GUID matching the tutorial mockup pattern is marked ready at once, because no
            // render is queued for it; the pattern is unanchored, so it may match anywhere in the
            // string. Any other GUID clears readiness and queues a render.
            if (new Regex(@"tutorial_mockupCategory\d+").IsMatch(itemInProgress))
            {
                htmlReady = true;
                setNodePageReady(itemInProgress);
            }
            else
            {
                htmlReady = false;
                ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.RenderNodePage, itemGUID as string));
            }
        }

        public void setNodePageReady(string itemGUID)
        {
            // A completion for an item that is no longer in progress is ignored, so readiness
            // refers to the latest request.
            if (itemInProgress == itemGUID)
                htmlReady = true;
        }

        public void attachmentDownloadFinished(string attachmentGUID)
        {
            // Removes one occurrence, matching one downloadAttachment call.
            _downloadingAttQueue.Remove(attachmentGUID);
        }

        public bool attachmentDownloading(string attachmentGUID)
        {
            return _downloadingAttQueue.Contains(attachmentGUID);
        }

        public bool nodePageRelevant(object itemGUID)
        {
            if (!(itemGUID is string))
                return false;
            return itemInProgress == (itemGUID as string);
        }

        public bool nodePageReady()
        {
            return htmlReady;
        }

        public void unselectItem()
        {
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.UnselectItem, ""));
        }

        public void setPreselectedItemGuid(string guid)
        {
            preselectedItemGuid = guid;
        }

        public string getPreselectedItemGuid()
        {
            return preselectedItemGuid;
        }

        public void visitWebsite(object URL = null)
        {
            if (URL is string)
            {
                // The URL is unescaped before the check, so an encoded address is tested and
                // opened in decoded form. Only absolute http, https or mailto addresses are
                // started, and failures to start are swallowed.
                string s = System.Uri.UnescapeDataString(URL as string);
                Uri uri;
                if (!string.IsNullOrEmpty(s)
                    && isWebOrMailAddress(s, out uri))
                {
                    try
                    {
                        Process.Start(uri.AbsoluteUri);
                    }
                    catch { }
                }
            }
        }

        public void dragDrop(int index)
        {
            // An index at or past the end of alternatives is ignored. The queued action carries
            // the Alternative object itself.
            if (index >= alternatives.Count)
                return;

            Alternative alternative = alternatives[index];
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.DragDropItem, alternative));
        }

        public void openAttachment(int index)
        {
            // Same bound check as dragDrop; queues OpenItem for the chosen alternative.
            if (index >= alternatives.Count)
                return;

            Alternative alternative = alternatives[index];
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.OpenItem, alternative));
        }

        public void insertAttachment(int index)
        {
            // Same bound check; queues InsertItem for the chosen alternative.
            if (index >= alternatives.Count)
                return;

            Alternative alternative = alternatives[index];
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.InsertItem, alternative));
        }

        public void downloadAttachment(int index)
        {
            if (index >= alternatives.Count)
                return;

            Alternative alternative = alternatives[index];

            // Marked as downloading before queuing, so attachmentDownloading reports true straight
            // away.
            _downloadingAttQueue.Add(alternative.AttachmentGUID);
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.DownloadAttachment, alternative));

            // Picks the InstalledPlatforms.txt row key for this download. Known alternative types
            // map directly, other types fall back to the file extension, and anything unmatched
            // stays on _otherRow.
            string platformRow = "_otherRow";
            switch (alternative.AlternativeType)
            {
                case Alternative.AlternativeTypes.DWG:
                case Alternative.AlternativeTypes.DWG_PDF:
                    platformRow = "_acadRow";
                    break;
                case Alternative.AlternativeTypes.IDW:
                case Alternative.AlternativeTypes.IPT:
                case Alternative.AlternativeTypes.ZIP_RFA:
                case Alternative.AlternativeTypes.ZIP_RVT:
                case Alternative.AlternativeTypes.ZIP_TFA:
                    platformRow = "_revitRow";
                    break;
                case Alternative.AlternativeTypes.RFA_PDF:
                case Alternative.AlternativeTypes.TXT_PDF:
                    platformRow = "_pdfRow";
                    break;
                case Alternative.AlternativeTypes.SKP:
                    platformRow = "_sketchupRow";
                    break;
                case Alternative.AlternativeTypes.TKU_PDF:
                case Alternative.AlternativeTypes.UEL_PDF:
                    platformRow = "_teklaRow";
                    break;
                default:
                    // The extension comparison is case-sensitive, so ".DWG" stays on _otherRow.
                    string ext = Path.GetExtension(alternative.FilePath);
                    if (ext == ".dwg" || ext == ".dxf")
                        platformRow = "_acadRow";
                    else if (ext == ".rfa" || ext == ".rvt")
                        platformRow = "_revitRow";
                    else if (ext == ".pdf" || ext == ".txt")
                        platformRow = "_pdfRow";
                    else if (ext == ".skp")
                        platformRow = "_sketchupRow";
                    else if (ext == ".uel")
                        platformRow = "_teklaRow";
                    break;
            }

            //Update InstalledPlatforms.txt
            try
            {
                // The platforms file lives in the current supplier's folder under the public
                // SolriTia data folder. Any failure while reading or writing it is swallowed.
                string path = FileHelpers.PathCombine(Helpers.GetPublicDataFolderPath("SolriTia", "SolriTia"), "Suppliers\\" + _supplierGUID + "\\InstalledPlatforms.txt");
                List<string> lines = new List<string>();

                if (File.Exists(path))
                {
                    foreach (string line in File.ReadLines(path))
                    {
                        // Each line starting with the key has "false" replaced by "partial". Lines
                        // already reading "true" or "partial" are kept as they are, so a row only
                        // ever moves from false to partial here.
                        if (line.StartsWith(platformRow))
                            lines.Add(line.Replace("false", "partial"));
                        else
                            lines.Add(line);
                    }
                }
                else
                {
                    // A new file lists every row as true except the downloaded platform's row,
                    // which is partial; _otherRow is always written as true. Example: a DWG
                    // download gives "_acadRow partial" with the rest true.
                    lines.Add("_acadRow " + (platformRow == "_acadRow" ? "partial" : "true"));
                    lines.Add("_revitRow " + (platformRow == "_revitRow" ? "partial" : "true"));
                    lines.Add("_sketchupRow " + (platformRow == "_sketchupRow" ? "partial" : "true"));
                    lines.Add("_teklaRow " + (platformRow == "_teklaRow" ? "partial" : "true"));
                    lines.Add("_pdfRow " + (platformRow == "_pdfRow" ? "partial" : "true"));
                    lines.Add("_otherRow true");
                }

                File.WriteAllLines(path, lines);
            }
            catch { }
        }

        public void requestAlternatives(bool initial = false)
        {
            // A new random id stops any answer to an earlier request from matching, so
            // pollAlternatives waits for this one.
            alternativeRequestId = Math.Abs(rand.Next());
            Dictionary<string, object> commandData = new Dictionary<string, object>();
            commandData.Add("requestId", alternativeRequestId);
            commandData.Add("alwaysHideAlternatives", false);
            // The BuildUp flag is sent only when the current supplier is not BuildUp and the
            // BuildUp window is open.
            if (_supplierGUID != SystemExtension.BuildUpSupplierGUID)
            {
                var bindedWindow = MainWindow.GetSupplierWindow(SystemExtension.BuildUpSupplierGUID);
                if (bindedWindow != null)
                    commandData.Add("addBuildUpAlternatives", true);
            }

            if (initial)
                ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.CreateAlternativesInitial, commandData));
            else
                ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.CreateAlternatives, commandData));

        }

        public string pollAlternatives()
        {
            // An empty string means the result is not ready yet, and the script polls again.
            if (alternativeRequestId == alternativeResponseId)
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                return serializer.Serialize(alternatives);
            }
            else
            {
                return "";
            }
        }

        public void requestLibraryVersionCheck()
        {
            // Stays Awaiting until the answer is stored; pollLibraryVersion then reports it.
            libraryUpdateAvailable = BoolRequestStatus.Awaiting;
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(_ownerWindowGUID, ActionInformation.Actions.CheckLibraryVersion, _supplierGUID, ""));
        }

        public string pollLibraryVersion()
        {
            var ret = libraryUpdateAvailable;
            // A final answer is returned once and then cleared to Undefined, so a second poll
            // after it returns "Undefined". The enum name is the text the script receives.
            if (ret == BoolRequestStatus.True || ret == BoolRequestStatus.False)
                libraryUpdateAvailable = BoolRequestStatus.Undefined;
            return ret.ToString();
        }

        public void requestLibraryUpdate()
        {
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(_ownerWindowGUID, ActionInformation.Actions.UpdateLibrary, _supplierGUID, ""));
        }

        public void requestSoftwareVersionCheck()
        {
            // Same request-and-poll cycle as the library check, read through pollSoftwareVersion.
            softwareUpdateAvailable = BoolRequestStatus.Awaiting;
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.CheckSoftwareVersion, "", ""));
        }

        public string pollSoftwareVersion()
        {
            var ret = softwareUpdateAvailable;
            if (ret == BoolRequestStatus.True || ret == BoolRequestStatus.False)
                softwareUpdateAvailable = BoolRequestStatus.Undefined;
            return ret.ToString();
        }

        public void requestSoftwareUpdate()
        {
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.UpdateSoftware, "", ""));
        }

        public string getSoftwareVersion()
        {
            return SolriTiaVersion.GetVersionString();
        }

        public List<string> getItemAttachmentInfo(string itemguid)
        {
            // Returns the file paths of the item's attachments, in the same order as
            // getAttachments. Each attachment GUID is expected to exist in Attachments.
            string[] attachments = getAttachments(itemguid);
            List<string> ret = new List<string>();
            foreach (string attGuid in attachments)
            {
                // get the file path of each attachment
                var relatedFileRow = _supplierdataset.Attachments.FindByGUID(attGuid);
                string fileguid = relatedFileRow.FileGUID;

                ret.Add(getFilePathByFileGUID(fileguid));
            }

            return ret;
        }



        public string getLibrarySettingsData()
        {
            LibrarySettingsData data = new LibrarySettingsData();

            // The selected language is the library row's localization in lower case, or empty when
            // the library has no row. Available names and display names come from the released
            // localizations, in table order.
            LibrarySettings.LibrariesRow libRow = _librarysettingsdataset.Libraries.FindBySupplierGUID(_supplierGUID);
            data.localization = new StandardSetting<string>(libRow == null ? "" : libRow.Localization.ToLower(),
                _supplierdataset.Localizations.Where(l => l.IsReleased).Select(l => l.Name).ToList(),
                _supplierdataset.Localizations.Where(l => l.IsReleased).Select(l => l.DisplayName).ToList());

            // When the selection is not an available name, a note is added and the default
            // language is chosen, or else the first native one. If neither exists, the unmatched
            // selection stays.
            if (!data.localization.available.Contains(data.localization.selected))
            {
                data.notes.Add("Error: Currently selected language does not seem to be supported by library.\n");
                bool defaultFound = false;
                foreach (SupplierDataset.LocalizationsRow row in _supplierdataset.Localizations)
                {
                    if (!row.IsDefaultLanguageNull() && row.DefaultLanguage)
                    {
                        data.localization.selected = row.Name;
                        defaultFound = true;
                        break;
                    }
                }
                if (!defaultFound)
                    foreach (SupplierDataset.LocalizationsRow row in _supplierdataset.Localizations)
                    {
                        if (row.IsNative)
                        {
                            data.localization.selected = row.Name;
                            break;
                        }
                    }
            }

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Serialize(data);
        }

        public void changeLibrarySettings(string settingsDataJson)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // The JSON must deserialize into LibrarySettingsData; the new settings are applied
            // through the queued ChangeLibrarySettings action.
            LibrarySettingsData data = serializer.Deserialize<LibrarySettingsData>(settingsDataJson);
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.ChangeLibrarySettings, data));
        }

        public string getSoftwareSettingsData()
        {
            SoftwareSettingsData data = new SoftwareSettingsData();
            List<bool> yesNo = new List<bool>() { true, false };
            List<string> yesNoText = new List<string>() { "yes", "no" };
            data.reopenAfterInsertion = new StandardSetting<bool>(_usersettings.Singles[0].ReOpenUIAfterInsert, yesNo, yesNoText);
            data.useProxy = new StandardSetting<bool>(_usersettings.Singles[0].UseProxy, yesNo, yesNoText);
            string proxyAddress = "";
            int proxyPort = -1;
            // Splits a stored proxy string into address and port. Example: a value with host H and
            // port 8080 gives port 8080 and the same URI without a port. If the string has no
            // explicit port, Uri.Port reports the scheme default, such as 80 for http. An empty
            // string leaves the address empty and the port at -1, and a non-absolute string makes
            // the Uri constructor throw.
            if (_usersettings.Singles[0].ProxyServerAndPort != "")
            {
                var uri = new Uri(_usersettings.Singles[0].ProxyServerAndPort);
                proxyPort = uri.Port;
                proxyAddress = new UriBuilder(uri) { Port = -1 }.Uri.AbsoluteUri;
            }
            data.proxyAddress = new FieldSetting<string>(proxyAddress, null);
            data.proxyPort = new FieldSetting<int>(proxyPort, null);
            data.proxyUsername = new FieldSetting<string>(_usersettings.Singles[0].ProxyUsername, null);
            data.proxyPassword = new FieldSetting<string>(_usersettings.Singles[0].ProxyPassword, null);

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Serialize(data);
        }

        public void changeSoftwareSettings(string settingsDataJson)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            SoftwareSettingsData data = serializer.Deserialize<SoftwareSettingsData>(settingsDataJson);
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.ChangeSoftwareSettings, data));
        }

        public void setTutorialClosed()
        {
            // Persists the whole user settings dataset at once, so the choice survives restarts
            // and getSupplierProperties reports showTutorial as false from then on.
            _usersettings.Singles[0].ShowTutorial = false;
            string filepath = Helpers.GetUserSettingsDatasetPath();
            _usersettings.WriteXml(filepath);
        }

        public void showSolriTiaLicense()
        {
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.ShowSolriTiaLicense, "", "", ""));
        }

        public void logLink(object URL = null)
        {
            if (URL is string)
            {
                Logger.Logger.LogLink(URL as string);
            }
        }

        public string getUserEmail()
        {
            return ClientLogInController.GetUserEmail();
        }

        public int getSelectedTab2()
        {
            return (int)MainWindow.SelectedUITab2;
        }

        public void setSelectedTab2(object tabindex)
        {
            // tabindex must arrive boxed as an int; any other numeric type makes the unboxing cast
            // throw.
            MainWindow.SelectedUITab2 = (UITab)(int)tabindex;
        }

        public bool isUpdatingFamily()
        {
            return MainWindow.IsUpdatingFamily;
        }

        public void shellExecute(object path)
        {
            Uri uri;
            // Only absolute http, https or mailto addresses reach Helpers.ShellExecute, which
            // receives the string exactly as passed in.
            if (isWebOrMailAddress((string)path, out uri))
            {
                Helpers.ShellExecute((string)path);
            }
        }

        private static bool isWebOrMailAddress(string address, out Uri uri)
        {
            // Relative strings and other schemes, such as file, are rejected.
            return Uri.TryCreate(address, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeMailto);
        }

        public void recomputeDMD()
        {
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.RecomputeDMD, "", ""));
        }

        public string[] getPropertyNames(object catoritemguid)
        {
            string guid = (string)catoritemguid;
            // Collects every property name across all lists, hidden ones included, using the
            // selected localization.
            List<List<PropertyValueInfo>> propVsInfo = Helpers.GetPropertyValuesWithInfo(_supplierdataset, _solritiadataset, guid, MainWindow._selectedlocalization);
            List<string> ret = new List<string>();

            foreach (List<PropertyValueInfo> vert in propVsInfo)
            {
                foreach (PropertyValueInfo info in vert)
                {
                    ret.Add(info.PropertyName);
                }
            }

            return ret.ToArray();
        }

        public string[] getPropertyNamesVisible(object catoritemguid)
        {
            string guid = (string)catoritemguid;
            List<List<PropertyValueInfo>> propVsInfo = Helpers.GetPropertyValuesWithInfo(_supplierdataset, _solritiadataset, guid, MainWindow._selectedlocalization);
            List<string> ret = new List<string>();

            foreach (List<PropertyValueInfo> vert in propVsInfo)
            {
                foreach (PropertyValueInfo info in vert)
                {
                    // Same as getPropertyNames, but leaves out properties marked HideProperty.
                    if (!info.HideProperty)
                        ret.Add(info.PropertyName);
                }
            }

            return ret.ToArray();
        }

        public string getPropertyValue(object propertyname, object itemguid)
        {
            string propertyname_ = (string)propertyname;
            string itemguid_ = (string)itemguid;

            List<List<PropertyValueInfo>> propVsInfo = Helpers.GetPropertyValuesWithInfo(_supplierdataset, _solritiadataset, itemguid_, MainWindow._selectedlocalization);
            string value = "";
            // The last matching PropertyValueInfo gives the dataset value. A user-edited value
            // stored under the same item GUID and property name replaces it, and the result is
            // empty when neither exists.
            foreach (List<PropertyValueInfo> vert in propVsInfo)
            {
                foreach (PropertyValueInfo info in vert)
                {
                    if (info.PropertyName == propertyname_)
                    {
                        value = info.FinalValue;
                    }
                }
            }

            if (_usereditedpropertyvalues.ContainsKey(itemguid_) && _usereditedpropertyvalues[itemguid_].ContainsKey(propertyname_))
                value = _usereditedpropertyvalues[itemguid_][propertyname_];

            return value;
        }

        public void setPropertyValue(object propertyname, object value)
        {
            // A null value is sent as an empty string. The action names only the property and the
            // value, not the item.
            if (value == null)
                value = "";
            string propname = (string)propertyname;
            string val = value.ToString();
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.SetPropertyValue, propname, val, ""));
        }

        public string getPropertyValueLight(object propertyname, object itemguid)
        {
            string propertyname_ = (string)propertyname;
            string itemguid_ = (string)itemguid;

            // Uses the light lookup with an empty localization; the last pair with this name wins.
            Dictionary<string, string> propVsInfo = Helpers.GetPropertyValuesWithInfoLight(_supplierdataset, _solritiadataset, itemguid_, "");
            string value = "";
            foreach (KeyValuePair<string, string> propValuePair in propVsInfo)
            {
                if (propValuePair.Key == propertyname_)
                {
                    value = propValuePair.Value;
                }
            }
            return value;
        }

        public void setPropertyValueWithItemIndex(object index, object propertyname, object value)
        {
            if (value == null)
                value = "";
            // index must already be a string, and so must a non-null value, or the casts throw.
            string i = (string)index;
            string propname = (string)propertyname;

            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.SetPropertyValueWithItemIndex, i, propname, (string)value));
        }

        public string saveConfiguration(object itemguid, object configurationname, object description, object targetenvironment)
        {
            string itemguid_ = (string)itemguid;
            string name = (string)configurationname;
            string desc = (string)description;

            string targetenvironment_ = (string)targetenvironment;

            string configDataPath = Helpers.GetUserConfigurationsPath();
            // Creates the configurations folder on the first save.
            if (!Directory.Exists(configDataPath))
            {
                Directory.CreateDirectory(configDataPath);
            }

            string fileName = FileHelpers.PathCombine(configDataPath, configurationname + ".xml");
            // When Name.xml exists, the first free name among Name (0) to Name (999) is used, and
            // that name is returned.
            if (File.Exists(fileName))
            {
                for (int i = 0; i < 1000; i++)
                {
                    string newName = configurationname + " (" + i + ")";
                    fileName = FileHelpers.PathCombine(configDataPath, newName + ".xml");
                    if (!File.Exists(fileName))
                    {
                        name = newName;
                        break;
                    }
                }
            }

            List<List<PropertyValueInfo>> propertyInformation = Helpers.GetPropertyValuesWithInfo(_supplierdataset, _solritiadataset, itemguid_, MainWindow._selectedlocalization);
            // User edits override the dataset values before saving; they are looked up under
            // Helpers.ModifyParameterName of each property name.
            if (_usereditedpropertyvalues.ContainsKey(itemguid_))
            {
                Dictionary<string, string> userPropertyValues = _usereditedpropertyvalues[itemguid_];
                foreach (List<PropertyValueInfo> vert in propertyInformation)
                {
                    foreach (PropertyValueInfo info in vert)
                    {
                        if (userPropertyValues.ContainsKey(Helpers.ModifyParameterName(info.PropertyName)))
                        {
                            info.FinalValue = userPropertyValues[Helpers.ModifyParameterName(info.PropertyName)];
                        }
                    }
                }
            }

            // Only item GUIDs produce a file. For a category nothing is written, yet the
            // back-button action is still queued and the name returned.
            if (_supplierdataset.Items.FindByGUID(itemguid_) != null)
            {
                SavedConfigurationDataset configDataSet = new SavedConfigurationDataset();

                // The stored screenshot is the resource image from getScreenGrab2, encoded as a
                // Base64 PNG.
                string screenshotBase64 = CommonHelpers.ImageToBase64String(getScreenGrab2(), ImageFormat.Png);
                SavedConfigurationDataset.ConfigurationsRow configurationRow = configDataSet.Configurations.AddConfigurationsRow(Helpers.CreateGUID(),
                    _supplierdataset.Supplier[0].GUID, itemguid_, desc, "User saved", screenshotBase64, targetenvironment_);

                foreach (List<PropertyValueInfo> vert in propertyInformation)
                {
                    foreach (PropertyValueInfo info in vert)
                    {
                        configDataSet.PropertyValues.AddPropertyValuesRow(Helpers.CreateGUID(), configurationRow.GUID, info.PropertyName, info.FinalValue);
                    }
                }
                // Writes one LevelOpenings row per CAD level, keyed by the level's position and
                // holding its front and rear door flags.
                for (int i = 0; i < _caddata.Levels.Count; i++)
                {
                    CADLevel level = _caddata.Levels[i];
                    configDataSet.LevelOpenings.AddLevelOpeningsRow(i, level.FrontDoor, level.RearDoor);
                }

                configDataSet.WriteXml(fileName);
            }
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.enableBackButton, ""));
            return name;
        }

        Bitmap getScreenGrab2()
        {
            return Properties.Resources.info_icon;
        }

        Bitmap getScreenGrab()
        {
            // Copies the window rectangle from the screen, then scales the copy to 150 pixels high
            // while keeping the aspect ratio. Example: 1200 by 800 becomes 225 by 150.
            Bitmap screencap = new Bitmap(Convert.ToInt32(WindowWidth), Convert.ToInt32(WindowHeight), PixelFormat.Format32bppArgb);
            Graphics g = Graphics.FromImage(screencap);

            g.CopyFromScreen(Convert.ToInt32(WindowLeft), Convert.ToInt32(WindowTop),
                             0, 0,
                             new System.Drawing.Size(Convert.ToInt32(WindowWidth), Convert.ToInt32(WindowHeight)),
                             CopyPixelOperation.SourceCopy);

            //Downscale the bitmap to lower memoryspace usage
            float maxSize = 150;
            double newWidth = (Convert.ToDouble(screencap.Width) / Convert.ToDouble(screencap.Height)) * maxSize;
            Bitmap downscaledBitMap = new Bitmap(screencap, Convert.ToInt32(newWidth), Convert.ToInt32(maxSize));
            return downscaledBitMap;
        }

        public void openElementInNewPage(string html, string csspath, string appendcss, string appendhtml = "")
        {
            // csspath is a URI: its local path is read, and the report is written beside it as
            // rapport.html with that CSS inlined plus appendcss, then opened in Chrome. Write or
            // start failures are swallowed, but a csspath that cannot be parsed as a URI throws
            // here.
            string CssPath = new Uri(csspath).LocalPath;
            StringBuilder print = new StringBuilder();
            print.AppendLine("<html>");
            print.AppendLine("<title>Report</title>");
            print.AppendLine("<style>");
            if (File.Exists(CssPath))
            {
                StringBuilder sb = new StringBuilder(File.ReadAllText(CssPath));
                sb.Append(appendcss); //Append print.css to main.css
                print.Append(sb);
            }
            print.AppendLine("</style>");
            print.Append("</body>" + html + appendhtml + "</body>");
            print.AppendLine("</html>");

            try
            {
                File.WriteAllText(CssPath.Replace("main.css", "rapport.html"), print.ToString());
                Process.Start("Chrome", csspath.Replace("main.css", "rapport.html"));
            }
            catch { }
        }

        public void setAttachmentFilterPattern(object value)
        {
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.SetAttachmentFilter, (string)value));
        }

        public void setAttachmentFilterPattern2()
        {
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.SetAttachmentFilter2, ""));
        }

        public keyValuePairs getCADLevels()
        {
            string levels = "";
            string values = "";
            // Builds two pipe-separated strings in level order: the names, and
            // "elevation;front;rear" entries with the elevation in invariant culture and the
            // booleans in lower case. Example: two levels give "L1|L2" and
            // "0;true;false|3.5;false;false". Without levels, both strings are empty.
            if (_caddata != null && _caddata.Levels != null && _caddata.Levels.Count > 0)
            {
                foreach (CADLevel level in _caddata.Levels)
                {
                    levels += "|" + level.Name;
                    values += "|" + level.Elevation.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + level.FrontDoor.ToString().ToLower() + ";" + level.RearDoor.ToString().ToLower();
                }
                if (levels.Length > 0)
                    levels = levels.Substring(1);
                if (values.Length > 0)
                    values = values.Substring(1);
            }

            return new keyValuePairs(levels, values);
        }

        // This method must not be used for jumping between StandAlone product pages
        public void openPartnerSupplierWindow(string supplierGUID)
        {
            // Accepts only GUIDs that start with "supplier_", in any letter case.
            if (supplierGUID == null || !supplierGUID.ToLower().StartsWith("supplier_"))
            {
                MessageBox.Show("Invalid supplierGUID( " + supplierGUID + ")!");
                return;
            }

            bool isSupplierPresent = true;
            // A supplier counts as present when its dataset file exists on disk.
            string supplierDatasetPath = Helpers.GetSupplierDatasetPath(supplierGUID);
            if (!File.Exists(supplierDatasetPath))
                isSupplierPresent = false;

            string supplierName = null;
            bool supportAvailable = false;

            SolriTiaDataset.SuppliersRow supplierRow = _solritiadataset.Suppliers.FirstOrDefault(x => x.GUID == supplierGUID);
            if (supplierRow != null)
            {
                // A supplier is supported when its CADPlatforms share a bit with the host's
                // related CAD software. A supplier that is not listed, or has null platforms,
                // stays unsupported.
                int enums = (int)MainWindow.GetRelatedCADSoftware(_cadSoftware, 0);

                if (!supplierRow.IsCADPlatformsNull())
                    supportAvailable = ((supplierRow.CADPlatforms & enums) > 0);

                if (!supplierRow.IsNameNull())
                    supplierName = supplierRow.Name;
            }

            // On AutocadLT, Revit and BricsCAD hosts, a supported library opens in this UI and an
            // unsupported one in a separate process. On every other host, a separate process is
            // always started.
            bool startInstance = true;
            switch (_cadSoftware)
            {
                case CADSoftware.AutocadLT:
                case CADSoftware.Revit:
                case CADSoftware.BricsCAD:
                    startInstance = !supportAvailable;
                    break;
            }

            if (isSupplierPresent == false ||
                startInstance == true)
            {
                // start the other product library in a new process
                string clientuipath = MainWindow.AssemblyDirectory;

                string processPath, processDir;

                // An absent library goes to the manager executable, whose window is then brought
                // to the front; a present one opens in the standalone executable. The supplier
                // GUID is the only argument, and start failures are swallowed.
                if (!isSupplierPresent)
                {
                    processDir = Path.Combine(clientuipath, "SolriTia.Application");
                    processPath = Path.Combine(processDir, "SolriTia Manager.exe");
                }
                else
                {
                    processDir = clientuipath;
                    processPath = Path.Combine(clientuipath, "SolriTia.StandAlone.exe");
                }

                try
                {
                    Process newInstance = new Process();
                    newInstance.StartInfo = new ProcessStartInfo();
                    newInstance.StartInfo.FileName = processPath;
                    newInstance.StartInfo.WorkingDirectory = processDir;
                    newInstance.StartInfo.Arguments = supplierGUID;
                    newInstance.Start();

                    if (!isSupplierPresent)
                        Helpers.FocusProcessWindow(newInstance.ProcessName, 9000);
                }
                catch
                {
                }
            }
            else
            {
                // Otherwise, the current UI restarts on the partner supplier through a queued
                // RestartUI action.
                ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(_ownerWindowGUID, ActionInformation.Actions.RestartUI, new RestartUIEventArgs() { SupplierName = supplierName, SupplierGUID = supplierGUID, UserConfigurationToLoad = null }));
            }
        }

        public string getSupplierContacts()
        {
            SupplierDataset.ContactsDataTable contactsTable = _supplierdataset.Contacts;
            List<Dictionary<string, object>> jsonObject = new List<Dictionary<string, object>>();
            Dictionary<string, object> firstObject = new Dictionary<string, object>();

            // Without a ContactPage row, the result is an empty JSON array. Otherwise the first
            // element is the page header (company name, description, and type defaulting to "1"),
            // followed by one object per contact row.
            SupplierDataset.ContactPageRow pageRow = _supplierdataset.ContactPage.FirstOrDefault();
            if (pageRow != null)
            {
                firstObject.Add("CompanyName", getSupplierName());
                if (!pageRow.IsDescriptionNull())
                {
                    firstObject.Add("Description", pageRow.Description);
                }
                else
                {
                    firstObject.Add("Description", "");
                }
                if (!pageRow.IsTypeNull())
                {
                    firstObject.Add("Type", pageRow.Type);
                }
                else
                {
                    firstObject.Add("Type", "1");
                }

                jsonObject.Add(firstObject);

                foreach (SupplierDataset.ContactsRow row in contactsTable.Rows)
                {
                    Dictionary<string, object> _object = new Dictionary<string, object>();

                    // Null columns are left out of the contact object rather than sent as empty
                    // values.
                    if (!row.IsNameNull())
                        _object.Add("Name", row.Name);
                    if (!row.IsHeaderNull())
                        _object.Add("Header", row.Header);
                    if (!row.IsLocalizationNull())
                        _object.Add("Loc", row.Localization);
                    if (!row.IsIndexNull())
                        _object.Add("Index", row.Index);

                    // Fields are the ContactFields rows whose ContactGUID equals this contact, and
                    // the key appears only when there is at least one. Icon defaults to
                    // icon_file.png, and Index is sent as text.
                    List<SupplierDataset.ContactFieldsRow> supplierContactFields = _supplierdataset.ContactFields.Where(c => c.ContactGUID.Equals(row.GUID)).ToList();
                    if (supplierContactFields.Count() > 0)
                    {
                        _object.Add("Fields", new List<Dictionary<string, string>>());
                        foreach (SupplierDataset.ContactFieldsRow contactFields in supplierContactFields)
                        {
                            Dictionary<string, string> print = new Dictionary<string, string>();
                            if (!contactFields.IsNameNull())
                                print.Add("Name", contactFields.Name);
                            if (!contactFields.IsValueNull())
                                print.Add("Value", contactFields.Value);
                            if (!contactFields.IsValueTypeGUIDNull())
                                print.Add("ValueType", contactFields.ValueTypeGUID);
                            if (!contactFields.IsIconNull())
                                print.Add("Icon", contactFields.Icon);
                            else
                                print.Add("Icon", "icon_file.png");
                            if (!contactFields.IsIndexNull())
                                print.Add("Index", contactFields.Index.ToString());

                            (_object["Fields"] as List<Dictionary<string, string>>).Add(print);
                        }
                    }
                    jsonObject.Add(_object);
                }
            }

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Serialize(jsonObject);

        }

        public string getFamilyInstances()
        {
            string instances = "";
            // Joins the family instance names with "|"; the result is empty when there are none or
            // there is no CAD data.
            if (_caddata != null && _caddata.FamilyInstances != null && _caddata.FamilyInstances.Count > 0)
            {
                foreach (string instance in _caddata.FamilyInstances)
                {
                    instances += "|" + instance;
                }
                if (instances.Length > 0)
                    instances = instances.Substring(1);
            }

            return instances;
        }

        public void insertObject(object applicationname, object uitab, object reopenui)
        {
            // Only shows a message; nothing is inserted.
            MessageBox.Show("Call to deprecated 'dotNetInterface.insertObject()' function!");
        }

        public void setNumberOfItemsToAdd(object n)
        {
            try
            {
                // Convert.ToInt32 rounds a double to the nearest even integer on ties and throws
                // for non-numeric text; any failure is swallowed, and then nothing is queued. The
                // count is sent as the special property solritia_numberofitemstoadd.
                int numberofitemstoadd = Convert.ToInt32(n);
                string name = "solritia_numberofitemstoadd";
                string value = numberofitemstoadd.ToString();
                ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.SetPropertyValue, name, value));
            }
            catch
            {
            }
        }

        public void setItemArrayIncrementVector(object vector)
        {
            string name = "solritia_itemarrayincrementvector";
            // The vector's text form is sent unchanged as the special property
            // solritia_itemarrayincrementvector.
            string value = vector.ToString();
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(this._ownerWindowGUID, ActionInformation.Actions.SetPropertyValue, name, value));
        }

        public string getSupplierName()
        {
            // Reads the name from the SolriTia dataset and returns null when the current supplier
            // is not listed there. User configurations are grouped by this name.
            SolriTiaDataset.SuppliersRow supplier = _solritiadataset.Suppliers.FindByGUID(_supplierGUID);
            if (supplier != null)
                return supplier.Name;
            else
                return null;
        }

        public string getCurrentNodeItemGuid()
        {
            return itemInProgress;
        }

        public string getUserConfigurations(bool forAllSuppliers = false)
        {
            // A null name asks UserConfigurationManager for the configurations of every supplier.
            UserConfigurationTreeNode tree = UserConfigurationManager.LoadTree(forAllSuppliers ? null : getSupplierName());
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Serialize(tree);
        }

        public int getUserConfigurationsCount()
        {
            return UserConfigurationManager.GetConfigurationsCount();
        }

        public string createUserConfigurationsFolder(string folderName, string parentFolderGuid)
        {
            return UserConfigurationManager.CreateFolder(folderName, parentFolderGuid);
        }

        public bool removeUserConfigurationOrFolder(string guid)
        {
            return UserConfigurationManager.Delete(guid);
        }

        public string renameUserConfigurationOrFolder(string newName, string guid)
        {
            return UserConfigurationManager.Rename(newName, guid);
        }

        public bool moveUserConfiguration(string confGuid, string folderGuid)
        {
            return UserConfigurationManager.Move(confGuid, folderGuid);
        }

        public bool saveUserConfigurationForCurrentNode(string name, string folderGuid)
        {
            UserConfiguration conf = new UserConfiguration(name);
            conf.SupplierName = getSupplierName();

            List<string> itemGuids = new List<string>();
            // The current node is the last page rendered. A category expands, recursively, to
            // every item beneath it, and anything else is treated as a single item GUID.
            string itemGuid = getCurrentNodeItemGuid();
            if (_supplierdataset.Categories.FirstOrDefault(x => x.GUID == itemGuid) != null)
                getItemGuidsRecursive(itemGuid, itemGuids);
            else
                itemGuids.Add(itemGuid);

            HashSet<string> used = new HashSet<string>();
            // Copies the user's edits for those items into the new configuration, recording in
            // used which items contributed. When no item had edits, nothing is saved and false is
            // returned.
            conf.UserEditedPropertyValues.MergeWith(_usereditedpropertyvalues, itemGuids, used);

            if (used.Count > 0)
            {
                UserConfigurationManager.Save(conf, folderGuid);
                return true;
            }

            return false;
        }

        public string loadUserConfiguration(string guid)
        {
            UserConfiguration conf = UserConfigurationManager.LoadConfiguration(guid);

            HashSet<string> used = new HashSet<string>();
            string supplierName = getSupplierName();
            string currentItemGuid = null;

            if (conf != null)
            {
                // A configuration from another supplier cannot be applied here. The UI restarts on
                // that supplier with the configuration GUID to load afterwards, and null is
                // returned. If no supplier has that name, null is returned without a restart.
                if (conf.SupplierName != supplierName)
                {
                    var supplierRow = _solritiadataset.Suppliers.FirstOrDefault(x => x.Name == conf.SupplierName);
                    if (supplierRow == null)
                        return null;

                    string supplierGuid = supplierRow.GUID;
                    ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation(_ownerWindowGUID, ActionInformation.Actions.RestartUI, new RestartUIEventArgs() { SupplierName = conf.SupplierName, SupplierGUID = supplierGuid, UserConfigurationToLoad = guid }));
                    return null;
                }

                // Merges the saved edits into the live ones; the first item key of the saved edits
                // becomes the item to show.
                _usereditedpropertyvalues.MergeWith(conf.UserEditedPropertyValues, null, used);

                if (conf.UserEditedPropertyValues.Count > 0)
                    currentItemGuid = conf.UserEditedPropertyValues.First().Key;
            }

            foreach (string itemGuid in used) //Delete old macro descriptors for the configuration items
            {
                foreach (SupplierDataset.AttachmentsRow row in _supplierdataset.Attachments.Where(x => x.ParentGUID == itemGuid))
                {
                    // Only attachments of type Filetype_dmd are cleaned, and only when their file
                    // row exists.
                    if (row.FileTypeGUID == "Filetype_dmd")
                    {
                        SupplierDataset.FilesRow file = _supplierdataset.Files.FirstOrDefault(x => x.GUID == row.FileGUID);
                        if (file != null)
                            FreeCADHelper.cleanDMD(file.Filename);
                    }
                }
            }

            // Null when the configuration is absent or holds no edits.
            return currentItemGuid;
        }

        public bool canSaveUserConfiguration(string catItemGuid)
        {
            if (string.IsNullOrEmpty(catItemGuid))
                return false;

            List<string> itemGuids = new List<string>();

            SupplierDataset.CategoriesRow category = _supplierdataset.Categories.FirstOrDefault(x => x.GUID == catItemGuid);
            if (category != null)
            {
                // A category must explicitly enable configuration saving; then all items beneath
                // it, recursively, become candidates.
                if (category.IsConfigurationSaveEnabledNull() || !category.ConfigurationSaveEnabled)
                    return false;

                getItemGuidsRecursive(catItemGuid, itemGuids);
            }
            else
            {
                SupplierDataset.ItemsRow item = _supplierdataset.Items.FirstOrDefault(x => x.GUID == catItemGuid);
                if (item == null)
                    return false;

                // An item must also explicitly enable saving. A GUID that is neither a category
                // nor an item gives false.
                if (item.IsConfigurationSaveEnabledNull() || !item.ConfigurationSaveEnabled)
                    return false;

                itemGuids.Add(catItemGuid);
            }

            // Returns true as soon as one candidate item has user edits.
            foreach (string guid in itemGuids)
            {
                if (_usereditedpropertyvalues.ContainsKey(guid))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Plain object that getItemInfo serializes.
        /// </summary>
        public class ItemInfo
        {
            public string GUID { get; set; }
            public string Name { get; set; }
            public string Desc { get; set; }
            public bool IsCategory { get; set; }
        }

        public string getItemInfo(string catOrItemGuid)
        {
            if (string.IsNullOrEmpty(catOrItemGuid))
                return "";

            // Looks for a category first, then an item. When neither matches, Name and Desc stay
            // null and IsCategory is false in the JSON.
            ItemInfo obj = new ItemInfo() { GUID = catOrItemGuid };

            SupplierDataset.CategoriesRow category = _supplierdataset.Categories.FirstOrDefault(x => x.GUID == catOrItemGuid);
            if (category != null)
            {
                obj.Name = !category.IsNameNull() ? category.Name : "";
                obj.Desc = !category.IsDescriptionNull() ? category.Description : "";
                obj.IsCategory = true;
            }
            else
            {
                SupplierDataset.ItemsRow item = _supplierdataset.Items.FirstOrDefault(x => x.GUID == catOrItemGuid);
                if (item != null)
                {
                    obj.Name = !item.IsNameNull() ? item.Name : "";
                    obj.Desc = !item.IsDescriptionNull() ? item.Description : "";
                    obj.IsCategory = false;
                }
            }

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Serialize(obj);
        }

        public string solriTiaVersion()
        {
            return SolriTiaVersion.GetVersionString();
        }

        /// <summary>
        /// Makes another supplier current for the length of a using block and restores the previous
        /// one on Dispose. It does nothing when the GUID is empty or already current. It restores
        /// only when a previous supplier existed, so a scope opened while no supplier was set
        /// leaves the new supplier current. Nested scopes restore correctly only when disposed in
        /// reverse order, which using blocks ensure.
        /// </summary>
        public class SupplierScope : IDisposable
        {
            ObjectForScripting _ofs;
            string _previousSupplierGUID;

            public SupplierScope(ObjectForScripting ofs, string supplierGUID)
            {
                if (!String.IsNullOrEmpty(supplierGUID) && supplierGUID != ofs.getSupplierGUID())
                {
                    _ofs = ofs;

                    _previousSupplierGUID = ofs.getSupplierGUID();
                    _ofs.setSupplierGUID(supplierGUID);
                }
            }

            public void Dispose()
            {
                if (_ofs != null && _previousSupplierGUID != null)
                    _ofs.setSupplierGUID(_previousSupplierGUID);
            }
        }
    }
}
