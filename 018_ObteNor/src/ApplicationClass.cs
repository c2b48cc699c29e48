/*
 * Hooks a ZwCAD extension into the host: it builds a classic menu from a partial CUIX file and a
 * ribbon tab whose buttons launch library windows, and it keeps both in step with dataset files on
 * disk. Ribbon and menu entries come from installed-supplier rows joined by GUID to product rows,
 * filtered by the ZWCAD platform bit, and placed under the manager items, a user group or a
 * catch-all list. File watchers and extension requests do not act at once; they enqueue
 * ActionInformation items in ProcessActions, and the host's Idle event runs at most one of them
 * per event on the main thread. Inserting reads a DWG or DXF into a side database, adds it as a
 * block, jigs its position and rotation, and then sets dynamic parameters and XData.
 */
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.Windows;
using ElreRia;

using VeldeVo;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;
using SolriTia.IPCCommon;
using DaldeVo;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;
using System.Diagnostics;
using System.Windows.Media;
using System.Reflection;
using System.Data;
using System.Runtime.InteropServices;
using Application = ZwSoft.ZwCAD.ApplicationServices.Application;
using Exception = System.Exception;

namespace ObteNor
{
    /// <summary>
    /// The host calls Initialize when the assembly loads and Terminate on shutdown; the
    /// CommandMethod members below register the commands.
    /// </summary>
    public class ApplicationClass : IExtensionApplication
    {
        /// <summary>
        /// The trailing space separates the command name from anything appended;
        /// createOrUpdateRibbonButtons appends a supplier GUID and a second space to
        /// COMMAND_SOLRITIA_SHOWUI, matching the Supplier prompt in SOLRITIA_SHOWUI, which ends
        /// input at a space. Each string is also a button's CommandParameter and so its lookup key
        /// in createOrUpdateRibbonButton.
        /// </summary>
        public static string COMMAND_SOLRITIA_LOAD = "SOLRITIA_LOAD ";
        public static string COMMAND_SOLRITIA_LIBRARY_MANAGER = "SOLRITIA_LIBRARY_MANAGER ";
        public static string COMMAND_SOLRITIA_SHOWUI = "SOLRITIA_SHOWUI ";
        public static string COMMAND_SOLRITIA_WEB_LIB = "SOLRITIA_WEB_LIB ";

        /// <summary>
        /// Resize style applied to every ribbon panel this class creates.
        /// </summary>
        private const RibbonResizeStyles PanelResizeStyle = (RibbonResizeStyles)8;

        /// <summary>
        /// Companion object created in Initialize with this instance; Terminate shuts it down
        /// before the IPC servers are stopped.
        /// </summary>
        private ExtApp extapp;

        /// <summary>
        /// First-in, first-out list of deferred work shared by the watcher callbacks, the
        /// extension-request handler and application_idling, which removes and runs one item per
        /// Idle event.
        /// </summary>
        public static Queue<ActionInformation> ProcessActions = new Queue<ActionInformation>();
        /// <summary>
        /// Source of the first panel on the tab; it holds the Manage and web library buttons and,
        /// later in the same rebuild, the button of every preinstalled supplier.
        /// </summary>
        private RibbonPanelSource manageRibbonPanelSource;
        /// <summary>
        /// The tab built by the last rebuild, kept so the next rebuild can remove it and so
        /// ComponentManager_ItemInitialized can tell whether the ribbon still contains it.
        /// </summary>
        private RibbonTab ribbonTab;
        /// <summary>
        /// Created by SOLRITIA_LOAD on the installed-suppliers and user-settings dataset files;
        /// OnDatasetChanged unhooks their Changed events and application_idling hooks them again.
        /// </summary>
        private FileSystemWatcher fileWatcherSuppliers;
        private FileSystemWatcher fileWatcherSettings;
        public static int koe = 0;

        /// <summary>
        /// Used by OpenLibraryManager to bring the window of a manager process that is already
        /// running to the front instead of starting a second copy.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        public void Initialize()
        {
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            // ExtApp receives this instance, and the same object is what Terminate later shuts
            // down.
            extapp = new ExtApp(this);
            extapp.Initialize();
        }

        public static string AssemblyDirectory
        {
            get
            {
                // CodeBase is a file URI; Uri.LocalPath turns it into a local path, decoding
                // escapes such as %20, before the file name is cut off.
                return System.IO.Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            }
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
        }

        public void Terminate()
        {
            extapp.Terminate();

            // Stops all IPC server processes through IPCManager after ExtApp has terminated.
            SolriTia.IPCCommon.IPCManager.StopAllServerProcesses();
        }

        /// <summary>
        /// Rebuilds the whole ribbon tab on each call. It removes the previous tab, then adds the
        /// manager panel, one panel per user group and a Libraries panel, fills them with supplier
        /// buttons, and finally lets createOrUpdateCustomRibbonButtons append the My libraries
        /// panel. Any exception ends the rebuild part way and leaves the panels already added.
        /// </summary>
        public void createOrUpdateRibbonButtons()
        {
            try
            {
                var installedSuppliersDatasetPath = Helpers.GetInstalledSuppliersDatasetPath();

                var dsInstalledSuppliers = new InstalledSuppliersDataset();
                // Only the latest-version rows are read; these rows decide which suppliers get a
                // button.
                dsInstalledSuppliers.SafeReadXml(installedSuppliersDatasetPath, ReadXmlExtension.Mode.LatestVersion);


                // Setup temporary storage to help when making groups
                var ribbonPanels_GroupMembers = new Dictionary<string, RibbonPanel>();
                // Slide-out layout: the first five library buttons of a group panel sit in its
                // visible row, and later ones go past a RibbonPanelBreak, with a row break after
                // every ten more (see the trace further down).
                var librariesPerRow = 5;
                var librariesPerPanel = 10;
                // Stays null when there are no installed suppliers or no ribbon, and
                // createOrUpdateRibbonButton then skips any button aimed at it.
                RibbonPanelSource groupIssues = null;

                var ribbon = ComponentManager.Ribbon;
                if (ribbon != null)
                {
                    // Check if we had active tab when the chages happened, so we can activate it again
                    var startActiveTab = ribbon.ActiveTab;
                    // Read before the old tab is removed, so the test sees the tab that was active
                    // when the rebuild began.
                    var isSolriTiaTabActive = startActiveTab.Id == "SolriTia";

                    // remove old ribbon tab
                    if (ribbonTab != null)
                    {
                        // Removing and clearing the previous tab makes each call replace the tab,
                        // so repeated rebuilds do not stack tabs.
                        ribbon.Tabs.Remove(ribbonTab);
                        ribbonTab = null;
                    }

                    // Build new ribbon tab
                    ribbonTab = new RibbonTab();
                    ribbonTab.Title = "SolriTia";
                    ribbonTab.Id = "SolriTia";
                    ribbon.Tabs.Add(ribbonTab);

                    manageRibbonPanelSource = new RibbonPanelSource();
                    manageRibbonPanelSource.Title = "Solritia";

                    RibbonPanel manageRibbonPanel = new RibbonPanel();
                    manageRibbonPanel.Source = manageRibbonPanelSource;
                    manageRibbonPanel.ResizeStyle = PanelResizeStyle;
                    ribbonTab.Panels.Add(manageRibbonPanel);

                    // Add manager button in ribbon
                    System.Windows.Media.ImageSource managerimg = UIHelpers.ImageToImageSource(ObteNor.Properties.Resources.solritia_icon_gears_32);
                    // The command string doubles as the lookup key, so a later call for the same
                    // command relabels this button instead of adding a second one.
                    createOrUpdateRibbonButton(manageRibbonPanelSource, COMMAND_SOLRITIA_LIBRARY_MANAGER, "Manage", "Install, update and remove libraries", managerimg, managerimg);


                    SolriTiaAppSettings.Features.WebLibInCad_ weblib_cadfeature = SolriTiaAppSettings.Get().features.WebLibInCad;
                    // The web library button appears only when the feature settings enable it for
                    // ZWCAD; CreateOrUpdateMenu applies the same test to the menu.
                    if (weblib_cadfeature.IsEnabled(ConstsAndEnums.CADSoftware.ZWCAD))
                    {
                        System.Windows.Media.ImageSource weblibimg = UIHelpers.ImageToImageSource(ObteNor.Properties.Resources.solritia_weblib_32);
                        createOrUpdateRibbonButton(manageRibbonPanelSource, COMMAND_SOLRITIA_WEB_LIB, weblib_cadfeature.name, weblib_cadfeature.description, weblibimg, weblibimg);
                    }

                    //
                    // 1. Add menu items to "My libraries" column
                    //

                    var UserSettingsFilePath = ElreRia.Helpers.GetUserSettingsDatasetPath();
                    UserSettings userSettingDataSet = new UserSettings();
                    if (File.Exists(UserSettingsFilePath))
                    {
                        try
                        {
                            userSettingDataSet.SafeReadXml(UserSettingsFilePath);

                            var groupsIndex = 1;  // You need to have index number here so when we create pulldown buttons we can make them uniqe by adding the group-index number to each command that are being generated as the Item-text-lables are the same for all group/folders. This is only for ZCAD.
                            // Each group with members gets its own panel, added in group order, so
                            // these panels sit between the manager panel and the Libraries panel.
                            for (int iGroup = 0; iGroup < userSettingDataSet.Groups.Count; iGroup++)
                            {
                                var userGroup = userSettingDataSet.Groups[iGroup].GetSupplierGUIDRows().ToList();
                                if (userGroup != null && userGroup.Count > 0)
                                {
                                    RibbonPanelSource panelsource_UserGroup = new RibbonPanelSource();
                                    panelsource_UserGroup.Title = userSettingDataSet.Groups[iGroup].Name;
                                    RibbonPanel newPanel = new ZwSoft.Windows.RibbonPanel();
                                    newPanel.Source = panelsource_UserGroup;

                                    newPanel.ResizeStyle = PanelResizeStyle;

                                    ribbonTab.Panels.Add(newPanel);
                                    if (newPanel != null)
                                    {
                                        groupsIndex++;
                                        userGroup.ForEach(x => 
                                        { 
                                            // A supplier listed in several groups is mapped only
                                            // to the first group's panel, because later groups
                                            // find its GUID already present.
                                            if (!ribbonPanels_GroupMembers.ContainsKey(x.SupplierGUID_Column.ToString()))
                                                ribbonPanels_GroupMembers.Add(x.SupplierGUID_Column.ToString(), newPanel);
                                        });
                                    }
                                }
                            }
                        }
                        catch (Exception xe)
                        {

                        }
                    }

                    //
                    // 2. Finally add menu items to "Libraries" column
                    //
                    // only create groups panel / ribbonPanel if there are relevant suppliers
                    if (dsInstalledSuppliers.InstalledSuppliers.Count > 0)
                    {
                        // This panel is the last one added here. The cleanup after the supplier
                        // loop removes the tab's final panel when this one stayed empty, and that
                        // depends on this position.
                        groupIssues = new RibbonPanelSource();
                        groupIssues.Title = "Libraries";
                        RibbonPanel panelGrouproducts = new RibbonPanel();
                        panelGrouproducts.Source = groupIssues;
                        panelGrouproducts.ResizeStyle = PanelResizeStyle;
                        ribbonTab.Panels.Add(panelGrouproducts);
                    }

                    // Set old active tab back if it was not SolriTia that was active
                    if (isSolriTiaTabActive)
                    {
                        // The tab is made active again only if it was active before the rebuild;
                        // otherwise the previously active tab is restored.
                        ribbon.ActiveTab = ribbonTab;
                    }
                    else
                    {
                        ribbon.ActiveTab = startActiveTab;
                    }
                }

                // Runs even when the ribbon is null; the panel sources are then null, and every
                // createOrUpdateRibbonButton call returns at once.
                if (dsInstalledSuppliers.InstalledSuppliers.Count > 0)
                {
                    // Read product database
                    var dataFile = Helpers.GetSolriTiaDatasetPath();
                    SolriTiaDataset dsPublicData = new SolriTiaDataset();
                    if (File.Exists(dataFile))
                    {
                        // An unreadable product dataset ends the rebuild here, so the empty-panel
                        // cleanup and the My libraries panel are skipped on this pass.
                        if (!dsPublicData.SafeReadXml(dataFile, ReadXmlExtension.Mode.AllRows))
                        {
                            return;
                        }

                        //
                        // Add only for preinstalled and used libraries, and add to respective toolbar as setup above (this is the reason for "ribbonPanels_GroupMembers" dictionary)
                        //
                        List<SolriTiaDataset.SuppliersRow> suppliersSorted = new List<SolriTiaDataset.SuppliersRow>();
                        // Installed rows are joined to product rows by GUID; a GUID installed
                        // twice yields its supplier twice.
                        foreach (InstalledSuppliersDataset.InstalledSuppliersRow row in dsInstalledSuppliers.InstalledSuppliers)
                        {
                            foreach (SolriTiaDataset.SuppliersRow supplier in dsPublicData.Suppliers)
                            {
                                if (supplier.GUID == row.SupplierGUID)
                                {
                                    suppliersSorted.Add(supplier);
                                }
                            }
                        }

                        // Sort suppliers by name
                        suppliersSorted.Sort(delegate (SolriTiaDataset.SuppliersRow emp1, SolriTiaDataset.SuppliersRow emp2)
                        {
                            // String.CompareTo is culture-sensitive, so the button order follows
                            // the current culture's rules for names.
                            return emp1.Name.CompareTo(emp2.Name);
                        });

                        foreach (SolriTiaDataset.SuppliersRow supplier in suppliersSorted)
                        {
                            // CADPlatforms is a bit mask. A supplier is skipped unless the ZWCAD
                            // bit is set, and a null mask counts as unsupported.
                            if (!supplier.IsCADPlatformsNull() && (supplier.CADPlatforms & (int)(ConstsAndEnums.CADSoftware.ZWCAD)) > 0)
                            {
                                var preinstalled = !supplier.IsPreInstalledNull() && supplier.PreInstalled; // If no preinstalled column then this update does not remove previous installed preinstalled libs (and are therefor left "stranded" in the menu)
                                RibbonPanelSource groupProduct = null;
                                var isAddBreak = false;
                                var addNewRow = false;
                                if (preinstalled) 
                                {
                                    // Preinstalled suppliers always go to the manager panel, never
                                    // to group or Libraries panels, and get no slide-out sizing.
                                    groupProduct = manageRibbonPanelSource;
                                } else
                                {
                                    RibbonPanel panelToAddTo = null;
                                    if (ribbonPanels_GroupMembers.TryGetValue(supplier.GUID, out panelToAddTo))   // Key = supplierguid, this finds the user defined "library" - having this supplier as a member
                                    {
                                        groupProduct = panelToAddTo.Source;
                                        if (groupProduct == null)
                                        {
                                            // this is library exist in a group but is not present on the tool-bar as a button under "Libraries" coloumn
                                            continue;
                                        }
                                        // Both flags and the panel break below are computed from
                                        // the item count before that break is added.
                                        isAddBreak = groupProduct.Items.Count >= librariesPerRow;

                                        // algorithm to find out if a panel break should be added
                                        Math.DivRem((groupProduct.Items.Count - librariesPerRow - 1) / 2, librariesPerPanel, out int remainder);
                                        addNewRow = groupProduct.Items.Count > librariesPerRow && remainder == 0;

                                        // Only the sixth library adds the panel break, because
                                        // every later count is already past five.
                                        if (groupProduct.Items.Count == librariesPerRow) 
                                        {
                                            groupProduct.Items.Add(new RibbonPanelBreak());
                                        }
                                    } else {
                                        // create new user defined "library" and add it to end of list
                                        groupProduct = groupIssues;
                                    }
                                }
                                // The small logo is passed as both image arguments;
                                // createOrUpdateRibbonButton clones it when the two are the same
                                // object.
                                System.Windows.Media.ImageSource supplierimage = UIHelpers.ImageToImageSource(Helpers.GetSupplierSmallLogoImage(supplier.GUID));
                                // The command is SOLRITIA_SHOWUI, the GUID and a space, so each
                                // supplier's button has its own key, and a rebuild into an
                                // existing source relabels the button rather than duplicating it.
                                createOrUpdateRibbonButton(groupProduct, COMMAND_SOLRITIA_SHOWUI + supplier.GUID + " ", fixName(supplier.Name), "Launch " + supplier.Name + " User Interface", supplierimage, supplierimage, isAddBreak, addNewRow);
                            }
                        }
                    }
                }

                // Remove empty "Libraries" column - removes empty and unused column
                if (groupIssues != null)
                {
                    // groupIssues' panel is still the tab's last panel here, because the custom
                    // panel is added only afterwards, so removing the last index drops exactly
                    // that panel.
                    if (groupIssues.Items.Count == 0)
                    {
                        ribbonTab.Panels.RemoveAt(ribbonTab.Panels.Count - 1);
                    }
                }



                // Appends the My libraries panel; the method may first add a second panel from the
                // other custom path.
                createOrUpdateCustomRibbonButtons(false);

                // Remove ribbon panels that has no children
                foreach (var panel in ribbonPanels_GroupMembers.Values)
                {
                    // Group panels get items only from installed, non-preinstalled ZWCAD
                    // suppliers, so a group with none of those is hidden rather than removed; a
                    // panel mapped by several GUIDs is simply set several times.
                    panel.IsVisible = panel.Source.Items.Count > 0;
                }
            }
            catch (Exception je)
            {
            }
        }

        /// <summary>
        /// Adds a My libraries panel to the current tab, listing custom suppliers from the custom
        /// datasets that the flag selects, in stored index order. It needs the ribbonTab built by
        /// createOrUpdateRibbonButtons; without that tab no panel is made, and every button call
        /// returns on the null source. Errors are shown in a message box.
        /// </summary>
        public void createOrUpdateCustomRibbonButtons(bool useLocalCustomLibPath)
        {
            try
            {

                var installedSuppliersDatasetPath = Helpers.GetCustomInstalledSuppliersDatasetPath(useLocalCustomLibPath);
                var customSolriTiaDatasetPath = Helpers.GetCustomSolriTiaDatasetPath(useLocalCustomLibPath);

                var dsInstalledSuppliers = new InstalledSuppliersDataset();

                var clientSettingsDatasetPath = Helpers.GetClientSettingsDatasetPath();
                ClientSettings clientSettingDataSet = new ClientSettings();
                if (File.Exists(clientSettingsDatasetPath))
                {
                    clientSettingDataSet.SafeReadXml(clientSettingsDatasetPath, ReadXmlExtension.Mode.LatestVersion);
                    // When UseCentralizedDataPath is set, the method first runs itself with true,
                    // and that call skips this check. Recursion therefore goes only one level deep
                    // and adds a panel from the other path before this call continues.
                    if (!useLocalCustomLibPath && clientSettingDataSet.Singles.Count > 0 && !clientSettingDataSet.Singles[0].IsUseCentralizedDataPathNull() && clientSettingDataSet.Singles[0].UseCentralizedDataPath)
                    {
                        createOrUpdateCustomRibbonButtons(true);
                    }
                }

                dsInstalledSuppliers.SafeReadXml(installedSuppliersDatasetPath);

                // Setup temporary storage to help when making groups
                RibbonPanelSource groupIssues = null;

                if (ComponentManager.Ribbon != null)
                {
                    // Without installed rows or without a tab, no panel is made and groupIssues
                    // stays null.
                    if (dsInstalledSuppliers.InstalledSuppliers.Count > 0 && ribbonTab != null)
                    {
                        groupIssues = new RibbonPanelSource();
                        groupIssues.Title = "My libraries";
                        RibbonPanel panelGrouproducts = new RibbonPanel();
                        panelGrouproducts.Source = groupIssues;
                        panelGrouproducts.ResizeStyle = PanelResizeStyle;
                        ribbonTab.Panels.Add(panelGrouproducts);
                    }
                }

                if (dsInstalledSuppliers.InstalledSuppliers.Count > 0)
                {
                    int indexCount = 0;
                    foreach (InstalledSuppliersDataset.InstalledSuppliersRow row in dsInstalledSuppliers.InstalledSuppliers)
                    {
                        // Rows that lack an Index are numbered 0, 1, 2… in table order, counting
                        // only those rows, so a list with no indexes keeps its file order after
                        // sorting.
                        if (row.IsIndexNull())
                        {
                            // To support old installed suppliers lists, we need to make indexes here
                            row.Index = indexCount++;
                        }
                    }
                    List<InstalledSuppliersDataset.InstalledSuppliersRow> sortedlist = dsInstalledSuppliers.InstalledSuppliers.ToList();
                    // Buttons follow the order of InstalledSuppliersRowIndexComparer, not names.
                    sortedlist.Sort(new InstalledSuppliersRowIndexComparer());

                    var count = sortedlist.Count;
                    // Read product database
                    var productRegistryFile = customSolriTiaDatasetPath;
                    SolriTiaDataset dsPublicData = new SolriTiaDataset();
                    if (File.Exists(productRegistryFile))
                    {
                        try
                        {
                            dsPublicData.SafeReadXml(productRegistryFile);
                        }
                        catch {
                            // When this read fails, the panel added above stays on the tab with no
                            // buttons.
                            MessageBox.Show("The file '" + productRegistryFile + "' is not valid. Try deleting the file to fix the problem.", "SolriTia");
                            return;
                        }

                        foreach (InstalledSuppliersDataset.InstalledSuppliersRow row in sortedlist)
                        {
                            var suppliers = from suppliersrow in dsPublicData.Suppliers.Cast<SolriTiaDataset.SuppliersRow>() where suppliersrow.GUID == row.SupplierGUID select suppliersrow;
                            if (suppliers.Count() > 0)
                            {
                                // Only the first product row with the GUID is used; installed rows
                                // with no product row are skipped.
                                var product = suppliers.First();

                                if (!product.IsCADPlatformsNull() && (product.CADPlatforms & (int)(ConstsAndEnums.CADSoftware.ZWCAD)) > 0)
                                {
                                    System.Windows.Media.ImageSource supplierimage = UIHelpers.ImageToImageSource(Helpers.GetSupplierSmallLogoImage(product.GUID));
                                    // row.SupplierGUID equals product.GUID because of the query,
                                    // so the key matches what createOrUpdateRibbonButtons builds
                                    // for the same supplier.
                                    createOrUpdateRibbonButton(groupIssues, COMMAND_SOLRITIA_SHOWUI + row.SupplierGUID + " ", fixName(product.Name), "Launch " + product.Name + " User Interface", supplierimage, supplierimage);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception xe)
            {
                MessageBox.Show("Error: " + xe.Message);
            }
        }

        /// <summary>
        /// Puts a line break after the first word only: "Alpha Beta Gamma" becomes "Alpha\nBeta
        /// Gamma", a single word is returned unchanged, and an empty name stays empty.
        /// </summary>
        private string fixName(string name)
        {
            var split = name.Split(new char[] { ' ' });
            return split.Count() == 1 ? split.First() : split.First() + "\n" + split.Skip(1).Aggregate((a, b) => a + " " + b);
        }


        /// <summary>
        /// Adds a large vertical button to the given panel source. When a button with the same
        /// CommandParameter already exists there, it only refreshes that button's Text and
        /// Description and returns. A null source makes the call do nothing, and any exception is
        /// swallowed, so a failed button simply does not appear.
        /// </summary>
        public void createOrUpdateRibbonButton(RibbonPanelSource oOwnerRibbonPanelSource, string command, string buttonText, string description, ImageSource logo16, ImageSource logo48, bool showInSlideOut = false, bool addNewRow = false)
        {
            try
            {
                if (oOwnerRibbonPanelSource == null)
                {
                    return;
                }

                foreach (RibbonItem ritem in oOwnerRibbonPanelSource.Items)
                {
                    if (ritem is RibbonButton)
                    {
                        // A matched button gets buttonText as is, without the space-to-line-break
                        // replacement and slide-out shortening that a new button receives.
                        if (((RibbonButton)ritem).CommandParameter as string == command)
                        {
                            ((RibbonButton)ritem).Text = buttonText;
                            ((RibbonButton)ritem).Description = description;
                            return;
                        }
                    }
                }

                // if we still haven't returned then we apparently didnt find a button by that item name so lets add a new buton
                RibbonButton button = new RibbonButton();
                button.ResizeStyle = RibbonItemResizeStyles.HideText;
                button.Orientation = System.Windows.Controls.Orientation.Vertical;
                button.Size = RibbonItemSize.Large;
                button.CommandParameter = command;
                button.ShowText = true;
                button.Description = description;
                button.HelpSource = new Uri("https://www.vendor-portal.example/support");

                button.Image = logo16;
                if (logo48 == logo16) 
                {
                    // Clone gives LargeImage its own object when the caller passed the same image
                    // twice, so Image and LargeImage do not share one instance.
                    logo48 = logo16.Clone();
                }
                button.LargeImage = logo48;
                // Every space becomes a line break, so after fixName the text "Alpha\nBeta Gamma"
                // shows one word per line.
                button.Text = buttonText.Replace(" ", "\n");

                if (showInSlideOut) {
                    button.MinWidth = 70;
                    button.Width = 70;

                    // Text longer than 11 characters, counting line breaks, keeps its full value
                    // in Name and shows its first 8 characters, with trailing spaces trimmed, plus
                    // an ellipsis: "Alpha\nBeta Gamma" (16 characters) shows "Alpha\nBe...".
                    if (buttonText.Length > 11)
                    {
                        button.Name = buttonText;
                        button.Text = buttonText.Substring(0, 8).TrimEnd(new char[] { ' ' }) + "...";
                    }
                }

                button.CommandHandler = new MyAdskCommandHandler();

                if (addNewRow)
                {
                    // The row break goes before the button, so the button opens the new row.
                    // Without one, a slide-out button is followed by an invisible separator, so
                    // each slide-out button adds two items, as the layout arithmetic in
                    // createOrUpdateRibbonButtons expects.
                    oOwnerRibbonPanelSource.Items.Add(new RibbonRowBreak());
                }

                oOwnerRibbonPanelSource.Items.Add(button);

                if (showInSlideOut && !addNewRow ) {
                    oOwnerRibbonPanelSource.Items.Add(new RibbonSeparator() { SeparatorStyle = RibbonSeparatorStyle.Invisible });
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Wires everything up: the menu, the ribbon tab, the Idle handler and the two dataset
        /// watchers.
        /// </summary>
        [CommandMethod("SOLRITIA_MAIN", "SOLRITIA_LOAD", CommandFlags.Interruptible)]
        public void SOLRITIA_LOAD()
        {
            // Create SolriTia menu on manin "Add-Ins" menu/tab
            CreateOrUpdateMenu();

            // Create or update button on ribbon menu
            if (ComponentManager.Ribbon == null)
            {
                // While the ribbon does not exist yet, building waits for ItemInitialized, which
                // fires as ribbon items are set up.
                ComponentManager.ItemInitialized += new EventHandler<RibbonItemEventArgs>(ComponentManager_ItemInitialized);
            }
            else
            {
                createOrUpdateRibbonButtons();
            }

            // Setup event for check suppliers queue during IDLE moments
            Application.Idle += new EventHandler(application_idling);

            // Setup event to handle multiple process instances.
            // IDLE process does not work in all cases
            fileWatcherSuppliers = AddFileWatcher(Helpers.GetPublicSolritiaDataFolderPath(), Path.GetFileName(Helpers.GetInstalledSuppliersDatasetPath()));
            // FileSystemWatcher events arrive on worker threads, so OnDatasetChanged only queues a
            // restart, and application_idling rebuilds on the main thread.
            fileWatcherSettings = AddFileWatcher(Path.GetDirectoryName(Helpers.GetUserSettingsDatasetPath()), Path.GetFileName(Helpers.GetUserSettingsDatasetPath()));
        }

        /// <summary>
        /// Prompts for a folder and a log file path, tries every .dxf file below the folder with
        /// TestDxf, and writes the paths that failed, one per line, after a header line. Neither
        /// prompt accepts spaces, so a space ends the input.
        /// </summary>
        [CommandMethod("SOLRITIA_TEST_DXF", "SOLRITIA_TEST_DXF", CommandFlags.Interruptible)]
        public void SOLRITIA_TEST_DXF()
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var folderpath = doc.Editor.GetString(new PromptStringOptions("\nFolder path: ") { AllowSpaces = false }).StringResult;
            var logFilePath = doc.Editor.GetString(new PromptStringOptions("\nLog file path: ") { AllowSpaces = false }).StringResult;

            var logText = "Failed to load: " + Environment.NewLine + CheckFolderForDxf(folderpath);
            File.WriteAllText(logFilePath, logText);
        }

        /// <summary>
        /// Depth first: a folder's own .dxf files are listed before those of its subfolders, and
        /// the extension test ignores case through ToLower. Returns an empty string when every file
        /// loads.
        /// </summary>
        private string CheckFolderForDxf(string path) {
            var text = "";
            foreach (var file in Directory.GetFiles(path)){
                if (Path.GetExtension(file).ToLower() == ".dxf") {
                    if (!TestDxf(file)) {
                        text += file + Environment.NewLine;
                    }
                }
            }

            foreach (var folder in Directory.GetDirectories(path)) { 
                text += CheckFolderForDxf(folder);
            }

            return text;
        }

        /// <summary>
        /// Watches one file, since Filter is its file name, for last-write changes, creation and
        /// deletion. Changed is the event that OnDatasetChanged unhooks and application_idling
        /// hooks again; Created and Deleted stay attached.
        /// </summary>
        private FileSystemWatcher AddFileWatcher(string filePath, string fileName) {

            FileSystemWatcher fileWatcher = new FileSystemWatcher
            {
                Path = filePath,
                Filter = fileName,
                NotifyFilter = NotifyFilters.LastWrite
            };
            fileWatcher.Changed += OnDatasetChanged;
            fileWatcher.Created += OnDatasetChanged;
            fileWatcher.Deleted += OnDatasetChanged;
            fileWatcher.EnableRaisingEvents = true;

            return fileWatcher;
        }

        private void ComponentManager_ItemInitialized(object sender, RibbonItemEventArgs e)
        {
            // Builds the tab once the ribbon is there, and again only when the ribbon has lost it
            // (e.g. after a workspace switch), not for every item the ribbon sets up.
            if (ComponentManager.Ribbon != null && (ribbonTab == null || !ComponentManager.Ribbon.Tabs.Contains(ribbonTab)))
            {
                createOrUpdateRibbonButtons();
            }
        }

        /// <summary>
        /// Opens the main library window for one supplier. It is transparent, so it can run while
        /// another command is active, and the supplier GUID is read from the command line, which is
        /// how ribbon buttons pass it.
        /// </summary>
        [CommandMethod("SOLRITIA_MAIN", "SOLRITIA_SHOWUI", CommandFlags.Transparent)]
        public void SOLRITIA_SHOWUI()
        {
            // The host window handle is registered before the early return, so it is current even
            // when a window is already open.
            IPCProcessTools.SetClientWindowHwnd(Application.MainWindow.Handle);
            // Only one main window at a time: while one is running, the command returns before
            // prompting.
            if (IPCWrapper_MainWindow.windowRunning) 
            {
                return;
            }

            Document doc = Application.DocumentManager.MdiActiveDocument;

            PromptStringOptions options1 = new PromptStringOptions("\nSupplier: ");
            options1.AllowSpaces = false;

            string supplieid = doc.Editor.GetString(options1).StringResult;
            // Empty input, such as a bare Enter, ends the command.
            if (supplieid == "")
            {
                return;
            }


            PropertyValues gotoeditproperties = null;

            IPCWrapper_MainWindow wrapper_mainWindow = new IPCWrapper_MainWindow();
            // The wrapper can report Cancelled right after construction; nothing is shown then.
            if (wrapper_mainWindow.Cancelled)
            {
                return;
            }

            wrapper_mainWindow.CadSoftware = ConstsAndEnums.CADSoftware.ZWCAD;
            wrapper_mainWindow.SoftwareVersion = GetCadSoftwareVersion();
            // MainSupplierGUID is static, so every wrapper instance shares it.
            IPCWrapper_MainWindow.MainSupplierGUID = supplieid;
            // Insert requests are handled at once, while extension requests are queued and run
            // later from application_idling on the main thread.
            wrapper_mainWindow.OnInsertRequested += new EventHandler<InsertRequestEventArgs>(window_OnInsertRequested);
            wrapper_mainWindow.OnCADEXtensionRequested += new EventHandler<CADRequestEventArgs>(queue_window_OnCADEXtensionRequested);

            wrapper_mainWindow.UserEditedPropertyValues = gotoeditproperties;

            var ss = "";
            wrapper_mainWindow.PreviousHtmlFile = ss;
            wrapper_mainWindow.Show();
        }

        /// <summary>
        /// Session command that opens the web library window when the feature is enabled for ZWCAD
        /// and does nothing otherwise.
        /// </summary>
        [CommandMethod("SOLRITIA_MAIN", "SOLRITIA_WEB_LIB", CommandFlags.Session)]
        public void SOLRITIA_WEB_LIB()
        {
            SolriTiaAppSettings.Features.WebLibInCad_ weblib_cadfeature = SolriTiaAppSettings.Get().features.WebLibInCad;
            if (weblib_cadfeature.IsEnabled(ConstsAndEnums.CADSoftware.ZWCAD))
            {
                IPCProcessTools.SetClientWindowHwnd(Application.MainWindow.Handle);

                IPCWrapper_WebLib wrapper_WebLib = new IPCWrapper_WebLib();
                wrapper_WebLib.CadSoftware = ConstsAndEnums.CADSoftware.ZWCAD;
                wrapper_WebLib.OnInsertRequested += new EventHandler<InsertRequestEventArgs>(window_OnInsertRequested);
                wrapper_WebLib.OnCADEXtensionRequested += new EventHandler<CADRequestEventArgs>(queue_window_OnCADEXtensionRequested);
                wrapper_WebLib.Show();
            }
        }

        [CommandMethod("SOLRITIA_MAIN", "SOLRITIA_LIBRARY_MANAGER", CommandFlags.Session)]
        public void SOLRITIA_LIBRARY_MANAGER()
        {
            OpenLibraryManager();
        }

        /// <summary>
        /// If any process with the manager's process name is running, its main window is brought
        /// forward and nothing is started. Otherwise the manager executable is started from a
        /// subfolder of the assembly directory, or an error box names the path that was not found.
        /// </summary>
        private void OpenLibraryManager()
        {
            Process[] manager_in_proclist = Process.GetProcessesByName("SolriTia");
            if (manager_in_proclist.Length > 0)
            {
                SetForegroundWindow(manager_in_proclist[0].MainWindowHandle);
                return;
            }


            string managerFilePath = VeldeVo.FileHelpers.PathCombine(Helpers.AssemblyDirectory, "\\SolriTia.Application\\SolriTia Manager.exe");
            if (File.Exists(managerFilePath))
            {
                Process proc = new Process();
                proc.StartInfo.FileName = managerFilePath;
                proc.StartInfo.WorkingDirectory = VeldeVo.FileHelpers.PathCombine(AssemblyDirectory, "\\SolriTia.Application");
                proc.Start();
            }
            else
            {
                MessageBox.Show("Could not find " + managerFilePath,
                     "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Turns the assembly CodeBase URI into a Windows path by unescaping sequences such as %20
        /// and turning forward slashes into backslashes; with onlyfolder it returns the containing
        /// directory instead of the file path.
        /// </summary>
        private static string GetExecutingAssemblyFilepath(bool onlyfolder)
        {
            UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            string path = Uri.UnescapeDataString(uri.Path);
            path = path.Replace('/', '\\');

            if (onlyfolder)
            {
                return Path.GetDirectoryName(path);
            }

            return path;
        }

        /// <summary>
        /// Runs on the host's main thread whenever it goes idle and handles at most one queued
        /// action per call, in arrival order, so a burst of actions is spread over several idle
        /// events.
        /// </summary>
        private void application_idling(object sender, EventArgs e)
        {
            if (ProcessActions.Count > 0)
            {
                var action_ = ProcessActions.Dequeue();
                switch (action_.Action)
                {
                    case ActionInformation.Actions.Restart_ButtonsAndMenu:
                        // The Changed handlers that OnDatasetChanged removed are hooked again
                        // before the rebuild, so a file change after this point queues another
                        // restart.
                        fileWatcherSettings.Changed += OnDatasetChanged;
                        fileWatcherSuppliers.Changed += OnDatasetChanged;
                        CreateOrUpdateMenu();
                        createOrUpdateRibbonButtons();
                        break;
                    case ActionInformation.Actions.Callback:
                        // Queued extension calls run here, on the main thread.
                        this.window_OnCADEXtensionRequested(null, action_.CADRequestEventArgs);
                        break;
                    case ActionInformation.Actions.Insert:
                        window_OnInsertRequested(null, action_.InsertRequestEventArgs);
                        break;
                }
            }
        }

        /// <summary>
        /// Changed is unhooked from both watchers at the first event, so a burst of writes queues
        /// one Restart action instead of one per write; Created and Deleted events can still add
        /// more.
        /// </summary>
        private void OnDatasetChanged(object source, FileSystemEventArgs e)
        {
            // Specify what is done when a file is changed, created, or deleted, by sending an action to the main thread
            fileWatcherSettings.Changed -= OnDatasetChanged;
            fileWatcherSuppliers.Changed -= OnDatasetChanged;
            // The other fields are empty strings, since application_idling reads only the Action
            // kind for a restart.
            ProcessActions.Enqueue(new ActionInformation("", ActionInformation.Actions.Restart_ButtonsAndMenu, "", "", ""));
        }

        /// <summary>
        /// Handles insert requests from library windows, either directly from the window event or
        /// from the queue; a request without a supplier GUID is ignored.
        /// </summary>
        private void window_OnInsertRequested(object sender, InsertRequestEventArgs e)
        {
            if (e == null || string.IsNullOrEmpty(e.SupplierGUID))
            {
                return;
            }

            // CMDNAMES lists the commands currently running, so any non-empty value means another
            // command is active and the request is refused.
            var result = Application.GetSystemVariable("CMDNAMES");
            if (result != null && result.ToString() != "")
            {
                MessageBox.Show("Please cancel any ongoing AutoCAD commands before inserting an item.");
                return;
            }
            
            InsertDwgAsBlock(e.FullFilename, e.SupplierGUID, e.ItemGUID, e.PropertyValueInfos, e.EnableDoNotSetCADParametersForAttachment);
            // The windows close unless the request asks to reopen the UI, even when the user
            // cancelled a jig, because InsertDwgAsBlock returns no result.
            if (!e.ReOpenUIAfterInsert)
            {
                SolriTia.IPCCommon.IPCWrapper_MainWindow.CloseLastInstance();
                SolriTia.IPCCommon.IPCWrapper_WebLib.CloseLastInstance();
            }
        }

        /// <summary>
        /// Loads the DXF into a side database and inserts it as a block into the active drawing
        /// inside a transaction that is then aborted. It returns true when both steps succeed and
        /// false on a ZwCAD runtime exception; other exception types reach the caller.
        /// </summary>
        public bool TestDxf(string path) {
            try
            {
                Document doc = Application.DocumentManager.MdiActiveDocument;
                using (DocumentLock loc = doc.LockDocument())
                {
                    //Get the current document and database, and start a transaction
                    Database acCurDb = doc.Database;
                    Editor acDocEd = doc.Editor;

                    using (Transaction tmp2 = acCurDb.TransactionManager.StartTransaction())
                    {
                        // Open the Block table record for read
                        BlockTable acBlkTbl;
                        acBlkTbl = acCurDb.BlockTableId.GetObject(OpenMode.ForRead) as BlockTable;

                        // Open the Block table record Model space for write
                        BlockTableRecord acBlkTblRec;
                        acBlkTblRec = tmp2.GetObject(
                                                acCurDb.CurrentSpaceId,
                                                OpenMode.ForWrite
                                            ) as BlockTableRecord;

                        // The block name is the file name without extension and is not trimmed,
                        // unlike in InsertDwgAsBlock.
                        string blockName = Path.GetFileNameWithoutExtension(path);

                        // Problem with settings.
                        // Start by disabling acutDelDoc() calls, and disables acutUpd calls.
                        // Then enable dwg read (in .net database is named parameter, and read is fist one deafult true).
                        // Then enable reqturn zombie document (in .net database is named parameter, and cretaeViewport is second one deafult true)


                        using (Database acDb4 = new Database(false, true))
                        {
                            string errorlogfile = FileHelpers.PathCombine(Helpers.GetApplicationDataFolderPath("SolriTia", "SolriTia"), "TestDxfInLog.txt");
                            try
                            {
                                acDb4.DxfIn(path, errorlogfile);
                            }
                            catch (ZwSoft.ZwCAD.Runtime.Exception e)
                            {
                                // A failed DxfIn is retried once with the same file and log, and a
                                // second failure goes to the outer catch, which returns false.
                                acDb4.DxfIn(path, errorlogfile);
                            }

                            // The insert into the current drawing is the actual test of whether
                            // the content is usable as a block; true leaves the side database
                            // intact.
                            acCurDb.Insert(blockName, acDb4, true);
                        }



                        // Abort the transaction, and therby undo insert block in currentspace                        
                        tmp2.Abort();

                        return true;
                    }
                }
            }
            catch (ZwSoft.ZwCAD.Runtime.Exception e) {
                return false;
            }
        }

        /// <summary>
        /// Inserts a DWG or DXF as a block reference at a jigged point and rotation, then sets
        /// dynamic block parameters and XData. The first transaction holds the reference and its
        /// attributes; cancelling either jig returns before Commit, so they are discarded and the
        /// later steps are skipped. The second transaction reopens the committed reference by id to
        /// set dynamic parameters.
        /// </summary>
        public void InsertDwgAsBlock(string dwgpath, 
            string supplierguid, 
            string itemguid,
            Dictionary<string, PropertyValueInfo> propertyvalues,
            bool enableDoNotSetCADParametersForAttachment)
        {
            //get document, database, editor
            Document doc = Application.DocumentManager.MdiActiveDocument;
            using (DocumentLock loc = doc.LockDocument())
            {
                Database acCurDb = doc.Database;
                Editor acDocEd = doc.Editor;

                var selectedDwgPath = dwgpath;

                ObjectId idOfDestObj;
                ObjectId btrObjId;
                using (Transaction tmp = acCurDb.TransactionManager.StartTransaction())
                {
                    // Open the Block table record for read
                    BlockTable acBlkTbl;
                    acBlkTbl = acCurDb.BlockTableId.GetObject(OpenMode.ForRead) as BlockTable;

                    // Open the Block table record Model space for write
                    BlockTableRecord acBlkTblRec;
                    acBlkTblRec = tmp.GetObject(
                                            acCurDb.CurrentSpaceId,
                                            OpenMode.ForWrite
                                        ) as BlockTableRecord;

                    // The trimmed file name becomes the block name, so " Pipe " and "Pipe" both
                    // map to "Pipe".
                    string blockName = Path.GetFileNameWithoutExtension(selectedDwgPath).Trim(new char[] { ' ' });

                    // Problem with settings.
                    // Start by disabling acutDelDoc() calls, and disables acutUpd calls.
                    // Then enable dwg read (in .net database is named parameter, and read is fist one deafult true).
                    // Then enable reqturn zombie document (in .net database is named parameter, and cretaeViewport is second one deafult true)
                    using (Database acDb4 = new Database(false, true))
                    {

                        var path_extension = Path.GetExtension(selectedDwgPath);
                        // Any path containing ".dxf" in any letter case is read as DXF, even when
                        // that text is not the extension; every other path is read as DWG.
                        if (selectedDwgPath.ToLower().Contains(".dxf"))
                        {

                            string errorlogfile = FileHelpers.PathCombine(Helpers.GetApplicationDataFolderPath("SolriTia", "SolriTia"), "DxfInLog.txt");
                            try
                            {
                                acDb4.DxfIn(selectedDwgPath, errorlogfile);
                            }
                            catch (ZwSoft.ZwCAD.Runtime.Exception e)
                            {
                                // Retried once; a second failure leaves InsertDwgAsBlock through
                                // the exception.
                                acDb4.DxfIn(selectedDwgPath, errorlogfile);
                            }

                        }
                        else
                        {
                            // FileShare.Read lets others read the file while it is open, false
                            // turns off code page conversion, and the empty string is the password
                            // argument.
                            acDb4.ReadDwgFile(selectedDwgPath, FileShare.Read, false, "");
                        }

                        // idOfDestObj is the id of the block definition, and the new reference is
                        // built on it.
                        idOfDestObj = acCurDb.Insert(blockName, acDb4, true);
                    }

                    // Create a block reference
                    var blkRef = new BlockReference(new Point3d(0, 0, 0),
                                                   idOfDestObj);

                    // Transforming by the current UCS places the reference in user coordinates,
                    // and the rotation it gets here is the base angle that RotateBlockJig stores.
                    blkRef.TransformBy(doc.Editor.CurrentUserCoordinateSystem);


                    // Add the block reference to the drawingStore
                    acBlkTblRec.AppendEntity(blkRef);
                    // The reference is in the database before the jigs run, so attribute
                    // references can be appended to it and the jigs drag an entity the database
                    // holds.
                    tmp.AddNewlyCreatedDBObject(blkRef, true);

                    // Now try to insert attributes for all "parameters" in the DMD

                    var dmdRec = (BlockTableRecord)tmp.GetObject(acBlkTbl[blockName], OpenMode.ForRead);
                    // Maps each new attribute reference id to its definition id; RotateBlockJig
                    // finds the definitions through this map.
                    Dictionary<ObjectId, ObjectId> idmapping = new Dictionary<ObjectId, ObjectId>();

                    if (dmdRec.HasAttributeDefinitions)
                    {
                        foreach (ObjectId id in dmdRec)
                        {
                            var ad = tmp.GetObject(id, OpenMode.ForRead) as AttributeDefinition;

                            // Constant attributes get no reference here; their value stays in the
                            // definition.
                            if (ad != null && !ad.Constant)
                            {
                                //add a new attribute reference based on the definition
                                AttributeReference ar = new AttributeReference();
                                ar.SetAttributeFromBlock(ad, blkRef.BlockTransform);
                                ar.Position = ad.Position.TransformBy(blkRef.BlockTransform);
                                // AlignmentPoint is set only for justifications other than
                                // BaseLeft, where Position alone places the text.
                                if (ad.Justify != AttachmentPoint.BaseLeft)
                                {
                                    ar.AlignmentPoint = ad.AlignmentPoint.TransformBy(blkRef.BlockTransform);
                                }

                                if (ar.IsMTextAttribute)
                                {
                                    ar.UpdateMTextAttribute();
                                }

                                // Append a field. Y
                                ar.TextString = ("%<\\AcObjProp Object(%<\\_ObjId " + blkRef.ObjectId.ToString().Replace("(", "").Replace(")", "") + ">%).Parameter(1).UpdatedDistance \\f \"%lu2%pr0\">%");

                                // TextString was set to a field that reads a property of this
                                // block reference through its object id; the parentheses are
                                // stripped from ObjectId.ToString so only the number goes inside
                                // the _ObjId clause.
                                ObjectId arObjId = blkRef.AttributeCollection.AppendAttribute(ar);
                                tmp.AddNewlyCreatedDBObject(ar, true);

                                idmapping.Add(arObjId, ad.ObjectId);
                            }
                        }
                    }

                    // Prompt for insertion point
                    InsertBlockJig insertJig = new InsertBlockJig(blkRef);
                    // Cancelling the point jig returns inside the using block, so the transaction
                    // is disposed without a commit and the reference and its attributes are
                    // dropped.
                    if (doc.Editor.Drag(insertJig).Status != PromptStatus.OK)
                    {
                        return;
                    }

                    // Prompt for rotation
                    RotateBlockJig jig = new RotateBlockJig(blkRef, tmp, idmapping);
                    PromptResult pr = doc.Editor.Drag(jig);

                    // The rotation jig is cancelled the same way, with the same effect.
                    if (pr.Status != PromptStatus.OK)
                    {
                        return;
                    }

                    // Update rotation of block and attributes
                    jig.UpdateRotation();

                    // After Commit the reference stays; its id is kept for the second transaction
                    // and for the XData.
                    tmp.Commit();
                    btrObjId = blkRef.ObjectId;
                }

                using (Transaction tmp3 = acCurDb.TransactionManager.StartTransaction())
                {
                    // Reopened for write by the id saved from the committed transaction.
                    var foolol2 = (BlockReference)tmp3.GetObject(btrObjId, OpenMode.ForWrite);
                    if (foolol2 != null && foolol2.IsDynamicBlock)
                    {
                        foreach (DynamicBlockReferenceProperty myinfo_pparam in foolol2.DynamicBlockReferencePropertyCollection)
                        {
                            // Inject attributes if they should be, not setting cad parameters That should be Excluded
                            foreach (PropertyValueInfo currentValueInfo in propertyvalues.Values)
                            {
                                bool setCadParamter = true;
                                // A value is skipped when exclusion is enabled for this request
                                // and its row is flagged DoNotSetCADParameter; a null row never
                                // excludes a value.
                                if (enableDoNotSetCADParametersForAttachment && currentValueInfo.PropertyValueRow != null && currentValueInfo.PropertyValueRow.DoNotSetCADParameter)
                                {
                                    setCadParamter = false;
                                }

                                // Only double-typed values whose AutoCADPropertyName equals the
                                // dynamic property's name are applied; when several match, the
                                // last one in the dictionary's order wins.
                                if (setCadParamter && currentValueInfo.AutoCADPropertyName == myinfo_pparam.PropertyName && currentValueInfo.ValueTypeGUID == "valuetype_double")
                                {
                                    // Commas become dots and the text is parsed with the invariant
                                    // culture, so "12,5" and "12.5" both give 12.5.
                                    myinfo_pparam.Value = double.Parse(currentValueInfo.FinalValue.Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
                                }
                            }
                        }
                    }
                    tmp3.Commit();
                }

                // Runs after both transactions have ended, with the reference id and the request's
                // GUIDs and source path.
                XDataHelper.SetXData(btrObjId, supplierguid, itemguid, dwgpath);
            }
        }

        /// <summary>
        /// Queues the request so that the extension runs on the main thread from
        /// application_idling, not on the thread that raised the event.
        /// </summary>
        private void queue_window_OnCADEXtensionRequested(object sender, CADRequestEventArgs e)
        {
            ProcessActions.Enqueue(new ActionInformation(null, ActionInformation.Actions.Callback, e));
        }

        /// <summary>
        /// Runs the extension named in the request and reports its string result back under the
        /// request GUID; failures inside Execute come back as result text rather than as
        /// exceptions.
        /// </summary>
        public void window_OnCADEXtensionRequested(object sender, CADRequestEventArgs e)
        {
            ExtensionCallData calldata = e.Data;
            String result = launchCADExtension(calldata);
            IPCWrapper_MainWindow.UpdateExtensionCallData(e.RequestGUID, true, result);
        }

        /// <summary>
        /// Loads the DLL at calldata.DllFilePath and picks the first exported type, in
        /// GetExportedTypes order, that implements ICADExtension. Its public Execute method is
        /// called on a new instance made with the parameterless constructor, with null and
        /// calldata.Parameters as arguments, and the return value is cast to string. Returns an
        /// empty string when no such type or method exists.
        /// </summary>
        private String launchCADExtension(ExtensionCallData calldata)
        {
            String result = "";
            Type[] types = Assembly.UnsafeLoadFrom(calldata.DllFilePath).GetExportedTypes();
            Type executeType = null;
            foreach (Type type in types)
            {
                foreach (Type i in type.GetInterfaces())
                {
                    if (i == typeof(VeldeVo.ICADExtension))
                    {
                        executeType = type;
                        break;
                    }
                }
                if (executeType != null) {
                    break;
                }
            }

            MethodInfo sampleMethod = null;
            if (executeType != null)
            {
                sampleMethod = executeType.GetMethod("Execute");
            }

            if (sampleMethod != null)
            {
                Object[] paramList = new Object[2];
                paramList.SetValue(null, 0);
                paramList.SetValue(calldata.Parameters, 1);
                try
                {
                    Object obj = Activator.CreateInstance(executeType);
                    result = (String)sampleMethod.Invoke(obj, paramList);
                }
                catch (Exception inner_e)
                {
                    string message = "";

                    Exception curr_e = inner_e;
                    do
                    {
                        // Messages are collected along the InnerException chain, outermost first
                        // and one per line, so the wrapper message from Invoke is followed by the
                        // extension's own message.
                        message += curr_e.Message + "\n";
                    } while ((curr_e = curr_e.InnerException) != null);

                    return "Error in Execute()-method. File: " + calldata.DllFilePath + ", Message: \n" + message;
                }
            }
            return result;
        }

        private static decimal _cadSoftwareVersion;
        public static decimal GetCadSoftwareVersion()
        {
            // Zero means the cache is unset, so the version is built once and then reused; Major
            // 24 and Minor 1 give 24.1.
            if (_cadSoftwareVersion == 0)
            {
                _cadSoftwareVersion = Convert.ToDecimal(Application.Version.Major.ToString() + "." + Application.Version.Minor.ToString(), System.Globalization.CultureInfo.InvariantCulture); // Viktig med invariantculture, annars skiller man mellan 9,9 og 9.9 i forhold til om klien er norsk eller engelsk f.eks.
            }

            return _cadSoftwareVersion;
        }

        /// <summary>
        /// Names shared by CreateOrUpdateMenu: the CUIX file in the public DMD folder, the menu
        /// group it loads, and the labels it looks for when deciding whether to rebuild.
        /// </summary>
        private static string _cuixFile = "solritia4zwcad.cuix";
        private static string _menuName = "SolriTia";
        private static string _libraryManagerLabel = "Manager";
        private static string _libraryManagerDescription = "Install, update and remove libraries";
        private static string _webLibLabel = "WebLib";

        /// <summary>
        /// Builds or refreshes the classic menu group from a partial CUIX file, or only unloads it
        /// when uninstall is set. A loaded group is kept only if its items exactly cover the
        /// manager item and every supplier in the three lists; otherwise it is unloaded, and the
        /// file is regenerated and loaded. All exceptions are swallowed, so a failure leaves the
        /// menu in whatever state it had reached.
        /// </summary>
        public void CreateOrUpdateMenu(bool uninstall = false)
        {
            try
            {
                // Late-bound access to the host's application object, so MenuGroups and its items
                // are used through dynamic calls.
                dynamic acadApp = Application.ZcadApplication;

                List<SolriTiaDataset.SuppliersRow> preinstalled;
                List<SolriTiaDataset.SuppliersRow> suppliers;
                List<SolriTiaDataset.SuppliersRow> customSuppliers;

                // Preinstalled, installed and custom suppliers (see GetSuppliers); these lists
                // drive both the staleness check and the rebuilt menu.
                GetSuppliers(out preinstalled, out suppliers, out customSuppliers);

                var cuixPath = System.IO.Path.Combine(Helpers.GetPublicDMDFolderPath(), _cuixFile);
                

                var createMenu = true;
                // Without the CUIX file there is nothing to compare, so createMenu stays true.
                if (File.Exists(cuixPath))
                {
                    foreach (var menuGroup in acadApp.MenuGroups)
                    {
                        if (menuGroup.Name == _menuName)
                        {
                            if (!uninstall)
                            {
                                HashSet<string> menuitems = new HashSet<string>();
                                

                                // Labels are gathered only when the group has exactly one menu,
                                // and only from items whose Type is 0; otherwise the set stays
                                // empty, the manager label is missing, and a rebuild follows.
                                if (menuGroup.Menus.Count == 1)
                                {
                                    var popupMenu = menuGroup.Menus.Item(0);
                                    for (int i = 0; i < popupMenu.Count; i++)
                                    {
                                        var item = popupMenu.Item(i);
                                        if (item.Type == 0)
                                        {
                                            menuitems.Add(item.Label);
                                        }
                                    }
                                }

                                bool updateMenu = false;
                                // The web library label is dropped first, so switching that
                                // feature on or off does not on its own cause a rebuild.
                                menuitems.Remove(_webLibLabel);
                                if (menuitems.Contains(_libraryManagerLabel))
                                {
                                    menuitems.Remove(_libraryManagerLabel);
                                    // Walks the preinstalled, then the installed, then the custom
                                    // suppliers and stops at the first one whose name from
                                    // PartialCUICreator.FixName is missing. Each name found is
                                    // removed, so two suppliers with the same name force a
                                    // rebuild, because the second finds nothing.
                                    for (int i = 0; i < 3 && !updateMenu; i++)
                                    {
                                        List<SolriTiaDataset.SuppliersRow> currlist;
                                        switch (i)
                                        {
                                            case 0:
                                                currlist = preinstalled;
                                                break;
                                            case 1:
                                                currlist = suppliers;
                                                break;
                                            default:
                                                currlist = customSuppliers;
                                                break;
                                        }
                                        foreach (SolriTiaDataset.SuppliersRow supplier in currlist)
                                        {
                                            var name = PartialCUICreator.FixName(supplier.Name);
                                            if (menuitems.Contains(name))
                                            {
                                                menuitems.Remove(name);
                                            }
                                            else
                                            {
                                                updateMenu = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    updateMenu = true;
                                }

                                // Worked case: a menu with Manager, Alpha and Beta against lists
                                // holding Alpha and Beta leaves an empty set and no update, so the
                                // group is kept; an extra Gamma in the menu or a missing one
                                // unloads it.
                                if (!updateMenu && menuitems.Count == 0)
                                {
                                    createMenu = false;
                                }
                                else
                                {
                                    menuGroup.Unload();
                                }

                            }
                            else
                            {
                                // With uninstall the group is unloaded, and since the build below
                                // is skipped, it is not loaded again.
                                menuGroup.Unload();
                            }
                        }
                    }
                }

                if (createMenu && !uninstall)
                {
                    // Menu order: manager, web library if enabled, preinstalled suppliers and a
                    // separator, each user group's suppliers with a separator after each non-empty
                    // group, the remaining installed suppliers, then the custom suppliers.
                    PartialCUICreator creator = new PartialCUICreator(cuixPath);
                    creator.CreateMenuGroup(_menuName);

                    string overviewImagePath = GetLogoImagePath("LibraryManager", Properties.Resources.solritia_icon_gears_32);
                    // GetLogoImagePath writes the icon to disk when needed, since the menu item is
                    // given an image file path.
                    creator.AddMenuItem(_libraryManagerLabel, COMMAND_SOLRITIA_LIBRARY_MANAGER, _libraryManagerDescription, overviewImagePath);

                    SolriTiaAppSettings.Features.WebLibInCad_ weblib_cadfeature = SolriTiaAppSettings.Get().features.WebLibInCad;
                    if (weblib_cadfeature.IsEnabled(ConstsAndEnums.CADSoftware.ZWCAD))
                    {
                        overviewImagePath = GetLogoImagePath("WebLib", Properties.Resources.solritia_weblib_32);
                        creator.AddMenuItem(_webLibLabel, COMMAND_SOLRITIA_WEB_LIB, weblib_cadfeature.name, overviewImagePath);
                    }

                    foreach (SolriTiaDataset.SuppliersRow supplier in preinstalled)
                    {
                        creator.AddMenuItem(supplier);
                    }
                    creator.AddSeparator();

                    //
                    // 1. Add menu items to "My libraries" column
                    //

                    var UserSettingsFilePath = ElreRia.Helpers.GetUserSettingsDatasetPath();
                    // This is the same list object as suppliers, not a copy, so each supplier
                    // removed here also disappears from later groups' lookups. A supplier in two
                    // groups therefore appears only under the first, and whatever is left is
                    // listed after the groups.
                    var tempretrievedSuppliers = suppliers;
                    UserSettings userSettingDataSet = new UserSettings();
                    if (File.Exists(UserSettingsFilePath))
                    {
                        try
                        {
                            userSettingDataSet.SafeReadXml(UserSettingsFilePath);

                            for (int iGroup = 0; iGroup < userSettingDataSet.Groups.Count; iGroup++)
                            {
                                var retrievedSuppliers = new List<SolriTiaDataset.SuppliersRow>();
                                foreach (UserSettings.SupplierGUIDRow supplierRow in userSettingDataSet.Groups[iGroup].GetSupplierGUIDRows())
                                {
                                    // Only installed, non-preinstalled suppliers can be found;
                                    // group GUIDs outside that list are skipped.
                                    var supplier = suppliers.FirstOrDefault(x => x.GUID == supplierRow.SupplierGUID_Column);
                                    if (supplier != null)
                                    {
                                        retrievedSuppliers.Add(supplier);
                                        tempretrievedSuppliers.Remove(supplier);
                                    }
                                }

                                if (retrievedSuppliers.Count > 0)
                                {
                                    // Sorted by name within the group, whatever order the user
                                    // settings store.
                                    retrievedSuppliers.Sort(delegate (SolriTiaDataset.SuppliersRow emp1, SolriTiaDataset.SuppliersRow emp2)
                                    {
                                        return emp1.Name.CompareTo(emp2.Name);
                                    });

                                    retrievedSuppliers.ForEach(x => 
                                    { 
                                        creator.AddMenuItem(x);
                                    });
                                    creator.AddSeparator();
                                }
                            }
                        }
                        catch (Exception xe)
                        {

                        }

                    }

                    //
                    // 2. Finally add menu items to "Libraries" column
                    //
                    for (int i = 0; i < tempretrievedSuppliers.Count; i++)
                    {
                        creator.AddMenuItem(tempretrievedSuppliers[i]);
                    }

                    if (customSuppliers.Count > 0)
                    {
                        // The separator before the custom suppliers is added only when ungrouped
                        // suppliers come before them; otherwise they follow the separator already
                        // placed after the last group or the preinstalled items.
                        if (tempretrievedSuppliers.Count > 0)
                        {
                            creator.AddSeparator();
                        }
                        foreach (SolriTiaDataset.SuppliersRow supplier in customSuppliers)
                        {
                            creator.AddMenuItem(supplier);
                        }
                    }

                    creator.Save();
                    // The file is saved first and then loaded from the creator's path, so the host
                    // reads the freshly written file.
                    acadApp.MenuGroups.Load(creator._path);
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Fills three lists, all limited to suppliers with the ZWCAD bit set. preinstalled_ holds
        /// every preinstalled product row, installed or not, and suppliers_ holds installed,
        /// non-preinstalled product rows; both are sorted by name. customSuppliers_ follows the
        /// custom installed list's index order. The two try blocks report errors through
        /// ShowMessage independently, except that an unreadable product dataset returns from the
        /// whole method and leaves the custom list empty.
        /// </summary>
        private void GetSuppliers(out List<SolriTiaDataset.SuppliersRow> preinstalled_, out List<SolriTiaDataset.SuppliersRow> suppliers_, out List<SolriTiaDataset.SuppliersRow> customSuppliers_)
        {
            preinstalled_ = new List<SolriTiaDataset.SuppliersRow>();
            suppliers_ = new List<SolriTiaDataset.SuppliersRow>();
            customSuppliers_ = new List<SolriTiaDataset.SuppliersRow>();

            try
            {

                var installedSuppliersDatasetPath = Helpers.GetInstalledSuppliersDatasetPath();
                var dsInstalledSuppliers = new InstalledSuppliersDataset();
                dsInstalledSuppliers.SafeReadXml(installedSuppliersDatasetPath, ReadXmlExtension.Mode.AllRows);

                // Read product database
                var dataFile = Helpers.GetSolriTiaDatasetPath();
                SolriTiaDataset dsPublicData = new SolriTiaDataset();
                if (File.Exists(dataFile))
                {
                    if (!dsPublicData.SafeReadXml(dataFile, ReadXmlExtension.Mode.AllRows))
                    {
                        return;
                    }

                    // An installed GUID listed twice adds its supplier twice.
                    foreach (InstalledSuppliersDataset.InstalledSuppliersRow row in dsInstalledSuppliers.InstalledSuppliers)
                    {
                        foreach (SolriTiaDataset.SuppliersRow supplier in dsPublicData.Suppliers)
                        {
                            if (supplier.GUID == row.SupplierGUID)
                            {
                                if (supplier.IsPreInstalledNull() || !supplier.PreInstalled)
                                {
                                    if (!supplier.IsCADPlatformsNull() && (supplier.CADPlatforms & (int)(ConstsAndEnums.CADSoftware.ZWCAD)) > 0)
                                    {
                                        suppliers_.Add(supplier);
                                    }
                                }
                            }
                        }
                    }

                    foreach (SolriTiaDataset.SuppliersRow supplier in dsPublicData.Suppliers)
                    {
                        // Preinstalled suppliers are taken from the product dataset alone, without
                        // checking the installed list.
                        if (!supplier.IsPreInstalledNull() && supplier.PreInstalled)
                        {
                            if (!supplier.IsCADPlatformsNull() && (supplier.CADPlatforms & (int)(ConstsAndEnums.CADSoftware.ZWCAD)) > 0)
                            {
                                preinstalled_.Add(supplier);
                            }
                        }
                    }

                    preinstalled_.Sort(delegate (SolriTiaDataset.SuppliersRow emp1, SolriTiaDataset.SuppliersRow emp2)
                    {
                        return emp1.Name.CompareTo(emp2.Name);
                    });
                    suppliers_.Sort(delegate (SolriTiaDataset.SuppliersRow emp1, SolriTiaDataset.SuppliersRow emp2)
                    {
                        return emp1.Name.CompareTo(emp2.Name);
                    });
                }

            }
            catch (Exception e)
            {
                ShowMessage(e.Message);
            }

            try
            {

                var useCentralizedDataPath = false;
                ClientSettings clientSettingDataSet = new ClientSettings();
                if (File.Exists(ElreRia.Helpers.GetClientSettingsDatasetPath()))
                {
                    clientSettingDataSet.SafeReadXml(ElreRia.Helpers.GetClientSettingsDatasetPath());
                    if (!clientSettingDataSet.Singles[0].IsUseCentralizedDataPathNull() && clientSettingDataSet.Singles[0].UseCentralizedDataPath)
                    {
                        useCentralizedDataPath = true;
                    }
                }

                // The centralized flag picks which custom dataset paths are read, the same choice
                // createOrUpdateCustomRibbonButtons makes when it passes true.
                var customInstalledSuppliersDatasetPath = Helpers.GetCustomInstalledSuppliersDatasetPath(useCentralizedDataPath);
                var customSolriTiaDatasetPath = Helpers.GetCustomSolriTiaDatasetPath(useCentralizedDataPath);

                var customInstalledSuppliers = new InstalledSuppliersDataset();

                if (File.Exists(customInstalledSuppliersDatasetPath))
                {
                    customInstalledSuppliers.SafeReadXml(customInstalledSuppliersDatasetPath, ReadXmlExtension.Mode.ComplyingRows);

                    // Read product database
                    if (customInstalledSuppliers.InstalledSuppliers.Count > 0)
                    {
                        int indexCount = 0;
                        // Same index backfill and sort as in createOrUpdateCustomRibbonButtons, so
                        // the menu and the ribbon list custom suppliers in the same order.
                        foreach (InstalledSuppliersDataset.InstalledSuppliersRow row in customInstalledSuppliers.InstalledSuppliers)
                        {
                            if (row.IsIndexNull())
                            {
                                // To support old installed suppliers lists, we need to make indexes here
                                row.Index = indexCount++;
                            }
                        }
                        List<InstalledSuppliersDataset.InstalledSuppliersRow> sortedlist = customInstalledSuppliers.InstalledSuppliers.ToList();
                        sortedlist.Sort(new InstalledSuppliersRowIndexComparer());

                        var count = sortedlist.Count;


                        SolriTiaDataset dsCustomSolriTiaPublicData = new SolriTiaDataset();
                        if (File.Exists(customSolriTiaDatasetPath))
                        {
                            dsCustomSolriTiaPublicData.SafeReadXml(customSolriTiaDatasetPath, ReadXmlExtension.Mode.ComplyingRows);

                            foreach (InstalledSuppliersDataset.InstalledSuppliersRow row in sortedlist)
                            {
                                var suppliers = from suppliersrow in dsCustomSolriTiaPublicData.Suppliers.Cast<SolriTiaDataset.SuppliersRow>() where suppliersrow.GUID == row.SupplierGUID select suppliersrow;
                                if (suppliers.Count() > 0)
                                {
                                    // First product row per installed GUID; installed rows without
                                    // a product row are skipped.
                                    var product = suppliers.First();
                                    if (!product.IsCADPlatformsNull() && (product.CADPlatforms & (int)(ConstsAndEnums.CADSoftware.ZWCAD)) > 0)
                                    {
                                        customSuppliers_.Add(product);
                                    }
                                }
                            }
                        }
                        else
                        {
                            dsCustomSolriTiaPublicData.SafeReadXml(customSolriTiaDatasetPath, ReadXmlExtension.Mode.ComplyingRows);

                        }
                    }

                }
                else
                {
                    customInstalledSuppliers.SafeReadXml(customInstalledSuppliersDatasetPath, ReadXmlExtension.Mode.ComplyingRows);
                }

            }
            catch (Exception e)
            {
                ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// With error set, shows the message titled Error with the stop icon; otherwise a plain box
        /// with no caption.
        /// </summary>
        public static void ShowMessage(string message, bool error = true)
        {
            if (error)
            {
                MessageBox.Show(message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            else
            {
                MessageBox.Show(message);
            }
        }

        /// <summary>
        /// Returns the path of a PNG in the DMD folder beside the public data folder, named from
        /// the lowercased name with spaces turned into underscores, so "Library Manager" gives
        /// logo_library_manager.png. The image is written only when the file does not exist yet, so
        /// an existing file is never replaced; a failed save is ignored and the path is still
        /// returned.
        /// </summary>
        public static string GetLogoImagePath(string name, System.Drawing.Image img)
        {
            // GetFullPath collapses the "/../DMD" step, giving the sibling folder of the public
            // data folder.
            var logopath = System.IO.Path.Combine(FreeCADHelper.fixPath(System.IO.Path.GetFullPath(FreeCADHelper.fixPath(Helpers.GetPublicDataFolderPath("SolriTia", "SolriTia")) + "/../DMD")), "logo_" + name.ToLower().Replace(" ", "_") + ".png");
            if (!File.Exists(logopath))
            {
                try
                {
                    img.Save(logopath, System.Drawing.Imaging.ImageFormat.Png);
                }
                catch (Exception ge)
                {

                }
            }
            return logopath;
        }


        /// <summary>
        /// Point jig that moves the block reference with the cursor; Sampler records the point and
        /// Update writes it into Position.
        /// </summary>
        public class InsertBlockJig : EntityJig
        {
            protected Point3d position;
            protected BlockReference br;

            public InsertBlockJig(BlockReference br) : base(br)
            {
                this.br = br;
                position = br.Position;
            }

            protected override SamplerStatus Sampler(JigPrompts prompts)
            {
                try
                {
                    JigPromptPointOptions options = new JigPromptPointOptions("\nSpecify the insertion point: ");
                    options.UserInputControls = (UserInputControls.Accept3dCoordinates |
                                              UserInputControls.NullResponseAccepted);
                    PromptPointResult result = prompts.AcquirePoint(options);
                    // Moves smaller than the global point tolerance report NoChange, so identical
                    // samples do not redraw the reference.
                    if (position.DistanceTo(result.Value) < Tolerance.Global.EqualPoint)
                        return SamplerStatus.NoChange;

                    position = result.Value;
                    return SamplerStatus.OK;
                }
                catch (System.Exception)
                {
                    // Any exception while sampling counts as no change rather than ending the jig.
                    return SamplerStatus.NoChange;
                }

            }

            protected override bool Update()
            {
                br.Position = position;
                return true;
            }
        }

        /// <summary>
        /// Angle jig around the insertion point. The reference's rotation at construction, which
        /// includes the UCS rotation from TransformBy, is the base; each sampled angle is added to
        /// it, and attributes are realigned through the map from references to definitions.
        /// </summary>
        public class RotateBlockJig : EntityJig
        {
            protected BlockReference br;
            protected double rot;
            protected double ucsRot;
            private Transaction _tr;
            private Dictionary<ObjectId, ObjectId> _atts;

            public RotateBlockJig(BlockReference br, Transaction tr, Dictionary<ObjectId, ObjectId> atts) : base(br)
            {
                this.br = br;
                // Stored once, so rot is always relative to the starting rotation: a base of 0.5
                // rad and a sampled 1.0 rad give 1.5 rad.
                this.ucsRot = br.Rotation;
                this._tr = tr;
                this._atts = atts;
            }

            protected override SamplerStatus Sampler(JigPrompts prompts)
            {
                JigPromptAngleOptions options = new JigPromptAngleOptions("\nSpecify the rotation: ");
                options.DefaultValue = 0;
                options.UseBasePoint = true;
                options.BasePoint = br.Position;
                // The angle is measured from the insertion point, which the rubber-band cursor
                // connects to the pointer.
                options.Cursor = ZwSoft.ZwCAD.EditorInput.CursorType.RubberBand;
                options.UserInputControls =
                    (UserInputControls.Accept3dCoordinates |
                    UserInputControls.UseBasePointElevation |
                    UserInputControls.NullResponseAccepted);
                PromptDoubleResult result = prompts.AcquireAngle(options);
                // Exact comparison, so any different angle value counts as a change.
                if (rot == result.Value)
                    return SamplerStatus.NoChange;

                rot = result.Value;
                return SamplerStatus.OK;
            }

            protected override bool Update()
            {
                UpdateRotation();
                return true;
            }

            /// <summary>
            /// Public so that InsertDwgAsBlock can apply the final angle once more after the jig
            /// ends.
            /// </summary>
            public void UpdateRotation()
            {
                br.Rotation = rot + ucsRot;

                if (br.AttributeCollection.Count > 0)
                {
                    foreach (ObjectId attId in br.AttributeCollection)
                    {
                        var ar = _tr.GetObject(attId, OpenMode.ForRead) as AttributeReference;

                        if (ar != null)
                        {
                            // Opened for read and upgraded only once it is known to be an
                            // attribute reference.
                            ar.UpgradeOpen();


                            // Every attribute on the reference is expected in the map;
                            // InsertDwgAsBlock added all of them for this same reference.
                            var id2 = _atts[ar.ObjectId];
                            AttributeDefinition ad = (AttributeDefinition)_tr.GetObject(id2, OpenMode.ForRead);

                            //update the position to appear under its owner block
                            //need to align the new attribute reference based on the underlying definition
                            ar.SetAttributeFromBlock(ad, br.BlockTransform);


                            // SetAttributeFromBlock reapplies the definition under the new block
                            // transform, and AdjustAlignment then recomputes the aligned position
                            // against the database.
                            ar.AdjustAlignment(br.Database);
                        }
                    }
                }
            }
        }
    }
}
