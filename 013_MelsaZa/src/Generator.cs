/*
 * Builds the supplier panels for the manager UI from dataset XML files and filters their items for
 * search. GeneratePanels reads the supplier and installed-supplier datasets and keeps the
 * installed suppliers enabled for the given CAD platform. It puts each one into a user-defined
 * group panel or the shared "Libraries" panel, then appends "My libraries" panels from the custom
 * datasets. The static SuppliersTab_Members map it fills is the state GenerateSearchResults later
 * scans, so GeneratePanels must run first. Classification search uses supplier-to-classification
 * lists downloaded once and cached, while top-level classifications are read once from a local
 * dataset.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using Newtonsoft.Json.Linq;
using ElreRia;
using VeldeVo;
using DaldeVo;

namespace MelsaZa
{
    public class Generator
    {
        /// <summary>
        /// Maps each panel to the items it lists. GeneratePanels rebuilds it,
        /// GenerateMyLibrariesPanel adds to it, and GenerateSearchResults reads it. It stays null
        /// until GeneratePanels runs.
        /// </summary>
        public static Dictionary<SupplierList, List<ManagerPanel_ListItem>> SuppliersTab_Members = null;
        /// <summary>
        /// Active search criteria; GeneratePanels replaces it with an empty SearchSettings and
        /// GenerateSearchResults reads it.
        /// </summary>
        public static SearchSettings CurrentSearch = null;
        /// <summary>
        /// Set false by GeneratePanels and true by GenerateSearchResults.
        /// </summary>
        public static bool SearchResultsVisible = false;
        public static bool PanelIsOffline = false;

        public static string ActiveTabName = "";

        /// <summary>
        /// Cache keyed by supplier GUID, filled from downloaded JSON. Null means not loaded yet or
        /// the last download failed, and either way the getter tries again.
        /// </summary>
        private static Dictionary<String, List<String>> _supplierTopLvlClassifications = null;
        /// <summary>
        /// Built on first access and never rebuilt afterwards.
        /// </summary>
        private static List<ClassificationProperties> _topLvlClassifications = null;

        public static List<SupplierList> GeneratePanels(
            PanelSettings.ThemeColors defaultThemeColor,
            ConstsAndEnums.CADSoftware cadSoft)
        {

            // Each call starts from a fresh search and a fresh member map, so items from earlier
            // calls are dropped.
            SearchResultsVisible = false;
            CurrentSearch = new SearchSettings();
            var returnList = new List<SupplierList>();
            SuppliersTab_Members = new Dictionary<SupplierList, List<ManagerPanel_ListItem>>();

            // Check if the installed suppliers file exists
            var solriTiaDataset = new SolriTiaDataset();
            var installedSuppliersDataset = new InstalledSuppliersDataset();

            var solriTiaDataSetPath = Helpers.GetSolriTiaDatasetPath();
            var installedSuppliersDataSetPath = Helpers.GetInstalledSuppliersDatasetPath();

            // If either file is missing, both datasets stay empty and no supplier matches. Only
            // the Libraries panel and any My libraries panel are then returned.
            if (File.Exists(installedSuppliersDataSetPath) && File.Exists(solriTiaDataSetPath))
            {
                // Installed Suppliers datasets exists
                try
                {
                    solriTiaDataset.SafeReadXml(solriTiaDataSetPath, ReadXmlExtension.Mode.IgnoreSchema);
                    installedSuppliersDataset.SafeReadXml(installedSuppliersDataSetPath, ReadXmlExtension.Mode.IgnoreSchema);
                }
                catch (Exception e)
                {
                    e.ToString();
                    // A read failure returns the empty list early, before the Libraries and My
                    // libraries panels are created, and leaves SuppliersTab_Members empty.
                    return returnList;
                }
            }

            var _currentSoftwareEnabledSuppliers = new HashSet<string>();
            // CADPlatforms is treated as a bit mask that must share a bit with cadSoft. For
            // example, 3 & 2 = 2 keeps the supplier, while 1 & 2 = 0 drops it. Rows with a null
            // CADPlatforms are dropped.
            solriTiaDataset.Suppliers.Where(x => (!x.IsCADPlatformsNull() && ((x.CADPlatforms & (int)cadSoft) > 0))).ToList().ForEach(x => _currentSoftwareEnabledSuppliers.Add(x.GUID));

            var installedSuppliers = new List<SolriTiaDataset.SuppliersRow>();
            // Joins installed rows to supplier rows by GUID and adds one entry per matching pair,
            // so a GUID repeated in either dataset yields repeated entries.
            foreach (var installedSupplier in installedSuppliersDataset.InstalledSuppliers)
            {
                foreach (var supplier in solriTiaDataset.Suppliers)
                {
                    if (supplier.GUID == installedSupplier.SupplierGUID && _currentSoftwareEnabledSuppliers.Contains(installedSupplier.SupplierGUID))
                        installedSuppliers.Add(supplier);
                }
            }

            // Sorting by Name fixes the order items are added to each panel, apart from
            // pre-installed ones, which are moved to the front below.
            installedSuppliers.Sort((emp1, emp2) => emp1.Name.CompareTo(emp2.Name));

            // Create a panel for each grouped supplier
            Dictionary<String, SupplierList> suppliersTab_GroupMembers = new Dictionary<string, SupplierList>();

            string userSettingsPath = Helpers.GetUserSettingsDatasetPath();
            var userSettings = new UserSettings();

            if (File.Exists(userSettingsPath))
            {
                // An exception while reading or walking the groups is swallowed. Group panels
                // already added stay, and suppliers not yet mapped to a group fall back to
                // Libraries below.
                try
                {
                    userSettings.SafeReadXml(userSettingsPath, ReadXmlExtension.Mode.IgnoreSchema);

                    // Groups are handled in file order, and their panels are added to returnList
                    // in that order, ahead of Libraries.
                    for (int i = 0; i < userSettings.Groups.Count; i++)
                    {
                        // Keeps only the group entries whose GUID belongs to an installed,
                        // platform-enabled supplier. A group with no such entries gets no panel.
                        List<UserSettings.SupplierGUIDRow> members = userSettings.Groups[i].GetSupplierGUIDRows().Where(x => installedSuppliers.Any(item => item.GUID == x.SupplierGUID_Column.ToString())).ToList();

                        if (members != null && members.Count > 0)
                        {
                            PanelSettings tabSettings = new PanelSettings(userSettings.Groups[i].Name, cadSoft, defaultThemeColor);
                            SupplierList groupedTabItem = new SupplierList(tabSettings);
                            returnList.Add(groupedTabItem);

                            // A supplier listed in more than one group stays in the first group
                            // that lists it.
                            members.ForEach(x =>
                            {
                                var memberGuid = x.SupplierGUID_Column.ToString();
                                if (!suppliersTab_GroupMembers.ContainsKey(memberGuid))
                                    suppliersTab_GroupMembers.Add(memberGuid, groupedTabItem);
                            });
                        }
                    }
                }
                catch (Exception)
                { }
            }

            // Libraries is added after all group panels and receives the pre-installed suppliers
            // and every supplier no group claimed.
            SupplierList supplierTab_SuppliersTab = new SupplierList(new PanelSettings("Libraries", cadSoft, defaultThemeColor));
            returnList.Add(supplierTab_SuppliersTab);

            // Create individual panels for each installed supplier, in case the supplier was not included in a supplier group
            foreach (var supplier in installedSuppliers)
            {
                // A null PreInstalled counts as false.
                bool preInstalled = !supplier.IsPreInstalledNull() && supplier.PreInstalled == true;

                SupplierList projectPanel = null;

                // Pre-installed suppliers go to Libraries even when a group lists them. On a miss,
                // TryGetValue leaves projectPanel null, and this assignment replaces it.
                if (preInstalled || !suppliersTab_GroupMembers.TryGetValue(supplier.GUID, out projectPanel))
                    projectPanel = supplierTab_SuppliersTab;

                List<ManagerPanel_ListItem> list_items;
                // A panel enters the map only when it receives its first item. Panels with no
                // items are never keys, so they get no SetListItems call below.
                if (!SuppliersTab_Members.TryGetValue(projectPanel, out list_items))
                    SuppliersTab_Members.Add(projectPanel, new List<ManagerPanel_ListItem>());

                // Stays empty for any platform other than the two handled. The Revit form embeds
                // the panel name and the supplier name, so supplier "Doors" in Libraries gives
                // "CustomCtrl_%CustomCtrl_%SolriTia%Libraries%Doors", and a grouped supplier
                // carries its group's name instead.
                string commandName = "";

                // The AutoCAD command is the command word, a space, then the supplier GUID.
                if (cadSoft == ConstsAndEnums.CADSoftware.AutoCAD)
                    commandName = String.Concat("SOLRITIA_SHOWUI ", supplier.GUID);
                // Encoding "," by "%" due to shpx transfer problems
                else if (cadSoft == ConstsAndEnums.CADSoftware.Revit)
                {
                    // If Supplier was BuildUp
                    if (supplier.GUID == "Supplier_BuildUp")
                        commandName = "CustomCtrl_%CustomCtrl_%SolriTia%SolriTia%BuildUp";
                    else // Standard Supplier element
                        commandName = "CustomCtrl_%" + "CustomCtrl_%SolriTia%" +
                                      $"{projectPanel.Settings.Name}%" + $"{supplier.Name}";
                }

                // A null Tags becomes SupplierTags.All, which the search treats as matching any
                // tag filter.
                var item = new ManagerPanel_ListItem()
                {
                    Title = supplier.Name,
                    CommandId = commandName,
                    GUID = supplier.GUID,
                    ImageData = UIHelpers.ImageToImageSource(Helpers.GetSupplierSmallLogoImage(supplier.GUID)),
                    Tags = (supplier.IsTagsNull()) ? ConstsAndEnums.SupplierTags.All : ((ConstsAndEnums.SupplierTags)supplier.Tags)
                };

                // Inserting at index 0 puts pre-installed items ahead of the sorted rest but
                // reverses their own order. For example, pre-installed A then B end up as B, A.
                if (preInstalled)
                    SuppliersTab_Members[projectPanel].Insert(0, item);

                else
                    SuppliersTab_Members[projectPanel].Add(item);
            }

            // Runs before the list assignment below, so My libraries items placed in
            // SuppliersTab_Members also reach their panels.
            GenerateMyLibrariesPanel(false, defaultThemeColor, cadSoft, ref returnList);

            // Hands each collected item list to its panel.
            foreach (var tab in SuppliersTab_Members.Keys)
                tab.SetListItems(SuppliersTab_Members[tab]);

            return returnList;
        }

        /// <summary>
        /// Adds a "My libraries" panel from the custom installed-supplier and supplier datasets.
        /// When client settings enable UseCentralizedDataPath, the call with false first recurses
        /// with true. That nested call cannot recurse again, so at most two such panels are added,
        /// and the nested one comes first.
        /// </summary>
        private static void GenerateMyLibrariesPanel(
            bool useLocalCustomLibPath,
            PanelSettings.ThemeColors defaultThemeColor,
            ConstsAndEnums.CADSoftware cadSoft,
            ref List<SupplierList> panelList)
        {
            // Any exception is swallowed and ends this call. Panels already added, including the
            // nested call's, stay in panelList.
            try
            {
                var installedSuppliersPath = Helpers.GetCustomInstalledSuppliersDatasetPath(useLocalCustomLibPath);
                var solritiaPath = Helpers.GetCustomSolriTiaDatasetPath(useLocalCustomLibPath);

                var dataset = new InstalledSuppliersDataset();
                var clientSettings = new ClientSettings();

                // Load centralized path from Client Settings file.
                var clientSettingsPath = Helpers.GetClientSettingsDatasetPath();
                if (File.Exists(clientSettingsPath))
                {
                    clientSettings.SafeReadXml(clientSettingsPath, ReadXmlExtension.Mode.CorrectSchema);
                    if (!useLocalCustomLibPath && clientSettings.Singles.Count > 0 && !clientSettings.Singles[0].IsUseCentralizedDataPathNull() && clientSettings.Singles[0].UseCentralizedDataPath)
                    {
                        GenerateMyLibrariesPanel(true, defaultThemeColor, cadSoft, ref panelList);
                    }
                }

                // Any exception from this read ends this call without a panel.
                dataset.SafeReadXml(installedSuppliersPath, ReadXmlExtension.Mode.ForceSchema);
                if (dataset.InstalledSuppliers.Count > 0)
                {
                    SupplierList supplierTab_MyLibs = new SupplierList(new PanelSettings("My libraries", cadSoft, defaultThemeColor));

                    // Rows without an Index are numbered from 0 in row order, while rows that have
                    // one keep it. For example, Index values null, 5, null become 0, 5, 1.
                    var index = 0;
                    // Make sure all the indexes are set before we order it.
                    foreach (var installedSupp in dataset.InstalledSuppliers)
                    {
                        if (installedSupp.IsIndexNull())
                            installedSupp.Index = index++;
                    }

                    var orderedRows = dataset.InstalledSuppliers.ToList();
                    // Items are added in the order the comparer gives.
                    orderedRows.Sort(new InstalledSuppliersRowIndexComparer());

                    var allSuppliers = new SolriTiaDataset();
                    if (File.Exists(solritiaPath))
                    {
                        allSuppliers.SafeReadXml(solritiaPath, ReadXmlExtension.Mode.ForceSchema);
                        // add items
                        foreach (var row in orderedRows)
                        {
                            // look for supplier
                            var sRow = allSuppliers.Suppliers.Cast<SolriTiaDataset.SuppliersRow>().Where(suppliersrow => suppliersrow.GUID == row.SupplierGUID);
                            // Installed rows whose GUID has no supplier row are skipped, and only
                            // the first matching row is used.
                            if (sRow.Count() > 0)
                            {
                                var supp = sRow.First();
                                // Check CAD platforms
                                if (!supp.IsCADPlatformsNull() &&
                                    ((supp.CADPlatforms & (int)cadSoft) > 0))
                                {
                                    // Enter for the first time
                                    List<ManagerPanel_ListItem> list_items;
                                    // The panel joins panelList and the member map only with its
                                    // first platform-enabled item. If no supplier passes the
                                    // platform check, no panel is added.
                                    if (!SuppliersTab_Members.TryGetValue(supplierTab_MyLibs, out list_items))
                                    {
                                        panelList.Add(supplierTab_MyLibs);
                                        SuppliersTab_Members.Add(supplierTab_MyLibs, new List<ManagerPanel_ListItem>());
                                    }

                                    string supplierCommandName = "";

                                    // Same command formats as GeneratePanels, but the Revit form
                                    // always uses this panel's name and has no BuildUp case.
                                    if (cadSoft == ConstsAndEnums.CADSoftware.AutoCAD)
                                        supplierCommandName = "SOLRITIA_SHOWUI " + row.SupplierGUID;
                                    else if (cadSoft == ConstsAndEnums.CADSoftware.Revit)
                                        supplierCommandName = "CustomCtrl_%CustomCtrl_%SolriTia%" + $"{supplierTab_MyLibs.Settings.Name}%" + $"{supp.Name}"; // Encoding "," by % due to shpx transfer problems

                                    // Tags is forced to All, so tag filters never remove these
                                    // items.
                                    SuppliersTab_Members[supplierTab_MyLibs].Add(new ManagerPanel_ListItem()
                                    {
                                        Title = supp.Name,
                                        CommandId = supplierCommandName,
                                        GUID = row.SupplierGUID,
                                        ImageData = UIHelpers.ImageToImageSource(Helpers.GetSupplierSmallLogoImage(supp.GUID)),
                                        Tags = ConstsAndEnums.SupplierTags.All
                                    });
                                }
                            }
                        }
                    }
                    else
                    {
                        allSuppliers.SafeReadXml(solritiaPath, ReadXmlExtension.Mode.ForceSchema);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns a new "Search Results" panel holding the items already in SuppliersTab_Members
        /// that pass every active filter in CurrentSearch. Both start null, so GeneratePanels must
        /// run first.
        /// </summary>
        public static SupplierList GenerateSearchResults(
            PanelSettings.ThemeColors defaultThemeColor,
            ConstsAndEnums.CADSoftware cadSoft)
        {
            SearchResultsVisible = true;
            SupplierList searchResultsTab = new SupplierList(new PanelSettings("Search Results", cadSoft, defaultThemeColor));
            var foundItems = new List<ManagerPanel_ListItem>();

            // Only spaces are trimmed. Empty text matches every title, because Contains("") is
            // true.
            string searchText = CurrentSearch.SearchText.ToLower().Trim(' ');

            // Filter by name
            foreach (var tabItems in SuppliersTab_Members.Values)
            {
                foreach (var item in tabItems)
                {
                    if (item.Title.ToLower().Contains(searchText))
                        foundItems.Add(item);
                }
            }

            // Filter by supplier tags
            if (CurrentSearch.SupplierTags.Count > 0)
            {
                // An item passes when its tags are All or when every selected tag shares a bit
                // with its Tags. For example, with tags X and Y selected, an item tagged only X
                // fails because Y & Tags is 0.
                foundItems = foundItems.Where(supplier => supplier.Tags == ConstsAndEnums.SupplierTags.All ||
                                                          CurrentSearch.SupplierTags.All(tag => (int)(tag & supplier.Tags) > 0)).ToList();
            }

            // Filter by classifications
            if (CurrentSearch.Classifications.Count > 0)
            {
                // The first read triggers the download. A null result skips the classification
                // filter, so the results keep only the name and tag filtering.
                if (SupplierTopLevelClassifications != null)
                {
                    var classificationGUIDs = new List<string>();
                    // Selected GUIDs are lowercased, but the downloaded lists are compared as they
                    // stand, so only lowercase entries can match.
                    CurrentSearch.Classifications.ForEach(c => classificationGUIDs.Add(c.GUID.ToLower()));

                    // An item passes if its GUID has a downloaded entry containing at least one
                    // selected classification. This is any-match, unlike the all-match tag filter.
                    foundItems = foundItems.Where(supplier => SupplierTopLevelClassifications.ContainsKey(supplier.GUID) &&
                                                              classificationGUIDs.Any(s => SupplierTopLevelClassifications[supplier.GUID].Contains(s))).ToList();
                }
                else
                {
                    MessageBox.Show("Search by Classification failed. Please check your internet connection.");
                }
            }

            searchResultsTab.SetListItems(foundItems);
            return searchResultsTab;
        }

        /// <summary>
        /// Lazily downloads a JSON object mapping each supplier GUID to its top-level
        /// classification values and caches it. Each call made while the cache is null blocks on
        /// the web request.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "If a invalid classification file exists on the system we don't want to see a errors thrown to the vendor.")]
        private static Dictionary<String, List<String>> SupplierTopLevelClassifications
        {
            get
            {
                if (_supplierTopLvlClassifications == null)
                {
                    _supplierTopLvlClassifications = new Dictionary<String, List<String>>();

                    try
                    {
                        using (WebClient client = new WebClient())
                        {
                            string response = client.DownloadString("https://www.catalog-service.example/api/v1/topclassificationvaluespersupplier");

                            JObject j = JObject.Parse(response);

                            foreach (JProperty a in j.AsJEnumerable())
                            {
                                string key = a.Name;

                                // For example, the property "S1": ["a","b"] gives key S1 and the
                                // list a, b.
                                List<String> value = a.Value.Values<String>().ToList();

                                _supplierTopLvlClassifications.Add(key, value);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Discards any entries added before the failure, so the next access starts
                        // the download over.
                        _supplierTopLvlClassifications = null; // Something when wrong. Assuming this extension is running offline.
                    }
                }
                return _supplierTopLvlClassifications;
            }
        }
        /// <summary>
        /// Reads the local classification dataset once and keeps only the rows without a parent as
        /// top-level entries.
        /// </summary>
        public static List<ClassificationProperties> TopLevelClassifications
        {
            get
            {
                // A missing or unreadable file caches an empty or partial list for the rest of the
                // process, because a non-null list is never rebuilt.
                if (_topLvlClassifications == null)
                {
                    _topLvlClassifications = new List<ClassificationProperties>();
                    var dataset = new ClassificationDataset();

                    var filePath = Helpers.GetSolriTiaClassificationDataPath();
                    if (File.Exists(filePath))
                    {
                        try
                        {
                            dataset.SafeReadXml(filePath, ReadXmlExtension.Mode.IgnoreSchema);
                        }
                        catch (Exception e)
                        {
                            e.ToString();
                        }
                    }

                    foreach (ClassificationDataset.ClassificationValuesRow row in dataset.ClassificationValues)
                    {
                        if (row.ParentGUID == "")
                        {
                            // Top Level Classification
                            var currentClassification = new ClassificationProperties(false)
                            {
                                Name = row.Name,
                                GUID = row.GUID,
                                ImageName = row.Image
                            };
                            _topLvlClassifications.Add(currentClassification);
                        }
                    }
                }
                return _topLvlClassifications;

            }
        }
    }

}
